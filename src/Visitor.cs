/// <summary>
/// Data row; stillID and stillCondition each start as eight zeros.
/// </summary>
public class Visitor
{
	public string name;
	public int frequency;
	public int pt;
	public int visitorItem;
	public int[] stillID = new int[8];
	public int[] stillCondition = new int[8];
}

/// <summary>
/// Data row of ints and name; comment starts as two null strings.
/// </summary>
public class VisitItem
{
	public int sortNo;
	public string name;
	public int durationCount;
	public int specialTarget;
	public int specialValue;
	public int power;
	public int price;
	public int notForSale;
	public string[] comment = new string[2];
}

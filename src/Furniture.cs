/// <summary>
/// Data row with sort number, texts and ints; comment starts as two nulls.
/// </summary>
public class Furniture
{
	public int sortNo;
	public string name;
	public string text;
	public int power;
	public int point;
	public int price;
	public string[] comment = new string[2];
}

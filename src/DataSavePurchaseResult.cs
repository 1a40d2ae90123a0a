/// <summary>
/// Holds only an ott integer and a cs string field.
/// </summary>
public class DataSavePurchaseResult{
	public int ott;
	public string cs;
}	// DataSavePurchaseResult

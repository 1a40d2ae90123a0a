/// <summary>
/// Adds a receipt string to the sess, ott and version fields.
/// </summary>
public class DataSavePurchaseIphoneQuery{
	public string sess;
	public int ott;
	public string receipt;
	public string version;
}	// DataSavePurchaseIphoneQuery

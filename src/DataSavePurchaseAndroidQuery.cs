/// <summary>
/// Adds signed_data and signature strings to the sess, ott and version fields.
/// </summary>
public class DataSavePurchaseAndroidQuery{
	public string sess;
	public int ott;
	public string signed_data;
	public string signature;
	public string version;
}	// DataSavePurchaseAndroidQuery

/// <summary>
/// Adds type_cd and a cnt count to sess, ott and version.
/// </summary>
public class DataSetTapCntQuery{
	public string sess;
	public int ott;
	public string version;
	public string type_cd;
	public int cnt;
}	// DataSetTapCntQuery

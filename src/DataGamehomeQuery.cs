/// <summary>
/// Public sess, ott and version fields only, with no behaviour.
/// </summary>
public class DataGamehomeQuery{
	public string sess;
	public int ott;
	public string version;
}	// DataGamehomeQuery

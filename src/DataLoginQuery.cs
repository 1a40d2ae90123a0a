/// <summary>
/// Public guid, version and intelligence fields, with no behaviour at all.
/// </summary>
public class DataLoginQuery{
	public string guid;
	public string version;
	public int intelligence;
}	// DataLoginQuery

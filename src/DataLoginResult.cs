/// <summary>
/// Public ids, codes, a sess string, ott and cs fields.
/// </summary>
public class DataLoginResult{
	public int user_id;
	public int result;
	public int err_cd;
	public string sess;
	public int ott;
	public string cs;
}	// DataLoginResult

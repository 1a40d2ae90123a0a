/// <summary>
/// Public result and err_cd integers plus a cs string.
/// </summary>
public class DataResistResult{
	public int result;
	public int err_cd;
	public string cs;
}	// DataResistResult

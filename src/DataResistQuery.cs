/// <summary>
/// Public guid, platform_id and version fields, with no methods at all.
/// </summary>
public class DataResistQuery{
	public string guid;
	public int platform_id;
	public string version;
}	// DataResistQuery

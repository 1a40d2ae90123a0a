/// <summary>
/// Public sess, ott and version fields, with nothing else in it.
/// </summary>
public class DataSetGoalQuery{
	public string sess;
	public int ott;
	public string version;
}	// DataSetGoalQuery

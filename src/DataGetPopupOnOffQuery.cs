/// <summary>
/// Has the same three fields as DataGamehomeQuery, sess, ott and version.
/// </summary>
public class DataGetPopupOnOffQuery{
	public string sess;
	public int ott;
	public string version;
}	// DataGetPopupOnOffQuery

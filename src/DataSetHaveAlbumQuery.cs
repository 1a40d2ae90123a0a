/// <summary>
/// Adds a have_album integer to the sess, ott and version fields.
/// </summary>
public class DataSetHaveAlbumQuery{
	public string sess;
	public int ott;
	public string version;
	public int have_album;
}	// DataSetHaveAlbumQuery

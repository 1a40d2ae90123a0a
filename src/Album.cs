/// <summary>
/// Holds just an album entry's name, as one public field.
/// </summary>
public class Album
{
	public string name;
}

/// <summary>
/// Two public strings, name and path, and no behaviour.
/// </summary>
public class Stand
{
	public string name;
	public string path;
}

// dotnet run --project example -- title|home, then one command a line on standard input.
public static class Program
{
	public static void Main(string[] args)
	{
		Player.Load(args.Length > 0 ? args[0] : "home");
		string line;
		while ((line = System.Console.ReadLine()) != null)
		{
			if (line.Trim() != string.Empty)
			{
				Player.Run(line);
			}
		}
	}
}

/// <summary>
/// Gives each type argument T one shared object, made by new T() on the first read.
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (Singleton<T>._instance == null)
			{
				Singleton<T>._instance = new T();
			}
			return Singleton<T>._instance;
		}
	}
}

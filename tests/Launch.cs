using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the app afresh, as a new process would: the calling test runs again in its own
// load of the game, the engine, the example and the server stand-in, so no static state carries
// over. The data folder and the server setting are the process's own, so a Restart sees them.
public static class Launch
{
	// True where the test must leave it to the copy of itself that this has just run.
	public static bool Fresh(object test, [CallerMemberName] string name = null)
	{
		if (AssemblyLoadContext.GetLoadContext(typeof(Launch).Assembly).Name == "fresh")
		{
			return false;
		}
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		Restart(test.GetType(), name);
		return true;
	}

	// A new start of the app, running the method of the test class.
	public static void Restart(Type testClass, string method)
	{
		Assembly tests = new Context().LoadFromAssemblyPath(typeof(Launch).Assembly.Location);
		Type type = tests.GetType(testClass.FullName);
		try
		{
			type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(type), null);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally
		{
			tests.GetType("Play").GetMethod("End").Invoke(null, null);
		}
	}

	private sealed class Context : AssemblyLoadContext
	{
		public Context() : base("fresh")
		{
		}

		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return File.Exists(path) && !name.Name.StartsWith("xunit") ? LoadFromAssemblyPath(path) : null;
		}
	}
}

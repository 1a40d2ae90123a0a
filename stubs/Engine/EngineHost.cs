// Stand-in for the Unity player loop: the frame runner that the example and the tests share.
// A frame calls Start once before the first Update, then Update of active, enabled behaviours,
// then resumes coroutines, then OnGUI; each frame is 1/30 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Where the stand-ins print their lines; the tests may point it elsewhere.
		public static TextWriter Output = Console.Out;

		// Exceptions that were logged, as Unity logs them and carries on.
		public static readonly List<Exception> Errors = new List<Exception>();

		private static readonly List<Coroutine> running = new List<Coroutine>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static int frame;
		internal static double now;

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			frame++;
			Time.deltaTime = 1f / 30f;
			now += 1.0 / 30.0;
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Live())
			{
				if (!b.started && Runs(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Live())
			{
				if (b.started && Runs(b))
				{
					Call(b, "Update");
				}
			}
			foreach (Coroutine c in running.ToList())
			{
				if (!c.done && Ready(c))
				{
					Step(c);
				}
			}
			foreach (MonoBehaviour b in Live())
			{
				if (b.started && Runs(b))
				{
					Call(b, "OnGUI");
				}
			}
		}

		internal static void Print(string line)
		{
			Output.WriteLine(line);
		}

		internal static void Fail(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			Errors.Add(e);
			Print("[exception] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
		}

		// Runs the routine at once up to its first yield.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			running.Add(c);
			Step(c);
			return c;
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			if (!methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && (m.GetParameters().Length == parameters || (parameters < 0 && m.GetParameters().Length <= 1)));
				}
				methods[key] = found;
			}
			return found;
		}

		private static List<MonoBehaviour> Live()
		{
			return GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		private static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		private static void Call(MonoBehaviour b, string name)
		{
			MethodInfo method = FindMethod(b.GetType(), name, 0);
			if (method != null)
			{
				Invoke(method, b, null);
			}
		}

		// Calls a script's method; an exception it throws is logged, as in Unity.
		internal static void Invoke(MethodInfo method, object target, object[] args)
		{
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Fail(e);
			}
		}

		// null waits a frame, WaitForSeconds that much game time and a Coroutine until it ends; a
		// WWW is done when it is made, so it waits a frame as null does.
		private static bool Ready(Coroutine c)
		{
			if (c.owner == null)
			{
				c.done = true;
				running.Remove(c);
				return false;
			}
			if (c.frame >= frame)
			{
				return false;
			}
			if (c.waitFor is WaitForSeconds)
			{
				return now + 1e-6 >= c.resumeAt;
			}
			if (c.waitFor is Coroutine child)
			{
				return child.done;
			}
			return true;
		}

		// An exception ends that coroutine only and is logged.
		private static void Step(Coroutine c)
		{
			c.frame = frame;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Fail(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				running.Remove(c);
				return;
			}
			c.waitFor = c.routine.Current;
			if (c.waitFor is WaitForSeconds wait)
			{
				c.resumeAt = now + wait.seconds;
			}
		}
	}
}

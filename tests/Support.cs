using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Starts the game as the example does, on a fresh save folder, and keeps what it logs.</summary>
	public static class Run
	{
		public static readonly List<string> Log = new List<string>();

		public static string Start(string saveDir = null, Action beforeLogo = null)
		{
			saveDir ??= Directory.CreateTempSubdirectory("penguins").FullName;
			Log.Clear();
			UnityEngine.Debug.Output = Log.Add;
			forgetSingletons();
			Host.Start(saveDir);
			beforeLogo?.Invoke();
			return saveDir;
		}

		/// <summary>A new run is a new process: the game's singletons start empty.</summary>
		static void forgetSingletons()
		{
			const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (var t in typeof(HomeScene.HomeManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
			{
				var owners = new List<Type> { t };
				for (var b = t.BaseType; b != null; b = b.BaseType)
					if (b.IsGenericType && b.GetGenericArguments().Contains(t)) owners.Add(b);
				foreach (var o in owners)
					foreach (var f in o.GetFields(flags).Where(f => f.FieldType == t && !f.IsInitOnly && !f.IsLiteral))
						f.SetValue(null, null);
			}
		}

		/// <summary>Runs with the local clock at that hour (TZ set to a fixed zone from the current UTC hour).</summary>
		public static void AtHour(int hour, Action run)
		{
			var old = Environment.GetEnvironmentVariable("TZ");
			int o = ((hour - DateTime.UtcNow.Hour) % 24 + 24) % 24;
			if (o > 12) o -= 24;
			Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (o > 0 ? "-" : "+") + Math.Abs(o));
			TimeZoneInfo.ClearCachedData();
			try { run(); }
			finally { Environment.SetEnvironmentVariable("TZ", old); TimeZoneInfo.ClearCachedData(); }
		}

		/// <summary>The line is among what the player sees.</summary>
		public static bool Sees(string line) => Host.Screen().Contains(line);

		public static void Wait(float seconds) => Engine.RunSeconds(seconds);
		/// <summary>The home was loaded, or asked for while it has no builder yet.</summary>
		public static bool HomeRequested => Scene == "SceneHome" || Log.Any(l => l.Contains("'SceneHome'"));
		/// <summary>The centre of the object's collider on screen.</summary>
		public static Vector2 OnScreen(Component c) => Camera.main.WorldToScreenPoint(c.GetComponent<Collider>().bounds.center);
		/// <summary>A touch there reaches the object: nothing stands in front of it.</summary>
		public static bool Hits(Component c) =>
			Physics.Raycast(Camera.main.ScreenPointToRay(OnScreen(c)), out var hit) && hit.collider.gameObject == c.gameObject;
		public static string Scene => SceneManager.GetActiveScene().name;
		public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	}
}

// The host side of the start: loads the first scene and turns typed commands into frames, taps and touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class Host
	{
		/// <summary>Forgets everything, registers the builders and loads the logo scene.</summary>
		public static void Start(string saveDir)
		{
			Engine.Reset(saveDir);
			Scenes.RegisterAll();
			UnityEngine.SceneManagement.SceneManager.LoadScene(Common.SceneName.Logo);
			Engine.Step();
		}

		static float num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		public static IEnumerable<string> Command(string line)
		{
			var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (a[0])
			{
				case "wait": Engine.RunSeconds(num(a[1])); break;
				case "screen": return Screen();
				case "tap": return new[] { Tap(a[1]) ? "tapped " + a[1] : "cannot tap " + a[1] };
				case "type": return new[] { Type(a[1], line.Split(' ', 3).ElementAtOrDefault(2) ?? "") ? "typed" : "cannot type in " + a[1] };
				case "touch": Touch(new Vector2(num(a[1]), num(a[2])), 0.1f); break;
				case "doubletap":
					Touch(new Vector2(num(a[1]), num(a[2])), 0.05f);
					Touch(new Vector2(num(a[1]), num(a[2])), 0.05f);
					break;
				case "hold": Touch(new Vector2(num(a[1]), num(a[2])), num(a[3])); break;
				case "drag": Drag(new Vector2(num(a[1]), num(a[2])), new Vector2(num(a[3]), num(a[4]))); break;
				case "pause": Engine.Pause(true); Engine.Step(); break;
				case "resume": Engine.Pause(false); Engine.Step(); break;
				default: return new[] { "unknown command: " + a[0] };
			}
			return Array.Empty<string>();
		}

		static IEnumerable<T> active<T>() where T : Component =>
			Engine.AllGameObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());

		static bool named(Component c, string path)
		{
			var parts = path.Split('/');
			var t = c.transform;
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != parts[i]) return false;
			return true;
		}

		/// <summary>Presses the active button of that name (or parent/name path), then runs a frame.</summary>
		public static bool Tap(string name)
		{
			var b = active<Button>().Where(x => named(x, name)).OrderBy(x => x.interactable ? 0 : 1).FirstOrDefault();
			bool done = b != null && b.Press();
			Engine.Step();
			return done;
		}

		public static bool Type(string name, string text)
		{
			var f = active<InputField>().FirstOrDefault(x => named(x, name));
			bool done = f != null && f.TypeText(text);
			Engine.Step();
			return done;
		}

		/// <summary>A finger down at a screen point for some seconds, then up.</summary>
		public static void Touch(Vector2 p, float seconds)
		{
			Input.SetMouse(p, true);
			Engine.RunSeconds(seconds);
			Input.SetMouse(p, false);
			Engine.RunFrames(2);
		}

		public static void Drag(Vector2 from, Vector2 to)
		{
			const int steps = 20;
			for (int i = 0; i <= steps; i++)
			{
				Input.SetMouse(Vector2.Lerp(from, to, i / (float)steps), true);
				Engine.Step();
			}
			Input.SetMouse(to, false);
			Engine.RunFrames(2);
		}

		/// <summary>What a player sees: the fade, texts, buttons, input fields and tagged world objects (where their
		/// colliders are).</summary>
		public static List<string> Screen()
		{
			var lines = new List<string>();
			var fade = GameObject.Find("FadeFrontImage")?.GetComponent<Image>();
			if (fade != null) lines.Add($"fade {fade.color.a:0.00}");
			foreach (var t in active<TextMeshProUGUI>()) if (!string.IsNullOrEmpty(t.text)) lines.Add($"text {t.name}: {t.text}");
			foreach (var t in active<Text>()) if (!string.IsNullOrEmpty(t.text)) lines.Add($"text {t.name}: {t.text}");
			foreach (var b in active<Button>()) lines.Add($"button {b.transform.parent?.name}/{b.name}{(b.interactable ? "" : " (disabled)")}");
			foreach (var f in active<InputField>()) lines.Add($"input {f.name}: {f.text}");
			var cam = Camera.main;
			foreach (var g in Engine.AllGameObjects.Where(g => g.activeInHierarchy && g.tag != "Untagged" && g.tag != "MainCamera"))
			{
				string at = "";
				if (cam != null)
				{
					var col = g.GetComponent<Collider>();
					var s = cam.WorldToScreenPoint(col != null ? col.bounds.center : g.transform.position);
					at = $" at {s.x:0} {s.y:0}";
				}
				lines.Add($"object {g.tag} {g.name}{at}");
			}
			return lines;
		}
	}
}

// Stand-in for Unity's Font, TextAnchor and Resources.GetBuiltinResource (Unity is not available here): a font is a
// named asset; a built-in resource is made once per path, named after the file, and kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Font : Object { }

	public enum TextAnchor { MiddleCenter }

	public static partial class Resources
	{
		static readonly Dictionary<string, Object> builtin = new Dictionary<string, Object>();

		public static Object GetBuiltinResource(Type type, string path)
		{
			if (!builtin.TryGetValue(path, out var asset))
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = System.IO.Path.GetFileNameWithoutExtension(path);
				builtin[path] = asset;
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}
	}
}

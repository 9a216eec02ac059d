// Stand-in for UnityEngine's Material and Shader (Unity is not available here): a material keeps its shader and the
// property values it is given, by property id; a copy gets its own values. Shaders are known by name only.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		Shader(string name) { this.name = name; }

		public static Shader Find(string name)
		{
			if (!byName.TryGetValue(name, out var s)) byName[name] = s = new Shader(name);
			return s;
		}

		public static int PropertyToID(string name)
		{
			if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
			return id;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<int, object> props = new Dictionary<int, object>();
		/// <summary>The renderer this material was copied for by Renderer.material(s), if any.</summary>
		internal Renderer owner;

		public Material(Shader shader) { this.shader = shader; name = shader.name; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			props = new Dictionary<int, object>(source.props);
		}

		public Shader shader { get; set; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		public void SetColor(string name, Color value) => props[Shader.PropertyToID(name)] = value;
		public Color GetColor(string name) => props.TryGetValue(Shader.PropertyToID(name), out var v) ? (Color)v : Color.white;
		public void SetFloat(string name, float value) => props[Shader.PropertyToID(name)] = value;
		public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
		public void SetTexture(int nameID, Texture value) => props[nameID] = value;
		public Texture GetTexture(string name) => props.TryGetValue(Shader.PropertyToID(name), out var v) ? (Texture)v : null;
	}
}

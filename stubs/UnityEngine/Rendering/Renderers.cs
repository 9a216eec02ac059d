// Stand-in for UnityEngine's Renderer, MeshRenderer and SpriteRenderer (Unity is not available here): they keep what
// they are given; nothing is drawn. As in Unity, reading material or materials gives this renderer its own copies of
// the shared materials (made once), while sharedMaterial(s) are the assigned ones.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];

		public bool enabled { get => m_Enabled; set => m_Enabled = value; }

		public Material sharedMaterial
		{
			get => m_Materials.Length > 0 ? m_Materials[0] : null;
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = (Material[])value.Clone(); }

		public Material material
		{
			get => m_Materials.Length > 0 ? own(0) : null;
			set => sharedMaterial = value;
		}
		public Material[] materials
		{
			get { for (int i = 0; i < m_Materials.Length; i++) own(i); return sharedMaterials; }
			set => sharedMaterials = value;
		}

		Material own(int i)
		{
			var m = m_Materials[i];
			if (m != null && m.owner != this) m_Materials[i] = m = new Material(m) { name = m.name + " (Instance)", owner = this };
			return m;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		[field: SerializeField] public Sprite sprite { get; set; }
		[field: SerializeField] public Color color { get; set; } = Color.white;
		[field: SerializeField] public bool flipX { get; set; }
	}
}

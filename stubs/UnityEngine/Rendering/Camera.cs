// Stand-in for UnityEngine.Camera (Unity is not available here): Camera.main and a plain perspective projection from the
// camera's transform onto the 750 x 1334 screen (vertical field of view, near plane 0.3); nothing is drawn.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float Near = 0.3f;

		[field: SerializeField] public float fieldOfView { get; set; } = 60f;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

		float tanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		float aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 pos)
		{
			var local = new Vector3((pos.x / Screen.width * 2f - 1f) * tanHalf * aspect, (pos.y / Screen.height * 2f - 1f) * tanHalf, 1f);
			return new Ray(transform.position + transform.rotation * (local * Near), transform.rotation * local);
		}

		/// <summary>Pixels from the bottom left; z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((p.x / (p.z * tanHalf * aspect) + 1f) * 0.5f * Screen.width, (p.y / (p.z * tanHalf) + 1f) * 0.5f * Screen.height, p.z);
		}
	}
}

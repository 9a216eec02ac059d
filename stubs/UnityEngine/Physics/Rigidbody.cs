// Stand-in for UnityEngine's Rigidbody and ForceMode (Unity is not available here): a body of mass 1 that keeps its
// velocity; Physics moves it every frame. Rotation is not simulated.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		static Rigidbody() { Engine.BeforeUpdate += Physics.Step; }

		[field: SerializeField] public Vector3 velocity { get; set; }
		[field: SerializeField] public Vector3 angularVelocity { get; set; }
		[field: SerializeField] public bool useGravity { get; set; } = true;
		[field: SerializeField] public bool isKinematic { get; set; }
		[field: SerializeField] public bool freezeRotation { get; set; }
		public Vector3 position { get => transform.position; set => transform.position = value; }

		/// <summary>Force and Acceleration act over one physics step (Time.fixedDeltaTime), as in Unity.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
		}
	}
}

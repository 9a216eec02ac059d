// Stand-in for UnityEngine.ParticleSystem (Unity is not available here): it keeps whether it is playing; no particles
// are drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}

// Stand-in for UnityEngine's AudioSource and AudioClip (Unity is not available here): nothing is heard; playing prints
// the clip's name through Debug.Log, e.g. "[Audio] penBgm01".
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>For the host: a silent clip with a name (the sample data is not kept).</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name };
	}

	public class AudioSource : Behaviour
	{
		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public bool loop { get; set; }

		public void Play()
		{
			if (clip != null) Debug.Log("[Audio] " + clip.name);
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null) Debug.LogError("PlayOneShot was called with a null AudioClip.");
			else Debug.Log("[Audio] " + clip.name);
		}
	}
}

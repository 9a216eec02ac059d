// Stand-in for UnityEngine.Playables.PlayableDirector (Unity is not available here): a timeline of 0.5 s of simulated
// time that runs while its object is active and raises stopped when it ends or is stopped; nothing is animated.
using System;

namespace UnityEngine.Playables
{
	public class PlayableDirector : Behaviour
	{
		const double Duration = 0.5;
		public event Action<PlayableDirector> stopped;
		double time;
		bool playing;

		public void Play()
		{
			time = 0;
			if (!playing) Engine.BeforeUpdate += tick;
			playing = true;
		}

		public void Stop()
		{
			if (!playing) return;
			playing = false;
			Engine.BeforeUpdate -= tick;
			stopped?.Invoke(this);
		}

		void tick()
		{
			if (this == null) { playing = false; Engine.BeforeUpdate -= tick; return; }
			if (!isActiveAndEnabled) return;
			time += Time.deltaTime;
			if (time >= Duration) Stop();
		}
	}
}

// Stand-in for the ad network SDK, which is not available here: once initialized it always has a
// movie ready; Show "plays" it over a few simulated seconds, then reports it finished and closed.
using System;
using UnityEngine;

namespace Ads
{
	public static class AdNetwork
	{
		const float MovieSeconds = 3f;
		static bool isInitialized;
		static float remainSeconds;
		static Action onFinished, onClosed;

		/// <summary>True after Initialize while no movie is playing.</summary>
		public static bool IsReady { get { return isInitialized && onClosed == null; } }

		public static void Initialize() { isInitialized = true; }

		public static void Show(Action onStarted, Action onFinished, Action onClosed)
		{
			AdNetwork.onFinished = onFinished;
			AdNetwork.onClosed = onClosed;
			remainSeconds = MovieSeconds;
			Engine.BeforeUpdate += tick;
			onStarted();
		}

		static void tick()
		{
			remainSeconds -= Time.deltaTime;
			if (remainSeconds > 0f) return;
			Engine.BeforeUpdate -= tick;
			Action finished = onFinished, closed = onClosed;
			onFinished = onClosed = null;
			finished();
			closed();
		}
	}
}

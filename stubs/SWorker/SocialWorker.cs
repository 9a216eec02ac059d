// Stand-in for the SocialWorker plugin (not available here): PostTwitter opens the phone's Twitter sheet, which this
// machine does not have, so it prints what would be posted and reports success.
using System;
using UnityEngine;

namespace SWorker
{
	public enum SocialWorkerResult { Success }

	public static class SocialWorker
	{
		public static void PostTwitter(string message, string url, string imagePath, Action<SocialWorkerResult> onResult = null)
		{
			Debug.Log("[Twitter sheet] message: " + message + " url: " + url + " image: " + imagePath);
			onResult?.Invoke(SocialWorkerResult.Success);
		}
	}
}

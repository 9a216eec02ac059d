// Stand-in for the SocialConnector plugin (not available here): Share opens the phone's share sheet, which this
// machine does not have, so it prints what would be shared.
using UnityEngine;

namespace SocialConnector
{
	public static class SocialConnector
	{
		public static void Share(string text, string url = null, string textureUrl = null)
		{
			Debug.Log("[Share sheet] text: " + text + " url: " + url + " image: " + textureUrl);
		}
	}
}

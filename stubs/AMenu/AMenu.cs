// Stand-in for the ad SDK's AMenu (not available here). The SDK's own daily reward is never handed out on this
// machine, since no ad network runs here, so the day's reward is never used up; messages for the player are printed.
using UnityEngine;

public class AMenu
{
	public static AMenu mInstance = new AMenu();

	public bool isDailyRewared() => false;

	public void showMessage(string message) => Debug.Log("[AMenu] " + message);
}

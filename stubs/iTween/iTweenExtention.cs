// Stand-in for the iTweenExtention helper that the project uses beside iTween (outside code, not among its sources):
// SerialPlay runs (iTweenAction, Hashtable) pairs on a GameObject one after another, each step starting when the
// step before it ends.
using System.Collections;
using UnityEngine;

public delegate void iTweenAction(GameObject target, Hashtable args);

public static class iTweenExtention
{
	public static void SerialPlay(this GameObject target, params object[] steps) => play(target, steps, 0);

	static void play(GameObject target, object[] steps, int i)
	{
		iTween.lastAdded = null;
		((iTweenAction)steps[i])(target, (Hashtable)steps[i + 1]);
		var tween = iTween.lastAdded;
		if (tween != null && i + 3 < steps.Length) tween.onFinished = () => play(target, steps, i + 2);
	}
}

// Builders of the egg transfer and nengo capture scenes.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Scenes
	{
		static void EggTransfer()
		{
		}

		static void NengoCapture()
		{
		}
	}
}

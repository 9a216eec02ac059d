// Builders of the present, event notice, tutorial and credit scenes.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Scenes
	{
		static void Present()
		{
		}

		static void EventNotice()
		{
		}

		static void Tutorial()
		{
		}

		static void Credit()
		{
		}
	}
}

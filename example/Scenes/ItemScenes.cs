// Builders of the item box and shop scenes.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Scenes
	{
		static void ItemSlot()
		{
		}

		static void ItemShop()
		{
		}
	}
}

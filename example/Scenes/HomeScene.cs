// Builder of the home scene and the prefabs it instantiates.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Scenes
	{
		static void Home()
		{
			HomeData();
		}
	}
}

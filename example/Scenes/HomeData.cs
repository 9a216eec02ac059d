// The data bases of the home scene, with their inspector data in its plainest working form.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Scenes
	{
		static void HomeData()
		{
		}
	}
}

// The builders of the scenes, registered under the names in Common.SceneName.
using Common;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		public static void RegisterAll()
		{
			Engine.RegisterScene(SceneName.Logo, Logo);
			Engine.RegisterScene(SceneName.LanguageSelect, LanguageSelect);
			Engine.RegisterScene(SceneName.Policy, Policy);
		}
	}
}

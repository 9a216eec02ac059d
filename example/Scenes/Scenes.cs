// The builders of the scenes, registered under the names in Common.SceneName.
using System;
using Common;
using CommonBratalia;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Sound clips are registered before the dialogs and scenes. Each SE gets a one-sample mono
		/// clip at 44100 Hz, named after the enum value, under the same path string that
		/// SoundManager gives Resources.Load.
		/// </summary>
		public static void RegisterAll()
		{
			// Sound is a blank placeholder clip with the name of what would play.
			foreach (SoundSeDefine.SE se in Enum.GetValues(typeof(SoundSeDefine.SE)))
				Engine.RegisterResource(SoundSeDefine.GetResourcePath(se), AudioClip.Create(se.ToString(), 1, 1, 44100, false));
			// Only the day and night tracks exist, matching the two that SoundManager switches
			// between.
			foreach (var bgm in new[] { SoundBgmDefine.DayBgm, SoundBgmDefine.NightBgm })
				Engine.RegisterResource(SoundBgmDefine.GetResourcePath(bgm), AudioClip.Create(bgm, 1, 1, 44100, false));
			RegisterDialogs();
			// Each SceneName value is tied to the method that builds that scene.
			Engine.RegisterScene(SceneName.Logo, Logo);
			Engine.RegisterScene(SceneName.LanguageSelect, LanguageSelect);
			Engine.RegisterScene(SceneName.Policy, Policy);
			Engine.RegisterScene(SceneName.Home, Home);
			Engine.RegisterScene(SceneName.ItemSlot, ItemSlot);
			Engine.RegisterScene(SceneName.ItemShop, ItemShop);
			Engine.RegisterScene(SceneName.Present, Present);
			Engine.RegisterScene(SceneName.EventNotice, EventNotice);
			Engine.RegisterScene(SceneName.Tutorial, Tutorial);
			Engine.RegisterScene(SceneName.Credit, Credit);
			Engine.RegisterScene(SceneName.EggTransfer, EggTransfer);
			Engine.RegisterScene(SceneName.NengoCapture, NengoCapture);
		}
	}
}

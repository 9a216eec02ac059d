/*
 * Drives a fresh game through the logo and language-select scenes with the Run and Host helpers,
 * checking after timed waits which scene is active, what SaveManager has stored and which language
 * IngameTextManager reports.
 */
using CommonBratalia;
using Example;
using PolicyScene;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstRunGoesFromTheLogoToTheLanguageSelect()
		{
			Run.Start();
			// One second in, the logo is still showing; 3.5 seconds in total is enough for the
			// language select to replace it.
			Run.Wait(1);
			Assert.Equal("SceneBrataliaLogo", Run.Scene);
			Run.Wait(2.5f);
			Assert.Equal("SceneLanguageSelect", Run.Scene);
		}

		[Theory]
		[InlineData("key_is_done_set_language", 1)]
		[InlineData("key_player_login_count", 3)]
		public void SetLanguageOrThirdLoginGoesToTheHome(string key, int value)
		{
			// The value is saved after Host.Start but before any waiting, so the logo scene reads
			// it; either key skips the language select, and the flag ends up saved with Japanese
			// as the language.
			Run.Start(beforeLogo: () => SaveManager.Instance.SaveInt(key, value));
			Run.Wait(3.5f);
			Assert.True(Run.HomeRequested);
			Assert.True(SaveManager.Instance.LoadBool("key_is_done_set_language", false));
			Assert.Equal(IngameTextManager.Language.Japanese, IngameTextManager.Instance.CurrSettingLanguage());
		}

		[Fact]
		public void LanguageSelectShowsThePolicyAndConfirmSavesTheLanguage()
		{
			Run.Start();
			Run.Wait(3.5f);
			Assert.True(Host.Tap("ButtonPolicy"));
			Assert.True(Run.Find<PolicyManager>().IsActive());
			Assert.True(Host.Tap("ButtonClose"));
			Run.Wait(1);
			Assert.False(Run.Find<PolicyManager>() != null);
			Assert.Equal("SceneLanguageSelect", Run.Scene);

			Assert.True(Host.Tap("ButtonConfirm"));
			Assert.True(SaveManager.Instance.LoadBool("key_is_done_set_language", false));
			// Confirming without picking anything saves Chinese, and the credit title switches to
			// the Chinese text before the home is requested a second later.
			Assert.Equal(IngameTextManager.Language.Chinese, IngameTextManager.Instance.CurrSettingLanguage());
			Assert.Equal("制作人员", IngameTextManager.Instance.Credit.Title);
			Run.Wait(1);
			Assert.True(Run.HomeRequested);
		}
	}
}

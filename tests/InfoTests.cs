/*
 * Tests the scenes loaded over the home (tutorial, ad present, event notice and credits) by
 * tapping the host's screen, and tests AdRewardGetChecker's wait schedule directly. home starts a
 * player who has already chosen a language, steps until the scene named SceneHome is current (at
 * most 600 steps), runs atHome at that moment and then waits nine seconds. control also confirms
 * the tutorial, after which the footer's meal button can be seen. Ad views and their times are
 * seeded and read through the save keys.
 */
using System;
using System.Linq;
using Common;
using CommonBratalia;
using Example;
using HomeScene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The tutorial, the ad present, the event notice and the credits, loaded over the home.</summary>
	public class InfoTests
	{
		static SaveManager save => SaveManager.Instance;
		/// <summary>
		/// Returns the saved time of the last ad view; the wait checks below count from this time.
		/// </summary>
		static DateTime lastView() => TimeManager.Instance.ToDateTime(save.LoadString(SaveKeyDefine.KEY_AD_REWARD_LAST_GET_DATE));

		/// <summary>A player who set the language starts; atHome runs once the home scene is built, before it sets up.</summary>
		static void home(Action before = null, Action atHome = null)
		{
			Run.Start(beforeLogo: () => { save.SaveInt(SaveKeyDefine.KEY_IS_DONE_SET_LANGUAGE, 1); before?.Invoke(); });
			for (int i = 0; i < 600 && Run.Scene != "SceneHome"; i++) Engine.Step();
			atHome?.Invoke();
			Run.Wait(9);
		}

		/// <summary>The home after the tutorial was confirmed.</summary>
		static void control(Action before = null, Action atHome = null)
		{
			home(before, atHome);
			Assert.True(Host.Tap("ButtonTutorialConfirm"));
		}

		[Fact]
		public void WatchingAnAdOpensThreeBoxesAndTheChosenOneGivesItsCoins()
		{
			// A player with fewer than 20 coins gets the decided coins.
			control(() => save.SaveInt(SaveKeyDefine.KEY_NORMAL_MONEY, 10));
			// The dialog's centre button plays the ad, and 3.5 seconds later three boxes are
			// offered.
			Assert.True(Host.Tap("ButtonAdPresent"));
			Assert.True(Host.Tap("ButtonDialogCenter"));
			Run.Wait(3.5f);
			Assert.True(new[] { "PresentLeft", "PresentCenter", "PresentRight" }.All(b => Run.Sees("button Canvas/" + b)));
			Assert.True(Host.Tap("PresentCenter"));
			// Once the centre box is chosen the other boxes no longer take a tap.
			Assert.False(Host.Tap("PresentLeft"));
			Run.Wait(3.5f);
			Assert.False(Run.Sees("button Canvas/PresentCenter (disabled)"));
			// The chosen box shows x30 and the balance goes from 10 to 40, with one view counted
			// for today.
			Assert.True(Run.Sees("text ImageDialogText: x30"));
			Assert.Equal(40, MoneyManager.Instance.CurrNormalMoney.Value);
			Assert.Equal(1, save.LoadInt(SaveKeyDefine.KEY_AD_REWARD_GET_COUNT_ONEDAY, 0));
		}

		[Fact]
		public void AnAdThatCannotPlayGivesThePresentButtonBack()
		{
			control();
			Assert.True(Host.Tap("ButtonAdPresent"));
			Ads.AdNetwork.Show(() => { }, () => { }, () => { });
			Assert.True(Host.Tap("ButtonDialogCenter"));
			Run.Wait(5);
			// Within five seconds of the extra Show call and the dialog tap, the present button is
			// back.
			Assert.True(Run.Sees("button AdPresentUI/ButtonAdPresent"));
		}

		[Fact]
		public void APlayerWithFewerThanFivePenguinsGetsAnEgg()
		{
			control();
			var present = Engine.AllGameObjects.Select(g => g.GetComponent<PresentScene.PresentManager>()).First(p => p != null);
			int before = Run.Find<Population>().PenguinCount;
			// Setup receives 4, which is below five, so the right box offers the egg dialog and
			// the population grows three seconds later.
			present.Setup(4);
			present.SetActive(true);
			Assert.True(Host.Tap("PresentRight"));
			Run.Wait(3.5f);
			Assert.True(Run.Sees("text ImageDialogText: " + IngameTextManager.Instance.Dialog.Egg));
			Run.Wait(3);
			Assert.True(Run.Find<Population>().PenguinCount > before);
		}

		[Theory]
		[InlineData(5, true)]
		[InlineData(9, false)]
		public void ThePresentButtonWaitsAfterAViewAndHidesAtTheDailyCap(int viewsToday, bool shown)
		{
			control(() =>
			{
				save.SaveInt(SaveKeyDefine.KEY_AD_REWARD_GET_COUNT_ONEDAY, viewsToday);
				save.SaveString(SaveKeyDefine.KEY_AD_REWARD_LAST_GET_DATE, TimeManager.Instance.ToStringForSave(TimeManager.Instance.Now()));
			});
			Assert.Equal(shown, Run.Sees("button AdPresentUI/ButtonAdPresent (disabled)"));
			Assert.Equal(shown, Host.Screen().Any(l => l.StartsWith("text TimeText: 00 1")));
			Assert.False(Host.Tap("ButtonAdPresent"));
		}

		[Fact]
		public void AdWaitGrowsWithTodaysViewsUntilTheDailyCap()
		{
			Run.Start();
			var checker = AdRewardGetChecker.Instance;
			Assert.False(checker.IsSavedLastDate());
			// Minutes to wait after views 1 to 8, each measured from the saved time of the last
			// view. The ninth view reaches the daily cap and the button can no longer be pushed.
			int[] waits = { 1, 1, 2, 5, 13, 55, 144, 233 };
			for (int views = 1; views <= 8; views++)
			{
				checker.SaveUserGetAdReward();
				Assert.True(checker.CanPushBtn());
				Assert.Equal(lastView().AddMinutes(waits[views - 1]), checker.CanPushDateTime());
			}
			checker.SaveUserGetAdReward();
			Assert.False(checker.CanPushBtn());
		}

		[Fact]
		public void AViewOnAnEarlierDayNoLongerCounts()
		{
			Run.Start();
			save.SaveInt(SaveKeyDefine.KEY_AD_REWARD_GET_COUNT_ONEDAY, 9);
			// Nine views dated yesterday: checking resets the saved count to 0 and sets the next
			// push time to the last view itself, so the next view counts as 1.
			save.SaveString(SaveKeyDefine.KEY_AD_REWARD_LAST_GET_DATE, TimeManager.Instance.ToStringForSave(TimeManager.Instance.Now().AddDays(-1)));
			Assert.True(AdRewardGetChecker.Instance.CanPushBtn());
			Assert.Equal(0, save.LoadInt(SaveKeyDefine.KEY_AD_REWARD_GET_COUNT_ONEDAY, -1));
			Assert.Equal(lastView(), AdRewardGetChecker.Instance.CanPushDateTime());
			AdRewardGetChecker.Instance.SaveUserGetAdReward();
			Assert.Equal(1, save.LoadInt(SaveKeyDefine.KEY_AD_REWARD_GET_COUNT_ONEDAY, -1));
		}

		static void eventDays(int fromDays, int toDays)
		{
			ItemDataBase.DateTimeElement day(int d)
			{
				var t = TimeManager.Instance.Now().AddDays(d);
				return new ItemDataBase.DateTimeElement { year = t.Year, month = t.Month, day = t.Day, hour = t.Hour, minute = t.Minute };
			}
			// Sets the banner's begin and end to fromDays and toDays from now, to the minute; the
			// inner Set's result is passed on to the outer one.
			Build.Set(Build.Set(Run.Find<EventBannerSetting>(), "begin", day(fromDays)), "end", day(toDays));
		}

		[Fact]
		public void WithinTheEventDatesTheBannerOpensTheNoticeInTheSetLanguage()
		{
			// The language is set to English before the logo, and the event window is opened
			// around today once the home scene exists.
			control(() => save.SaveInt("key_setting_language", (int)IngameTextManager.Language.English), () => eventDays(-1, 1));
			Assert.True(Host.Tap("ButtonEventBanner"));
			Assert.True(Run.Sees("text EventTitle: Winter event"));
			Assert.False(Run.Sees("button Footer/ButtonMeal"));
			Assert.True(Host.Tap("ButtonEventCover"));
			Assert.False(Run.Sees("text EventTitle: Winter event"));
			Assert.True(Run.Sees("button Canvas/ButtonEventBanner"));
			Assert.True(Run.Sees("button Footer/ButtonMeal"));
		}

		[Theory]
		[InlineData(1, 2)]
		[InlineData(-2, -1)]
		public void OutsideTheEventDatesTheNoticeUnloadsItself(int fromDays, int toDays)
		{
			// A window lying wholly in the future or wholly in the past makes the notice scene log
			// its unload; no EventNoticeManager remains, and the footer shows.
			control(atHome: () => eventDays(fromDays, toDays));
			Assert.Contains("アンロード: SceneEventNotice", Run.Log);
			Assert.Null(Run.Find<EventNotice.EventNoticeManager>());
			Assert.True(Run.Sees("button Footer/ButtonMeal"));
		}

		[Fact]
		public void InfoButtonOpensTheCreditsWithThePolicyStoreAndWebsiteAndBackReturnsHome()
		{
			control(() => save.SaveInt("key_setting_language", (int)IngameTextManager.Language.Japanese));
			Assert.True(Host.Tap("ButtonInfo"));
			Run.Wait(1);
			Assert.True(Run.Sees("text VersionText: version:" + Application.version));
			Assert.True(Run.Sees("text CreditTitle: クレジット"));
			// With Japanese chosen the policy button sits under TextJpn, and Close returns to the
			// credits.
			Assert.True(Host.Tap("TextJpn/ButtonPolicy"));
			Assert.True(Run.Sees("text Text: 閉じる"));
			Assert.True(Host.Tap("ButtonClose"));
			Run.Wait(1);
			Assert.True(Host.Tap("ButtonStore"));
			Assert.True(Host.Tap("ButtonWebsite"));
			// Store and website each log an OpenURL call rather than leaving the game.
			Assert.Contains("[OpenURL] market://details?id=jp.example.penguins", Run.Log);
			Assert.Contains("[OpenURL] https://example.com/support", Run.Log);
			Assert.True(Host.Tap("ButtonCreditBack"));
			Run.Wait(1);
			Assert.False(Run.Sees("text CreditTitle: クレジット"));
			Assert.False(Run.Sees("text Text: 閉じる"));
			// Going back fades the screen to 0 and shows the info button again.
			Assert.True(Run.Sees("fade 0.00"));
			Assert.True(Run.Sees("button InfoGroup/ButtonInfo"));
		}
	}
}

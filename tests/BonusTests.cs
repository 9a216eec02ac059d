/*
 * These tests start a returning player's home through the local home helper, tap controls with
 * Host.Tap, and check what Run.Sees finds and what SaveManager holds afterwards. Each setup action
 * runs inside Run.Start's callback, so the save keys it writes are already there when the game
 * starts. Passing a returned directory back to home starts again on that directory; the tests use
 * this to check what a later start shows. The login bonus, its rewarded ad, the review reward and
 * its three-day delay are checked this way.
 */
using System;
using System.Collections.Generic;
using Common;
using CommonBratalia;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The daily login bonus, the review reward and the ads behind the bonus.</summary>
	public class BonusTests
	{
		static SaveManager save => SaveManager.Instance;
		static TimeManager time => TimeManager.Instance;
		static string at(DateTime t) => time.ToStringForSave(t);
		static int rareCoins() => save.LoadInt(SaveKeyDefine.KEY_RARE_MONEY, 0);
		/// <summary>
		/// The name that Run.Sees looks for; the review tests expect it to be absent or present
		/// depending on the login count, the reward flag and the saved display time.
		/// </summary>
		const string ReviewButton = "button ReviewRewardUI/ButtonReviewReward";

		/// <summary>A returning player (language set, tutorial confirmed) starts and the home sets up.</summary>
		static string home(string dir = null, Action before = null)
		{
			// The setup action runs after the language and tutorial keys are written, so it can
			// overwrite either of them.
			dir = Run.Start(dir, () =>
			{
				save.SaveInt(SaveKeyDefine.KEY_IS_DONE_SET_LANGUAGE, 1);
				save.SaveBool(SaveKeyDefine.KEY_PLAYER_CONFIRM_TUTORIAL, true);
				before?.Invoke();
			});
			// Gives the home time to set up before the caller taps anything.
			Run.Wait(12);
			return dir;
		}

		/// <summary>The bonus was taken today; the login count before this login is saved.</summary>
		static Action logins(int count, bool received = false) => () =>
		{
			// Writing today's time means the bonus dialog is not offered; the day-offset theory
			// below shows that a same-day time blocks it.
			save.SaveString(SaveKeyDefine.KEY_PLAYER_LOGIN_BONUS_GET_DATETIME, at(time.Now()));
			// With 9 saved, this start is the tenth login, which the review test needs for the
			// button to appear.
			save.SaveInt(SaveKeyDefine.KEY_PLAYER_LOGIN_COUNT, count);
			save.SaveBool(SaveKeyDefine.KEY_PLAYER_REVIEW_REWARD_GET, received);
		};

		[Fact]
		public void TheBonusDialogGivesTheLargerBonusForAnAdAndNotAgainThatDay()
		{
			var dir = home();
			Assert.True(Run.Sees("text DialogText: " + IngameTextManager.Instance.Dialog.LoginBonus.Main));
			// The shop button cannot be tapped while the bonus dialog is up.
			Assert.False(Host.Tap("ButtonShop"));
			// The right button takes the ad and gives 3 coins. The left button, in the theory
			// below, gives only 1.
			Assert.True(Host.Tap("ButtonDialogRight"));
			// Waits long enough for the ad to finish.
			Run.Wait(3.5f);
			Assert.True(Run.Sees("text ImageDialogText: x3"));
			Assert.Equal(3, rareCoins());
			Assert.Equal(time.Now().Date, time.ToDateTime(save.LoadString(SaveKeyDefine.KEY_PLAYER_LOGIN_BONUS_GET_DATETIME)).Date);
			// After this wait the dialog has closed, so the shop tap succeeds.
			Run.Wait(3);
			Assert.True(Host.Tap("ButtonShop"));
			home(dir);
			Assert.False(Run.Sees("button Canvas/ButtonDialogLeft"));
		}

		[Theory]
		[InlineData(-1, true)]
		[InlineData(0, false)]
		[InlineData(1, false)]
		public void TheBonusIsOfferedOnlyOnADayAfterTheLastOne(int lastDay, bool offered)
		{
			// A day offset of -1 means the last bonus was yesterday, so the bonus is offered and
			// the left button gives 1 coin. An offset of 0 (today) or 1 (tomorrow) means nothing
			// is offered, Tap returns false and the coin count stays 0.
			home(before: () => save.SaveString(SaveKeyDefine.KEY_PLAYER_LOGIN_BONUS_GET_DATETIME, at(time.Now().Date.AddDays(lastDay))));
			Assert.Equal(offered, Host.Tap("ButtonDialogLeft"));
			Assert.Equal(offered ? 1 : 0, rareCoins());
		}

		[Fact]
		public void AnAdEndsOnceAndOnlyALoginBonusAdReportsItsClose()
		{
			Run.Start();
			var ads = new GameObject("Ads").AddComponent<AdManager>();
			var got = new List<string>();
			ads.cbStarted = t => got.Add("start " + t);
			ads.cbFinished = t => got.Add("end " + t);
			ads.cbFailed = t => got.Add("fail " + t);
			ads.cbUserClose = t => got.Add("close " + t);
			ads.Init();
			// Starting a second ad while the first is playing makes the second fail at once. Only
			// after the first ends does a new login bonus ad play through, and only that ad
			// reports a close.
			ads.PlayAdMovie(AdManager.RewardType.AdPresent);
			ads.PlayAdMovie(AdManager.RewardType.LoginBonus);
			Run.Wait(3.5f);
			ads.PlayAdMovie(AdManager.RewardType.LoginBonus);
			Run.Wait(3.5f);
			Assert.Equal(new[] { "start AdPresent", "fail LoginBonus", "end AdPresent", "start LoginBonus", "end LoginBonus", "close LoginBonus" }, got);
		}

		[Fact]
		public void AtTheTenthLoginTheReviewButtonGivesItemEightAndOpensTheStorePage()
		{
			home(before: logins(9));
			Assert.True(Host.Tap("ButtonReviewReward"));
			// Taking the reward hides the review button right away.
			Assert.False(Run.Sees(ReviewButton));
			Assert.True(Host.Tap("ButtonDialogCenter"));
			Run.Wait(0.5f);
			Assert.Contains("[OpenURL] market://details?id=jp.example.penguins", Run.Log);
			Assert.True(Run.Sees("text ImageDialogText: " + ItemDataBase.Instance.GetItemParam(8).name));
			Assert.Contains("\"No\":8", save.LoadString(SaveKeyDefine.KEY_ITEM_LIST));
			Assert.True(save.LoadBool(SaveKeyDefine.KEY_PLAYER_REVIEW_REWARD_GET, false));
		}

		[Theory]
		[InlineData(8, false)]
		[InlineData(30, true)]
		public void TheReviewButtonStaysAwayBeforeTheTenthLoginAndOnceTheRewardIsTaken(int before, bool received)
		{
			home(before: logins(before, received));
			Assert.False(Run.Sees(ReviewButton));
		}

		[Fact]
		public void ClosingTheReviewDialogAsksAgainThreeDaysLater()
		{
			var dir = home(before: logins(20));
			Assert.True(Host.Tap("ButtonReviewReward"));
			Assert.True(Host.Tap("ButtonDialogClose"));
			var due = time.ToDateTime(save.LoadString(SaveKeyDefine.KEY_REVIEW_REWARD_DISPLAY_DATETIME));
			// Expects three days of minutes from now, with two minutes of slack for the time the
			// test itself has taken.
			Assert.InRange((due - time.Now()).TotalMinutes, 3 * 1440 - 2, 3 * 1440);
			Assert.DoesNotContain("\"No\":8", save.LoadString(SaveKeyDefine.KEY_ITEM_LIST));
			home(dir);
			Assert.False(Run.Sees(ReviewButton));
			// A display time one minute in the past brings the button back on the next start.
			home(dir, () => save.SaveString(SaveKeyDefine.KEY_REVIEW_REWARD_DISPLAY_DATETIME, at(time.Now().AddMinutes(-1))));
			Assert.True(Run.Sees(ReviewButton));
		}
	}
}

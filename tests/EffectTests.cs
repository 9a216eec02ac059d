/*
 * These tests check the screenshot and its share reward, the night post effect and its button, the
 * day and night music, and the snow. The local home helper writes today's login-bonus time so that
 * no bonus dialog is offered. It then waits for the home to give control. The share test checks
 * the saved PNG, the share-sheet log line, the coin count and the share key. Other tests run the
 * home at a chosen hour through Run.AtHour.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using CommonBratalia;
using Example;
using HomeScene;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using World;
using Xunit;

namespace Game.Tests
{
	/// <summary>The screenshot and its share reward; night, its post effect, the day and night music and the snow.</summary>
	public class EffectTests
	{
		static SaveManager save => SaveManager.Instance;
		const string ShareKey = "key_player_ss_share_bonus_get_datetime";

		/// <summary>The home with control given, the day's login bonus already taken.</summary>
		static string home(Action before = null)
		{
			var dir = Run.Start(beforeLogo: () =>
			{
				save.SaveInt(SaveKeyDefine.KEY_IS_DONE_SET_LANGUAGE, 1);
				save.SaveBool(SaveKeyDefine.KEY_PLAYER_CONFIRM_TUTORIAL, true);
				save.SaveString(SaveKeyDefine.KEY_PLAYER_LOGIN_BONUS_GET_DATETIME, TimeManager.Instance.ToStringForSave(TimeManager.Instance.Now()));
				before?.Invoke();
			});
			Run.Wait(14);
			return dir;
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheCameraSavesASquareShotShowsItAndASharedShotGivesTheDaysReward(bool share)
		{
			var dir = home();
			int rare() => MoneyManager.Instance.CurrRareMoney.Value;
			int before = rare();
			// The attractor or a product may stand in front of a penguin and take the tap.
			var pen = Run.Find<Population>().PenguinList.First(Run.Hits);
			Vector2 at = Run.OnScreen(pen);
			Host.Touch(at, 0.05f);
			Host.Touch(at, 0.05f);
			Run.Wait(3);
			Assert.True(Host.Tap("ButtonCamera"));
			Run.Wait(4);
			var png = File.ReadAllBytes(Path.Combine(dir, "ssdevice.png"));
			// A PNG stores its width at bytes 16 to 19 and its height at bytes 20 to 23,
			// big-endian, so the last two bytes of each give the size. For example, 675 is 2×256 +
			// 163.
			Assert.Equal((675, 675), (png[19] + png[18] * 256, png[23] + png[22] * 256));
			Assert.True(Run.Sees("text DialogText: シェアすると<sprite=\"coin02ui\" index=0>が3枚もらえるよ！"));

			Assert.True(Host.Tap(share ? "ButtonDialogCenter" : "ButtonDialogClose"));
			Assert.Equal(share, Run.Log.Any(l => l.StartsWith($"[Share sheet] text: わたしの流氷には{Run.Find<Population>().PenguinCount}羽のペンギンがいるよ！") && l.EndsWith("image: " + Path.Combine(dir, "ssdevice.png"))));
			Assert.Equal(675, Run.Find<ScreenShotResultUI>().GetComponentInChildren<RawImage>().texture.width);
			Assert.True(Host.Tap("ButtonScreenShotBack"));
			// The rare money grows by the share reward's count only when the shot was shared.
			Assert.Equal(share ? before + SingletonMonoBehaviour<RewardDataBase>.Instance.GetSSShareReward().count : before, rare());
			Assert.Equal(share, save.HasKey(ShareKey));
			// The camera attention object stays active only while the day's share reward is still
			// unclaimed.
			Assert.Equal(!share, Engine.AllGameObjects.First(g => g.name == "CameraAttention").activeSelf);
			Assert.True(Run.Sees("button CameraGroup/ButtonCamera"));
		}

		[Fact]
		public void TheShareRewardComesOncePerCalendarDay()
		{
			Run.Start();
			var share = new GameObject("Share").AddComponent<PlayerShareScreenShotManager>();
			var today = TimeManager.Instance.Now().Date;
			bool lastShared(DateTime t)
			{
				save.SaveString(ShareKey, TimeManager.Instance.ToStringForSave(t));
				return share.CanGetReward();
			}
			Assert.True(share.CanGetReward());
			// A share at today's midnight counts as today, so no reward. A share one minute before
			// midnight was yesterday, so the reward is offered. A date in the future blocks the
			// reward.
			Assert.False(lastShared(today));
			Assert.True(lastShared(today.AddMinutes(-1)));
			Assert.False(lastShared(today.AddDays(1)));
		}

		[Theory]
		[InlineData(23)]
		[InlineData(12)]
		public void AtNightTheEffectButtonTurnsTheSavedEffectOffAndOnAndByDaySnowFalls(int hour)
		{
			bool night = hour == 23;
			Run.AtHour(hour, () =>
			{
				home(() => save.SaveBool("key_post_effect", true));
				var effect = Run.Find<PostProcessingBehaviour>();
				Assert.Contains(night ? "[Audio] penBgm02" : "[Audio] penBgm01", Run.Log);
				Assert.Equal(night, Run.Sees("button HomeUI/ButtonPostEffect"));
				var snow = Run.Find<WorldSnow>().transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
				// By day, 60 snow children are active. At night none are.
				Assert.Equal(night ? 0 : 60, snow.Count);
				if (!night)
				{
					float y = snow[0].position.y;
					Run.Wait(0.5f);
					Assert.True(snow[0].position.y < y);
					return;
				}
				Assert.True(effect.enabled);
				Assert.True(Host.Tap("ButtonPostEffect"));
				// Turning the effect off also swaps the button sprite and saves false under the
				// effect key.
				Assert.Equal((false, "PostEffectOff"), (effect.enabled, GameObject.Find("ButtonPostEffect").GetComponent<Image>().sprite.name));
				Assert.False(save.LoadBool("key_post_effect", true));
				Assert.True(Host.Tap("ButtonPostEffect"));
				Assert.True(effect.enabled && save.LoadBool("key_post_effect", false));
			});
		}

		[Theory]
		[InlineData(5, false, false)]
		[InlineData(6, true, true)]
		[InlineData(17, true, true)]
		[InlineData(18, false, true)]
		[InlineData(19, false, true)]
		[InlineData(20, false, false)]
		public void NightBeginsAtSixInWinterAndEightFromAprilToSeptemberAndEndsAtSix(int hour, bool winterDay, bool summerDay)
		{
			// The season is the one of today's date; the hour is set by the zone.
			(bool day, bool summer, int hour) seen = default;
			// Samples are retaken until the hour read inside AtHour is the wanted one, so only a
			// sample from that hour is checked.
			while (seen.hour != hour)
				Run.AtHour(hour, () => seen = (OneDayTimeManager.Instance.IsDay(), DateTime.Now.Month is >= 4 and <= 9, DateTime.Now.Hour));
			// By the table, day runs from 6 until 18 in winter and until 20 from April to
			// September. The hour 5 is night in both seasons.
			Assert.Equal(seen.summer ? summerDay : winterDay, seen.day);
		}
	}
}

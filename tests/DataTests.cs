/*
 * These tests check the reward data and the rare-reward odds. loadRewards reaches the non-public
 * static Scenes.HomeData by reflection, registers it as a scene and loads that scene. It then
 * returns the RewardDataBase singleton that the scene set up. The reward draws are counted over a
 * seeded run and compared with each entry's perRate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using CommonBratalia;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Reward = Common.RewardDataBase.RewardParam;

namespace Game.Tests
{
	/// <summary>The rules the home data feeds: reward pools with their perRate -1 filler, and the rising rare odds.</summary>
	public class DataTests
	{
		static RewardDataBase loadRewards()
		{
			Run.Start();
			var homeData = typeof(Scenes).GetMethod("HomeData", BindingFlags.NonPublic | BindingFlags.Static);
			Engine.RegisterScene("DataTest", () => homeData.Invoke(null, null));
			SceneManager.LoadScene("DataTest");
			Run.Wait(0.1f);
			return SingletonMonoBehaviour<RewardDataBase>.Instance;
		}

		[Fact]
		public void EachRarityDrawsByPerRateAndFillsTheRestWithItsFiller()
		{
			var rewards = loadRewards();
			rewards.Init();
			// Seeding makes the 4000 draws the same on every run.
			UnityEngine.Random.InitState(1);
			foreach (var (list, draw) in new (List<Reward>, Func<Reward>)[] {
				(rewards.GetListB(), rewards.GetRewardB), (rewards.GetListA(), rewards.GetRewardA), (rewards.GetListS(), rewards.GetRewardS) })
			{
				var drawn = Enumerable.Range(0, 4000).Select(_ => draw()).ToList();
				foreach (var p in list)
				{
					// A perRate of -1 marks the filler entry, which gets whatever the positive
					// rates leave. For example, if the positive rates sum to 70, the filler is
					// expected at 30.
					float expected = p.perRate == -1 ? 100 - list.Where(q => q.perRate > 0).Sum(q => q.perRate) : p.perRate;
					// Dividing by 40 turns a count out of 4000 draws into a percentage, which may
					// be off by 3 points.
					Assert.InRange(drawn.Count(d => d == p) / 40f, expected - 3, expected + 3);
				}
			}

			// The filler is the -1 entry wherever it stands; rates past 100 leave no room for it.
			var filler = rewards.GetListS().First(p => p.perRate == -1);
			rewards.GetListS().Remove(filler);
			rewards.GetListS().Add(new Reward { perRate = 80, type = RewardDataBase.Type.Item, itemNo = 1, count = 1 });
			rewards.GetListS().Add(filler);
			// Init runs again after the list is edited, as it did before the first draws.
			rewards.Init();
			Assert.DoesNotContain(Enumerable.Range(0, 500).Select(_ => rewards.GetRewardS()), d => d == filler);
		}

		[Fact]
		public void RareOddsRiseOnEachMissAndResetAfterAWin()
		{
			Run.Start();
			var ev = ExpectedValManager.Instance;
			var save = SaveManager.Instance;
			// The first A draw misses, and the saved A value becomes 0.5.
			Assert.False(ev.IsDecideGetA());
			Assert.Equal(0.5f, save.LoadFloat("key_reward_a_expected_val", 0f), 4);

			save.SaveFloat("key_reward_s_expected_val", 1f);
			Assert.True(ev.IsDecideGetS());
			for (int i = 1; i <= 9; i++)
			{
				Assert.False(ev.IsDecideGetS());
				// After a win the S value starts from zero and grows by 0.078 on each miss. For
				// example, after the third miss it is 0.234.
				Assert.Equal(0.078f * i, save.LoadFloat("key_reward_s_expected_val", -1f), 4);
			}
		}
	}
}

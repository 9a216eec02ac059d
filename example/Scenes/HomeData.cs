// The data bases of the home scene, with their inspector data in its plainest working form.
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using CommonBratalia;
using HomeScene;
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>Under "DataBases": the reward, image, event, material, emotion and first-penguin data, and the
		/// PenguinDataManager and PenguinMatPool that Population is given.</summary>
		static void HomeData()
		{
			var root = Obj("DataBases").transform;

			// Coins and eggs carry itemNo -1 (PresentManager takes any other itemNo as an item); perRate -1 is a list's filler.
			RewardDataBase.RewardParam coin(MoneyManager.CoinType type, int count, float rate = 0) =>
				new RewardDataBase.RewardParam { isRelease = true, perRate = rate, type = RewardDataBase.Type.Coin, coinType = type, penDnaType = RewardPenDnaBase.Type.None, count = count, itemNo = -1 };
			RewardDataBase.RewardParam egg(RewardPenDnaBase.Type dna, float rate = 0) =>
				new RewardDataBase.RewardParam { isRelease = true, perRate = rate, type = RewardDataBase.Type.Egg, coinType = MoneyManager.CoinType.None, penDnaType = dna, count = 1, itemNo = -1 };
			RewardDataBase.RewardParam item(int no, float rate = 0) =>
				new RewardDataBase.RewardParam { isRelease = true, perRate = rate, type = RewardDataBase.Type.Item, coinType = MoneyManager.CoinType.None, penDnaType = RewardPenDnaBase.Type.None, count = 1, itemNo = no };
			const MoneyManager.CoinType normal = MoneyManager.CoinType.Normal, rare = MoneyManager.CoinType.Rare;

			var rewards = Obj<RewardDataBase>("RewardDataBase", root);
			Set(rewards, "oneNormalEgg", egg(RewardPenDnaBase.Type.Normal_RareB));
			Set(rewards, "decidedNormalCoin", coin(normal, 30));
			Set(rewards, "loginBonusConfirm", coin(rare, 1));
			Set(rewards, "loginBonusWatchAd", coin(rare, 3));
			Set(rewards, "reviewReward", item(8));
			Set(rewards, "ssShareReward", coin(rare, 3));
			Set(rewards, "List_B", new List<RewardDataBase.RewardParam> { coin(normal, 30, -1), egg(RewardPenDnaBase.Type.Normal_RareB, 20), item(1, 10) });
			Set(rewards, "List_A", new List<RewardDataBase.RewardParam> { coin(rare, 1, -1), egg(RewardPenDnaBase.Type.Normal_RareA, 20), item(8, 10) });
			Set(rewards, "List_S", new List<RewardDataBase.RewardParam> { coin(rare, 3, -1), egg(RewardPenDnaBase.Type.Normal_RareS, 30) });

			// Durations are minutes: a child after an hour (the first penguins at once), an adult after a day, old age
			// after ten days.
			PenguinDnaElementScrObj dna(string name, Product.ProductType product, Penguin.HiddenType hidden, float toChild = 60f)
			{
				var so = ScriptableObject.CreateInstance<PenguinDnaElementScrObj>();
				so.name = name;
				so.dnaElement = new PenguinDnaElement(Color.white, Color.white, Color.white, PenguinDnaSetting.ShaderType.Standard, 1f, product, 1, hidden, toChild, 24 * 60f, 10 * 24 * 60f);
				return so;
			}
			// Indexed by RewardPenDnaBase.Type: B, A, S.
			Set(Obj<RewardPenDnaBase>("RewardPenDnaBase", root), "dnaScrObjs", new[] {
				dna("PenDnaRareB", Product.ProductType.Blue, Penguin.HiddenType.Normal),
				dna("PenDnaRareA", Product.ProductType.Red, Penguin.HiddenType.Normal),
				dna("PenDnaRareS", Product.ProductType.Yellow, Penguin.HiddenType.Normal) });

			var first = ScriptableObject.CreateInstance<PenguinDataScrObj>();
			first.name = "FirstPenData";
			first.data = new PenguinData(0) { Name = "ペンギン" };
			var penDataMan = Obj<PenguinDataManager>("PenguinDataManager", root);
			Set(penDataMan, "firstPenScrObj", first);
			Set(penDataMan, "firstPenDnaElemScrObj", dna("FirstPenDna", Product.ProductType.Blue, Penguin.HiddenType.First, 0f));
			Obj<PenguinMatPool>("PenguinMatPool", root);
			// Indexed by PenguinDnaSetting.ShaderType.
			Set(Obj<PenguinMatHolder>("PenguinMatHolder", root), "mats", Enum.GetNames(typeof(PenguinDnaSetting.ShaderType))
				.Select(s => new Material(Shader.Find(s)) { name = "Penguin" + s }).ToArray());
			Set(Obj<PenguinEmotionBase>("PenguinEmotionBase", root), "emotionSprites", Enum.GetNames(typeof(PenguinEmotion.Type))
				.Select(s => Sprite("Emotion" + s)).ToArray());

			var images = Obj<CommonImageDataBase>("CommonImageDataBase", root);
			Set(images, "presentImage", new GlobalDialog.ImageElement { sprite = Sprite("Present"), color = Color.white });
			Set(images, "blueCoinImage", new GlobalDialog.ImageElement { sprite = Sprite("BlueCoin"), color = Color.white });

			// The event runs from the first of December 2026 to the end of March 2027.
			var banner = Obj<EventBannerSetting>("EventBannerSetting", root);
			Set(banner, "begin", new ItemDataBase.DateTimeElement { year = 2026, month = 12, day = 1 });
			Set(banner, "end", new ItemDataBase.DateTimeElement { year = 2027, month = 3, day = 31, hour = 23, minute = 59 });
		}
	}
}

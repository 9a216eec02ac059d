// Builders of the present, event notice, tutorial and credit scenes.
using System.Collections.Generic;
using System.Linq;
using Common;
using CreditScene;
using EventNotice;
using LanguageSelectScene;
using PresentScene;
using TutorialScene;
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Scenes
	{
		static void Present()
		{
			var man = Obj<PresentManager>("PresentManager");
			var images = man.gameObject.AddComponent<RewardImageBase>();
			Set(images, "spriteList", new List<Sprite> { Sprite("CoinNormal"), Sprite("CoinRare"), Sprite("EggNormal"), Sprite("EggRare") });
			var canvas = Canvas("Canvas", man.transform).transform;
			Set(man, "rewardImageBase", images);
			Set(man, "titleText", Tmp("PresentTitle", canvas));
			Set(man, "descriptionText", Tmp("PresentDescription", canvas));
			Set(man, "btnUnits", new[] { "PresentLeft", "PresentCenter", "PresentRight" }.Select(n => presentBox(n, canvas)).ToArray());
		}

		/// <summary>One of the three boxes: the button, the box image, the reward image and its count.</summary>
		static PresentButtonUnit presentBox(string name, Transform parent)
		{
			var btn = Button(name, parent);
			var unit = btn.gameObject.AddComponent<PresentButtonUnit>();
			Set(unit, "btn", btn);
			Set(unit, "canvasGroup", btn.gameObject.AddComponent<CanvasGroup>());
			var box = Image("PresentImage", btn.transform);
			box.sprite = Sprite("PresentBox");
			Set(unit, "presentImage", box);
			Set(unit, "rewardImage", Image("RewardImage", btn.transform, false));
			var panel = Ui("CountPanel", btn.transform, false);
			Set(unit, "countPanel", panel);
			Set(unit, "countText", Tmp("CountText", panel.transform));
			return unit;
		}

		static void EventNotice()
		{
			var man = Obj<EventNoticeManager>("EventNoticeManager");
			var canvas = Canvas("Canvas", man.transform).transform;
			Set(man, "btnBanner", Button("ButtonEventBanner", canvas, "Event"));
			var view = Ui("EventView", canvas, false);
			Set(man, "view", view);
			Set(man, "btnCover", Button("ButtonEventCover", view.transform));
			Set(man, "titleText", Tmp("EventTitle", view.transform));
			Set(man, "contentText", Tmp("EventContent", view.transform));
			Set(man, "titleStrs", new[] { "冬のイベント", "冬季活动", "Winter event" });
			Set(man, "contentStrs", new[] { "期間中、雪の日に特別なたまごが見つかります。", "活动期间，下雪天可以找到特别的蛋。", "During the event, special eggs can be found on snowy days." });
		}

		static void Tutorial()
		{
			var man = Obj<TutorialManager>("TutorialManager");
			var canvas = Canvas("Canvas", man.transform).transform;
			Set(man, "descriptionTexts", Enumerable.Range(1, 5).Select(i => Tmp("TutorialText" + i, canvas)).ToArray());
			Set(man, "confirmBtn", Button("ButtonTutorialConfirm", canvas, "OK"));
			Set(man, "languageBtn", Button("ButtonTutorialLanguage", canvas, "Language"));
		}

		static void Credit()
		{
			var man = Obj<CreditManager>("CreditManager");
			var canvas = Canvas("Canvas", man.transform).transform;
			Set(man, "backCoverBtn", Button("ButtonCreditCover", canvas));
			Set(man, "backBtn", Button("ButtonCreditBack", canvas, "Back"));
			Set(man, "textVesion", Tmp("VersionText", canvas));
			Set(man, "textTitle", Tmp("CreditTitle", canvas));
			Set(man, "textCenter", Tmp("CreditCenter", canvas));
			var store = Button("ButtonStore", canvas);
			Set(man, "textReviewBtn", Tmp("Label", store.transform));
			Set(Set(store.gameObject.AddComponent<OpenStorePageButton>(), "button", store), "androidID", "jp.example.penguins");
			var site = Button("ButtonWebsite", canvas);
			Set(man, "textSupportBtn", Tmp("Label", site.transform));
			Set(Set(site.gameObject.AddComponent<OpenWebsiteButton>(), "button", site), "url", "https://example.com/support");
			var unit = Ui("PrivacyPolicyUnit", canvas).AddComponent<PrivacyPolicyUnit>();
			var jpn = Ui("TextJpn", unit.transform);
			var eng = Ui("TextEng", unit.transform);
			Set(unit, "textUnits", new[] { jpn, eng });
			Set(unit, "policyBtns", new[] { Button("ButtonPolicy", jpn.transform, "プライバシーポリシー"), Button("ButtonPolicy", eng.transform, "Privacy policy") });
			Set(man, "policyUnit", unit);
		}
	}
}

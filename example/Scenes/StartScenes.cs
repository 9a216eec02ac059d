// Builders of the logo, language select and policy scenes.
using CommonBratalia;
using LanguageSelectScene;
using Logo;
using PolicyScene;
using UnityEngine;
using UnityEngine.Playables;
using static Example.Build;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// The logo scene is just its manager and one image on a canvas.
		/// </summary>
		static void Logo()
		{
			Obj<LogoManager>("LogoManager");
			var canvas = Canvas("Canvas");
			Image("LogoImage", canvas.transform);
		}

		static void LanguageSelect()
		{
			var canvas = Canvas("Canvas").transform;
			var man = Obj<LanguageSelectManager>("LanguageSelectManager");
			Set(man, "titleText", Tmp("TitleText", canvas));
			// Titles and select buttons both run Japanese, Chinese, English, the same order the
			// item name table uses.
			Set(man, "titleStrs", new[] { "言語を選んでください", "请选择语言", "Select a language" });
			Set(man, "selectButtons", new[] { Button("ButtonJapanese", canvas, "日本語"), Button("ButtonChinese", canvas, "中文"), Button("ButtonEnglish", canvas, "English") });
			Set(man, "confirmButton", Button("ButtonConfirm", canvas, "OK"));
			// The policy unit has only Japanese and English text, so textUnits and policyBtns each
			// hold two entries in that order.
			var unit = Ui("PrivacyPolicyUnit", canvas).AddComponent<PrivacyPolicyUnit>();
			var jpn = Ui("TextJpn", unit.transform);
			Tmp("Text", jpn.transform, "プライバシーポリシーに同意の上、ご利用ください。");
			var eng = Ui("TextEng", unit.transform);
			Tmp("Text", eng.transform, "Please agree to the privacy policy before playing.");
			Set(unit, "textUnits", new[] { jpn, eng });
			Set(man, "policyUnit", unit);
			// Both buttons are named ButtonPolicy and differ only by the text object they sit
			// under.
			Set(unit, "policyBtns", new[] { Button("ButtonPolicy", jpn.transform, "プライバシーポリシー"), Button("ButtonPolicy", eng.transform, "Privacy policy") });
		}

		static void Policy()
		{
			var man = Obj<PolicyManager>("PolicyManager");
			// The policy canvas is a child of the manager object.
			var canvas = Canvas("Canvas", man.transform).transform;
			Tmp("PolicyText", canvas, "Privacy policy: this game keeps its save data on this device only.");
			var close = Button("ButtonClose", canvas);
			Set(man, "isAnimate", true);
			// With isAnimate on, the manager gets two PlayableDirectors, SlideIn then SlideOut.
			Set(man, "directors", new[] { Obj<PlayableDirector>("SlideIn", man.transform), Obj<PlayableDirector>("SlideOut", man.transform) });
			Set(man, "closeButton", close);
			Set(man, "closeText", Tmp("Text", close.transform));
		}
	}
}

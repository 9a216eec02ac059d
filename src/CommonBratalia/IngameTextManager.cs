/*
 * Holds the localized UI texts, loaded from one YAML text asset chosen by the saved language. On
 * first access, Instance reads the language int from SaveManager (default 0, Japanese) and picks
 * the matching path. It then deserializes a whole IngameTextManager with YamlDotNet, so the YAML
 * fills the text properties. ChangeLanguage builds a fresh instance and saves the choice. Any
 * reference kept to the old instance still holds the old texts.
 */
using UnityEngine;
using System.IO;
using YamlDotNet.Serialization;

namespace CommonBratalia
{
	public class IngameTextManager
    {
		/// <summary>
		/// The values are saved as ints, so reordering them changes which language a stored value
		/// selects.
		/// </summary>
		public enum Language
		{
			Japanese = 0,
			Chinese,
			English,
		}

		#region インスタンス
		static IngameTextManager instance;
		public static IngameTextManager Instance
		{
			get
			{
				if(instance == null)
				{
					instance = createWithSetting();
				}

				return instance;
			}
		}
		#endregion

		#region プロパティ
		public IngameText.ItemShopText ItemShop { get; private set; }
		public IngameText.DialogText Dialog { get; private set; }
		public IngameText.SSShareSNSText SSShareSNS { get; private set; }
		public IngameText.TutorialText Tutorial { get; private set; }
		public IngameText.CreditText Credit { get; private set; }
		public IngameText.EggTransferText EggTransfer { get; private set; }
		#endregion

		#region 定数
		static readonly string FilePathJP = "Yamls/IngameTextJP";
		static readonly string FilePathCh = "Yamls/IngameTextCh";
		static readonly string FilePathEn = "Yamls/IngameTextEn";
		#endregion


		#region 初期化
		/// <summary>
		/// 設定言語で初期化
		/// </summary>
		/// <returns></returns>
		private static IngameTextManager createWithSetting()
		{
			Language language = loadSettingLanguage();
			return createWithSetting(language);
		}

		/// <summary>
		/// 任意の言語で初期化
		/// </summary>
		/// <param name="language"></param>
		/// <returns></returns>
		private static IngameTextManager createWithSetting(Language language)
		{
			switch (language)
			{
				case Language.Japanese:
					return create(FilePathJP);
				case Language.Chinese:
					return create(FilePathCh);
				case Language.English:
					return create(FilePathEn);
				// Reached for a saved int outside 0 to 2, such as 5, which falls back to English.
				default:
					Debug.LogError("本来通るはずのない処理");
					return create(FilePathEn);
			}
		}

		/// <summary>
		/// セーブデータから言語設定値をロード
		/// </summary>
		/// <returns></returns>
		private static Language loadSettingLanguage()
		{
			int lang = SaveManager.Instance.LoadInt(SaveKeyDefine.KEY_SETTING_LANGUAGE, 0);
			Debug.Log("言語設定ロード: " + (Language)lang);
			return (Language)lang;
		}
		#endregion

        #region publicメソッド
		/// <summary>
		/// 言語変更
		/// </summary>
		/// <param name="language"></param>
		public void ChangeLanguage(Language language)
		{
			// Replaces the static instance rather than this object. Callers should read Instance
			// again afterwards.
			instance = createWithSetting(language);
			saveSettingLanguage(language);
        }
		

		/// <summary>
		/// yamlファイルを読み込んで、インスタンスを作る
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		private static IngameTextManager create(string filePath)
		{
			// ファイルの読み込み
			TextAsset text = Resources.Load(filePath) as TextAsset;

			// Yaml解析用の準備
			var textReader = new StringReader(text.text);
			// No naming convention is set, so the YAML keys have to match the property names as
			// written, such as ItemShop.
			var deserializer = new DeserializerBuilder().Build();

			return deserializer.Deserialize<IngameTextManager>(textReader);
		}

		/// <summary>
		/// 現在の言語を取得
		/// </summary>
		/// <returns></returns>
		public Language CurrSettingLanguage()
		{
			// Reads the saved value again instead of asking the loaded instance.
			return (Language)SaveManager.Instance.LoadInt(SaveKeyDefine.KEY_SETTING_LANGUAGE, 0);
		}
        #endregion

		#region privateメソッド
		/// <summary>
		/// 言語設定をセーブする
		/// </summary>
		/// <param name="language"></param>
		private void saveSettingLanguage(Language language)
		{
			Debug.Log("言語設定セーブ: " + language);
			SaveManager.Instance.SaveInt(SaveKeyDefine.KEY_SETTING_LANGUAGE, (int)language);
		}
		#endregion
	}
}

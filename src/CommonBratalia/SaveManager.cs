using UnityEngine;

namespace CommonBratalia
{
	/// <summary>
	/// 端末依存の小データのセーブ、ロードクラス
	/// </summary>
	public class SaveManager
	{
		#region 変数

		private static SaveManager instance;

		#endregion

		private SaveManager()
		{
		}

		#region プロパティ

		public static SaveManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new SaveManager();
				}
				return instance;
			}
		}

		#endregion

		#region パブリック関数

		/// <summary>
		/// 文字列型のセーブ
		/// </summary>
		public void SaveString(string key, string str)
		{
			PlayerPrefs.SetString(key, str);
			PlayerPrefs.Save();
		}

		public void SetString(string key, string str)
		{
			PlayerPrefs.SetString(key, str);
		}

		/// <summary>
		/// 文字列型のロード
		/// </summary>
		public string LoadString(string key)
		{
			if (HasKey(key))
			{
				return PlayerPrefs.GetString(key);
			}

			Debug.LogWarning("まだセーブされていません。キー：" + key);

			return string.Empty;
		}

		/// <summary>
		/// Int型のセーブ
		/// </summary>
		public void SaveInt(string key, int num)
		{
			PlayerPrefs.SetInt(key, num);
			PlayerPrefs.Save();
		}

		public void SetInt(string key, int num)
		{
			PlayerPrefs.SetInt(key, num);
		}

		/// <summary>
		/// Int型のロード
		/// </summary>
		public int LoadInt(string key, int defaultNum)
		{
			if (HasKey(key))
			{
				return PlayerPrefs.GetInt(key);
			}

			Debug.LogWarning("まだセーブされていません。キー：" + key);

			return defaultNum;
		}

		/// <summary>
		/// Float型のセーブ
		/// </summary>
		public void SaveFloat(string key, float num)
		{
			PlayerPrefs.SetFloat(key, num);
			PlayerPrefs.Save();
		}

		public void SetFloat(string key, float num)
		{
			PlayerPrefs.SetFloat(key, num);
		}

		/// <summary>
		/// Float型のロード
		/// </summary>
		public float LoadFloat(string key, float defaultNum)
		{
			if (HasKey(key))
			{
				return PlayerPrefs.GetFloat(key);
			}

			Debug.LogWarning("まだセーブされていません。キー：" + key);

			return defaultNum;
		}

		/// <summary>
		/// Bool型のセーブ
		/// </summary>
		public void SaveBool(string key, bool val)
		{
			int saveVal = (val == true) ? 1 : 0;

			SaveInt(key, saveVal);
		}

		public void SetBool(string key, bool val)
		{
			int saveVal = (val == true) ? 1 : 0;

			SetInt(key, saveVal);
		}

		/// <summary>
		/// Bool型のロード
		/// </summary>
		public bool LoadBool(string key, bool defaultVal)
		{
			if (HasKey(key))
			{
				int loadVal = LoadInt(key, -99);

				return (loadVal == 1);
			}

			// デフォルト値を返す
			return defaultVal;
		}

		/// <summary>
		/// Bool型のロード（Android/iOSで別設定）
		/// </summary>
		public bool LoadBoolByOS(string key, bool defaultValIOS, bool defaultValAndroid)
		{
			if (HasKey(key))
			{
				int loadVal = LoadInt(key, -99);

				return (loadVal == 1);
			}

			// デフォルト値を返す
#if UNITY_IOS
			return defaultValIOS;
#else
			return defaultValAndroid;
#endif
		}

		/// <summary>
		/// キーが存在しているかチェック
		/// </summary>
		public bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		/// <summary>
		/// 保存を確定させる
		/// </summary>
		public void Save()
		{
			PlayerPrefs.Save();
		}

		/// <summary>
		/// セーブデータを全て削除
		/// </summary>
		public void DeleteAll() {
			PlayerPrefs.DeleteAll();
			Debug.LogWarning("セーブデータを全て消去しました。");
		}

		#endregion
	}
}

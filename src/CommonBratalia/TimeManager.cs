using System;
using System.Globalization;

namespace CommonBratalia
{
	/// <summary>
	/// 日時マネージャ
	/// </summary>
	public class TimeManager : SingletonBase<TimeManager>
	{
		#region 変数

		/// <summary>
		/// 保存用の日時フォーマット(秒は含まない)
		/// </summary>
		private const string SaveFormat = "yyyy/MM/dd HH:mm";

		#endregion

		#region 関数

		/// <summary>
		/// 現在日時
		/// </summary>
		public DateTime Now()
		{
			return DateTime.Now;
		}

		/// <summary>
		/// 保存用の文字列に変換
		/// </summary>
		public string ToStringForSave(DateTime dateTime)
		{
			return dateTime.ToString(SaveFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// 保存用の文字列から日時に変換
		/// </summary>
		public DateTime ToDateTime(string text)
		{
			return DateTime.ParseExact(text, SaveFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// 指定日時から現在までの経過秒
		/// </summary>
		public float DiffSeconds(DateTime past)
		{
			return (float)(Now() - past).TotalSeconds;
		}

		/// <summary>
		/// 指定日時から現在までの経過分
		/// </summary>
		public int DiffMinutes(DateTime past)
		{
			return (int)(Now() - past).TotalMinutes;
		}

		/// <summary>
		/// 指定日時から現在までの経過日数
		/// </summary>
		public int DiffDays(DateTime past)
		{
			return (int)(Now() - past).TotalDays;
		}

		#endregion
	}
}

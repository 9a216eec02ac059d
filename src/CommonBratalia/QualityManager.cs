/*
 * Applies frame-rate and vertical-sync settings through a lazily created shared instance.
 * SetTargetFps writes Application.targetFrameRate, sets vSyncCount to 0 or 1 from the flag, and
 * logs the result.
 */
using UnityEngine;

namespace CommonBratalia
{
	/// <summary>
	/// 品質マネージャ
	/// </summary>
	public class QualityManager
	{
		#region 変数

		private static QualityManager instance;

		#endregion

		#region プロパティ

		public static QualityManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new QualityManager();
				}

				return instance;
			}
		}

		#endregion

		#region 関数

		/// <summary>
		/// 垂直同期とFPSの設定
		/// </summary>
		public void SetTargetFps(int frameCount, bool isVsync)
		{
			// アプリケーションの目標フレームレートを設定 -1の場合無制限
			Application.targetFrameRate = frameCount;

			// vSync = 0でOFF, vSync = 1でON
			QualitySettings.vSyncCount = (isVsync == false) ? 0 : 1;

			// Logs the values read back from Application and QualitySettings after setting them,
			// not the arguments.
			Debug.Log("目標フレームレート:" + Application.targetFrameRate + "  (垂直同期:" + QualitySettings.vSyncCount + ")");
		}

		#endregion
	}
}

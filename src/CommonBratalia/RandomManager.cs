/*
 * Wraps UnityEngine.Random.Range behind a lazily created shared instance, adding an inclusive
 * integer range and a randomly signed float range.
 */
using UnityEngine;

namespace CommonBratalia
{
	/// <summary>
	/// ランダムマネージャ
	/// </summary>
	public class RandomManager
	{
		#region 変数

		private static RandomManager instance;

		#endregion

		#region プロパティ

		public static RandomManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new RandomManager();
				}

				return instance;
			}
		}

		#endregion

		#region 関数

		/// <summary>
		/// Int型ランダムの範囲指定（最少値は取得可能、最大値は取得不可）
		/// </summary>
		public int IntRandomRange(int min, int max)
		{
			return Random.Range(min, max);
		}

		/// <summary>
		/// Int型ランダムの範囲指定（最少値、最大値ともに取得可能）
		/// </summary>
		public int IntRandomRangeIncludeMax(int min, int max)
		{
			// The integer overload excludes max, so adding one makes it inclusive: min 1, max 6
			// yields 1 through 6.
			return Random.Range(min, max + 1);
		}

		/// <summary>
		/// Float型ランダムの範囲指定（最少値、最大値ともに取得可能）
		/// </summary>
		public float FloatRandomRange(float min, float max)
		{
			return Random.Range(min, max);
		}

		/// <summary>
		/// Float型ランダムの範囲指定（最少値、最大値ともに取得可能、ドーナツ型で値をランダムに取得可能）
		/// </summary>
		public float FloatRandomDonutsRange(float min, float max)
		{
			if (min < 0f || max < 0f)
			{
				Debug.LogWarning("負の値は意味がありません");
			}

			// Picks the sign, with draws up to 0.5 giving -1. With min 2 and max 5 the result lies
			// in either -5 to -2 or 2 to 5.
			int randomMinus = (FloatRandomRange(0f, 1f) <= 0.5f) ? -1 : 1;

			return FloatRandomRange(min, max) * randomMinus;
		}

		#endregion
	}
}

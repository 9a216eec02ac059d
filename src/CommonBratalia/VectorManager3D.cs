/*
 * Picks random points on the XZ plane around a center, inside a disc or a ring, keeping the
 * center's height.
 */
using UnityEngine;

namespace CommonBratalia
{
	/// <summary>
	/// 3Dベクトルマネージャ
	/// </summary>
	public class VectorManager3D : SingletonBase<VectorManager3D>
	{
		#region 関数

		/// <summary>
		/// 中心から半径内のXZ平面上のランダムな位置(高さは中心と同じ)
		/// </summary>
		public Vector3 RandomLocationXZ(Vector3 center, float radius)
		{
			// The disc case is the ring with an inner radius of 0.
			return RandomLocationXZwithMin(center, 0f, radius);
		}

		/// <summary>
		/// 中心から最小半径以上、最大半径以内のXZ平面上のランダムな位置(高さは中心と同じ)
		/// </summary>
		public Vector3 RandomLocationXZwithMin(Vector3 center, float min, float max)
		{
			// 面積あたり均等になるよう半径の二乗で選ぶ
			float r = Mathf.Sqrt(Random.Range(min * min, max * max));
			float rad = Random.Range(0f, Mathf.PI * 2f);
			// Example: min 1 and max 3 draw r squared between 1 and 9, so r is between 1 and 3,
			// and about half the points fall beyond r of 2.24.
			return new Vector3(center.x + r * Mathf.Cos(rad), center.y, center.z + r * Mathf.Sin(rad));
		}

		#endregion
	}
}

/*
 * Keeps one Pool per configured object type and hands out GameObjects from it, instantiating the
 * setting's prefab when the pool has none to give. Init must run first. It builds the pools in
 * poolSettings order, pre-creates countPreInit objects under the scene object named parentName,
 * starts the periodic check and calls back one frame later. GetPooledObject looks up both the pool
 * and the setting by type. Every requested type therefore needs a setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CommonBratalia
{
	/// <summary>
	/// プールマネージャ
	/// </summary>
	public class PoolManager : MonoBehaviour
	{
		#region 変数

		/// <summary>
		/// プールセッティングのリスト
		/// </summary>
		[SerializeField]
		private List<PoolSetting> poolSettings;

		/// <summary>
		/// プールの初期化頻度
		/// </summary>
		[SerializeField]
		private float checkSpan = 1f;

		/// <summary>
		/// プールのリスト
		/// </summary>
		private List<Pool> poolList = new List<Pool>();

		#endregion

		#region パブリック関数

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void Init(Action cb)
		{
			StartCoroutine(initRoutine(cb));
		}

		/// <summary>
		/// オブジェクトを取得
		/// </summary>
		/// <param name="pooledObjType">プールするオブジェクトのタイプ</param>
		/// <returns>オブジェクト</returns>
		public GameObject GetPooledObject(PoolDefine.PooledObjType pooledObjType)
		{
			// Find returns the first pool with this type. Pools are only added in initRoutine, so
			// Init must have finished before this is called.
			Pool pool = poolList.Find(p => p.pooledObjType == pooledObjType);

			// すでに存在するオブジェクトを取得
			GameObject obj = pool.GetGameObject();
			if (obj != null)
			{
				return obj;
			}

			// Reached only when the pool had no object to give.
			PoolSetting poolSetting = poolSettings.Find(ps => ps.pooledObjType == pooledObjType);

			// -1制限なしでインスタンス化
			if (poolSetting.countMax == -1)
			{
				GameObject insObj = Instantiate(poolSetting.pooledPrefab);
				pool.Add(insObj);
				return insObj;
			}

			// 最大数を超えない範囲でインスタンス化
			if (pool.GetObjCountInPool() < poolSetting.countMax)
			{
				// Example: with countMax 5 and 5 objects counted in the pool, nothing is created
				// and the warning below is logged. With 4 counted, a fifth is created. Unlike the
				// objects pre-created in initRoutine, instances made here are not reparented.
				GameObject insObj = Instantiate(poolSetting.pooledPrefab);
				pool.Add(insObj);
				return insObj;
			}

			Debug.LogWarning("許容を超えた数のオブジェクトを生成しようとしています。");
			return null;
		}

		#endregion

		#region コルーチン

		/// <summary>
		/// 初期化コルーチン
		/// </summary>
		private IEnumerator initRoutine(Action cb)
		{
			foreach (PoolSetting poolSetting in poolSettings)
			{
				Pool pool = new Pool(this.transform, poolSetting.pooledObjType, poolSetting.parentName);
				poolList.Add(pool);

				// GameObject.Find matches active objects by name. The parent found here is used
				// only for the pre-created instances below.
				GameObject parentObj = GameObject.Find(poolSetting.parentName);

				for (int i = 0; i < poolSetting.countPreInit; ++i)
				{
					GameObject insObj = Instantiate(poolSetting.pooledPrefab);
					insObj.transform.SetParent(parentObj.transform);
					pool.Add(insObj);
				}
			}

			// Started only after every pool exists, because each check looks up a pool for every
			// setting.
			StartCoroutine(checkPoolRoutine());

			// The callback runs on the next frame, after all the synchronous instantiation above.
			yield return null;
			cb();
		}

		/// <summary>
		/// プールの状態を更新し続けるコルーチン
		/// </summary>
		private IEnumerator checkPoolRoutine()
		{
			for (; ; )
			{
				// The first pass runs checkSpan seconds after Init (1 second by default). The loop
				// never exits, so the checks last as long as this component runs coroutines.
				yield return new WaitForSeconds(checkSpan);

				foreach (PoolSetting poolSetting in poolSettings)
				{
					Pool pool = poolList.Find(p => p.pooledObjType == poolSetting.pooledObjType);

					// The loop bound is re-read on every iteration. Each iteration asks the pool
					// for one object and deactivates it if one comes back.
					for (int i = 0; i < pool.GetObjCountInPool(); ++i)
					{
						GameObject obj = pool.GetGameObjFromLocalPool();
						if (obj != null)
						{
							obj.SetActive(false);
						}
					}
				}
			}
		}

		#endregion

		#region シリアライズ

		/// <summary>
		/// プールセッティング
		/// </summary>
		[Serializable]
		public class PoolSetting
		{
			/// <summary>
			/// プールするオブジェクトのタイプ
			/// </summary>
			public PoolDefine.PooledObjType pooledObjType;

			/// <summary>
			/// プールするオブジェクトのプレハブ
			/// </summary>
			public GameObject pooledPrefab;

			/// <summary>
			/// 初期化時インスタンス化するオブジェクトの数
			/// </summary>
			public int countPreInit;

			/// <summary>
			/// プール可能なオブジェクトの最大数
			/// </summary>
			public int countMax;

			/// <summary>
			/// プールのオブジェクト生成時に配置するシーン別の親オブジェクト
			/// </summary>
			public string parentName;
		}

		#endregion
	}
}

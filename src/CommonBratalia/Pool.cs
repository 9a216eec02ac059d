/*
 * Keeps pooled GameObjects of one type under a container object that is looked up by name on each
 * use. Add parents an object to the container, deactivates it and moves it to a hide location.
 * GetGameObject returns the first inactive entry, or null. GetGameObjFromLocalPool moves a cursor
 * one step per call and returns the entry there only if it is active and below the hide height.
 * The container name should be unique among active objects, because GameObject.Find returns the
 * first match.
 */
global using PoolDefine = CommonBratalia.PoolDefine;
using System.Collections.Generic;
using UnityEngine;

namespace CommonBratalia
{
	/// <summary>
	/// プーリングオブジェクトのプール一個での管理クラス
	/// </summary>
	public class Pool
	{
		#region プロパティ
		public PoolDefine.PooledObjType pooledObjType { get; private set; }
		#endregion

		#region メンバ変数
		string parentName;
		List<GameObject> list = new List<GameObject>();

		readonly Vector3 hideLoc = new Vector3(-99, -99, -99);
		int checkIndex = 0;
		#endregion

		/// <summary>
		/// コンストラクタ(コンテナはparentの子にする)
		/// </summary>
		public Pool(Transform parent, PoolDefine.PooledObjType pooledObjType, string parentName)
		{
			Init(pooledObjType, 0, -1, parentName);
			// Finds the container by name after Init has created it if it was missing, then moves
			// it under parent.
			GameObject.Find(parentName).transform.SetParent(parent);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="pooledObjType"></param>
		/// <param name="countPreInit">事前に作っておく数</param>
		/// <param name="countMax">消さずに溜めておける最大数</param>
		/// <param name="parentName"></param>
		public void Init(PoolDefine.PooledObjType pooledObjType, int countPreInit, int countMax, string parentName)
		{
			this.pooledObjType = pooledObjType;

			this.parentName = parentName;
			if (GameObject.Find(parentName) == null)
			{
				GameObject parent = new GameObject();
				parent.name = parentName;
			}
		}

		/// <summary>
		/// リストに追加
		/// </summary>
		public void Add(GameObject gameObject)
		{
			// コンテナに非表示でいれる
			Transform tran = gameObject.transform;
			tran.SetParent(GameObject.Find(parentName).transform);
			gameObject.SetActive(false);
			// Stored entries wait far from the origin while they are inactive.
			tran.position = hideLoc;

			// リストに追加
			list.Add(gameObject);
		}

		/// <summary>
		/// リストから削除
		/// </summary>
		public void Remove(GameObject gameObject)
		{
			list.Remove(gameObject);
		}


		/// <summary>
		/// プールから使っていないオブジェクトを探す
		/// </summary>
		public GameObject GetGameObject()
		{
			foreach (var obj in list)
			{
				if (obj.activeSelf == false)
				{
					return obj;
				}
			}

			return null;
		}

		/// <summary>
		/// プールを一つずつ巡回し、使用中のまま隠し位置より下へ落ちたオブジェクトを返す(なければnull)
		/// </summary>
		public GameObject GetGameObjFromLocalPool()
		{
			if (list.Count == 0)
			{
				return null;
			}
			// The cursor starts at 0, so the first call checks index 1. With 3 entries, the order
			// is 1, 2, 0, 1, and so on.
			checkIndex = (checkIndex + 1) % list.Count;
			GameObject obj = list[checkIndex];
			// Below -99 on y counts as fallen past the hide location.
			return (obj.activeSelf && obj.transform.position.y < hideLoc.y) ? obj : null;
		}

		/// <summary>
		/// プール内のオブジェクトの数を取得
		/// </summary>
		/// <returns></returns>
		public int GetObjCountInPool()
		{
			return list.Count;
		}
	}

	namespace PoolDefine
	{
		public enum PooledObjType
		{
			Penguin01,
			Penguin02,
			Penguin03,
			Meal,
			Product,
			ProductSmall,
			Unchi,
			// 卵はPenguin01の姿
			Egg = Penguin01,
		}
	}
}

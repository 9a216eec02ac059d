/*
 * Lets code start coroutines on a shared object, created on first access and kept across scene
 * loads. Disabling it destroys it; the next access then sees the destroyed object as null and
 * builds a new one.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace CommonBratalia
{
	/// <summary>
	/// コルーチン用のスクリプトです。
	/// このスクリプトがアタッチされたゲームオブジェクトは削除されます。
	/// </summary>
	public class CoroutineHandler : MonoBehaviour
	{
		protected static CoroutineHandler m_Instance;

		public static CoroutineHandler instance
		{
			get
			{
				if (m_Instance == null)
				{
					var gobj = new GameObject("CoroutineHandler");
					GameObject.DontDestroyOnLoad(gobj);
					m_Instance = gobj.AddComponent<CoroutineHandler>();
				}

				return m_Instance;
			}
		}

		public void OnDisable()
		{
			if (m_Instance)
			{
				GameObject.Destroy(m_Instance.gameObject);
			}
		}

		public static Coroutine StartStaticCoroutine(IEnumerator coroutine)
		{
			return instance.StartCoroutine(coroutine);
		}
	}
}

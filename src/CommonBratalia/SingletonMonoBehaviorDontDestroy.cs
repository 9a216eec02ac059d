/*
 * On first access, creates a GameObject named after T, keeps it across scene loads with
 * DontDestroyOnLoad and adds a T component. Later accesses return that component.
 */
using UnityEngine;

namespace CommonBratalia
{
	/// <summary>
	/// シングルトン抽象クラス ゲームオブジェクトがDestroyされない
	/// </summary>
	public class SingletonMonoBehaviorDontDestroy<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					var type = typeof(T);
					var go = new GameObject(type.ToString());
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}

				return instance;
			}
		}
	}
}

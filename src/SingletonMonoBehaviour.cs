/*
 * Resolves a single scene instance of T. When nothing is registered, Instance searches with
 * FindObjectOfType and logs an error if none exists. Awake registers the first instance and
 * destroys the component on any later duplicate.
 */
using UnityEngine;

/// <summary>
/// シングルトン抽象クラス
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	protected SingletonMonoBehaviour() { }

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				var type = typeof(T);
				instance = (T)FindObjectOfType(type);

				if (instance == null)
				{
					Debug.LogError(type + " をアタッチしているGameObjectはありません");
				}
			}

			return instance;
		}
	}

	protected virtual void Awake()
	{
		CheckInstance();
	}

	/// <summary>
	/// 多重初期化チェック
	/// </summary>
	protected bool CheckInstance()
	{
		if (instance == null)
		{
			instance = this as T;

			return true;
		}

		// Passes only for the component that is already registered.
		if (Instance == this)
		{
			return true;
		}

		// Only the component is destroyed, not its GameObject, so other components on the
		// duplicate object remain.
		Destroy(this);

		return false;
	}
}

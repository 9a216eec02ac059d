using UnityEngine;
using UnityEngine.SceneManagement;

namespace CommonBratalia
{
	/// <summary>
	/// シーンベース
	/// </summary>
	public class SceneBase : MonoBehaviour
	{
		#region 変数

		/// <summary>
		/// シーン名
		/// </summary>
		private string sceneName;

		/// <summary>
		/// アクティブかどうか
		/// </summary>
		private bool isActive;

		#endregion 変数

		#region パブリック関数

		/// <summary>
		/// シーン名を設定
		/// </summary>
		/// <param name="sceneName">シーン名</param>
		public void SetSceneName(string sceneName)
		{
			// Must be set before SetActive, because setActive looks the scene up by this name.
			this.sceneName = sceneName;
		}

		/// <summary>
		/// シーンをActiveにするかどうかの設定
		/// </summary>
		/// <param name="isActive">Activeかどうか</param>
		public virtual void SetActive(bool isActive)
		{
			// Stores the requested state, so IsActive reports it even while the objects are being
			// toggled.
			this.isActive = isActive;

			// オブジェクトのActiveを切り替え
			setActive(isActive);
		}

		/// <summary>
		/// シーンがActiveになっているかどうか取得
		/// </summary>
		/// <returns>Activeになっているかどうか</returns>
		public bool IsActive()
		{
			return isActive;
		}

		#endregion 関数

		#region ユーティリティ

		/// <summary>
		/// GameObjectのActiveを切り替える
		/// </summary>
		/// <param name="isActive">Activeかどうか</param>
		private void setActive(bool isActive)
		{
			// sceneName must name a loaded scene. SceneLoader sets it right after loading.
			Scene scene = SceneManager.GetSceneByName(sceneName);
			GameObject[] objs = scene.GetRootGameObjects();

			foreach (GameObject obj in objs)
			{
				// This includes the root object that carries this component, so false also
				// disables this SceneBase.
				obj.SetActive(isActive);
			}
		}

		#endregion ユーティリティ
	}
}

/*
 * Loads and unloads scenes additively in coroutines started through CoroutineHandler, so callers
 * need no MonoBehaviour of their own. When a load completes, it scans the new scene's root objects
 * for the first SceneBase, gives it the scene name and passes it to the callback. If no root
 * object has one, an error is logged and the callback is not called. Unloading logs the scene name
 * and then calls the optional callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CommonBratalia
{
    /// <summary>
    /// シーンローダ
    /// </summary>
    public class SceneLoader
    {
        #region 変数

        private static SceneLoader instance;

        #endregion

        #region プロパティ

        public static SceneLoader Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SceneLoader();
                }

                return instance;
            }
        }

        #endregion

        #region パブリック関数

        /// <summary>
        /// シーンを非同期でAdditive読み込み
        /// </summary>
        /// <param name="sceneName">シーン名</param>
        /// <param name="cb">コールバック</param>
        public void LoadSceneAsyncAdditive(string sceneName, System.Action<SceneBase> cb)
        {
            CoroutineHandler.StartStaticCoroutine(loadSceneAsyncAdditive(sceneName, cb));
        }

        /// <summary>
        /// シーンを非同期でアンロード
        /// </summary>
        /// <param name="sceneName">シーン名</param>
        /// <param name="cb">コールバック</param>
        public void UnloadAddSceneAsync(string sceneName, System.Action cb = null)
        {
            CoroutineHandler.StartStaticCoroutine(unloadAddSceneAsync(sceneName, cb));
        }

        #endregion

        #region コルーチン

        /// <summary>
        /// シーンを非同期でAdditive読み込みコルーチン
        /// </summary>
        /// <param name="sceneName">シーン名</param>
        /// <param name="cb">コールバック</param>
        /// <returns></returns>
        private IEnumerator loadSceneAsyncAdditive(string sceneName, System.Action<SceneBase> cb)
        {
            // シーン読み込み
            yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

            // ルートオブジェクトからSceneBaseコンポーネントを取得して実行
            GameObject[] objs = SceneManager.GetSceneByName(sceneName).GetRootGameObjects();
            // Stays null when no root object carries a SceneBase, which is the case the check
            // below handles.
            SceneBase sceneBase = null;

            // Only root objects are examined, in GetRootGameObjects order. A SceneBase on a child
            // object is not found.
            for (int i = 0; i < objs.Length; ++i)
            {
                sceneBase = objs[i].GetComponent<SceneBase>();

                if (sceneBase != null)
                {
                    break;
                }
            }

            if (sceneBase == null)
            {
                Debug.LogError("SceneBaseコンポーネントがルートオブジェクトにありません");
            }
            else
            {
                // シーン名設定
                sceneBase.SetSceneName(sceneName);
                // The name is set before the callback because SceneBase.SetActive looks its scene
                // up by that name.
                cb(sceneBase);
            }
        }

        /// <summary>
        /// シーンを非同期でアンロードコルーチン
        /// </summary>
        /// <param name="sceneName">シーン名</param>
        /// <param name="cb">コールバック</param>
        /// <returns></returns>
        private IEnumerator unloadAddSceneAsync(string sceneName, System.Action cb = null)
        {
            // シーンアンロード
            yield return SceneManager.UnloadSceneAsync(sceneName);

            Debug.Log("アンロード: " + sceneName);

            // cb defaults to null, so callers may leave it out.
            if (cb != null)
            {
                cb();
            }
        }

        #endregion
    }
}

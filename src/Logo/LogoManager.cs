/*
 * Shows the logo for at least two seconds behind a fade-in, then fades out and picks the next
 * scene. corForceWait sets a flag after the fixed wait, and corWait polls that flag each frame and
 * calls transition exactly once. The language selection scene opens only if no language has been
 * saved and the login count is 2 or less.
 */
using CommonBratalia;
using Common;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Logo
{
    /// <summary>
    /// ロゴシーンのマネージャー
    /// </summary>
    public class LogoManager : MonoBehaviour
    {
        /// <summary>
        /// Minimum time the logo stays on screen before the fade-out starts.
        /// </summary>
        private const float ForceWaitSecs = 2f;

        private bool isForceWaitDone = false;

        void Start()
        {
            var fade = FadeManager.Instance;

            fade.SetAlphaOne();
            fade.Open(null, 0.6f);

            var audio = SoundManager.Instance;
            StartCoroutine(corWait());

            StartCoroutine(corForceWait());
        }

        /// <summary>
        /// 次のシーンへの遷移
        /// </summary>
        private void transition()
        {
            var fade = FadeManager.Instance;

            fade.Close(() =>
            {
                // The scene choice is made inside the fade-out callback, so the saved flag is read
                // only after the fade has finished.
                bool isSetLanguage = SaveManager.Instance.LoadBool(SaveKeyDefine.KEY_IS_DONE_SET_LANGUAGE, false);
                
                //初回から2回ログインしてたらシーン移動しない
                if (!isSetLanguage)
                {
                    int loginCount = PlayerLoginDateTimeManager.Instance.LoadLoginCount();
                    // A login count above 2 counts as the language already being chosen; the flag
                    // is saved so later launches skip this check.
                    if (loginCount > 2)
                    {
                        isSetLanguage = true;
                        SaveManager.Instance.SaveBool(SaveKeyDefine.KEY_IS_DONE_SET_LANGUAGE, true);
                    }
                }

                if (isSetLanguage)
                {
                    SceneManager.LoadScene("SceneHome");
                }
                else
                {
                    SceneManager.LoadScene("SceneLanguageSelect");
                }
            }, 0.6f);
        }

        private IEnumerator corWait()
        {
            bool isDone = false;
            // The loop breaks right after calling transition, so the fade-out is requested only
            // once.
            while (true)
            {
                if (isForceWaitDone)
                {
                    isDone = true;
                }

                if (isDone)
                {
                    transition();
                    break;
                }
                yield return null;
            }
        }

        private IEnumerator corForceWait()
        {
            yield return new WaitForSeconds(ForceWaitSecs);
            isForceWaitDone = true;
        }
    }
}

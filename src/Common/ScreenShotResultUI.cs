/*
 * Displays a captured screenshot in a RawImage with a back button. Init hides the panel and wires
 * the back button to play a cancel sound, hide the panel and invoke cbBack.
 * SetSSRawImageWithAnimation shows the texture and plays a short scale-up tween. It then hides the
 * back button for three seconds before calling its callback.
 */
using System.Collections;
using System.Collections.Generic;
using CommonBratalia;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    /// <summary>
    /// スクリーンショット後のUI制御クラス
    /// </summary>
    public class ScreenShotResultUI : MonoBehaviour
    {
        [SerializeField] private RawImage ssRawImage;
        [SerializeField] private GameObject
            contents;

        [SerializeField] private GameObject
            imageContents;

        [SerializeField] private Button backButton;

        public System.Action cbBack;

        public void Init()
        {
            SetActive(false);

            backButton.onClick.AddListener(() =>
            {
                // 効果音再生
                SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonCancel);

                SetActive(false);
                cbBack?.Invoke();
            });
        }

        /// <summary>
        /// 白い額縁や閉じるボタンに囲まれた中身全体のアクティブ設定
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveContents(bool isActive)
        {
            contents.SetActive(isActive);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        /// <summary>
        /// RawImageにテクスチャーをセットして画面を表示する
        /// </summary>
        /// <param name="tex">テクスチャー</param>
        public void SetSSRawImage(Texture2D tex)
        {
            ssRawImage.texture = tex;
            SetActive(true);
        }

        public void SetSSRawImageWithAnimation(Texture2D tex, System.Action cb)
        {
            SetSSRawImage(tex);
            // StartCoroutine needs this GameObject to be active; SetSSRawImage activates it first,
            // so the order of these two calls matters.
            StartCoroutine(corDisplay(cb));
        }

        private IEnumerator corDisplay(System.Action cb)
        {
            backButton.gameObject.SetActive(false);
            yield return null;
            tweenPunchScale(imageContents);
            // The back button stays hidden for a fixed 3 seconds, longer than the 0.42 s tween,
            // and cb runs only after that wait.
            yield return new WaitForSeconds(3f);
            backButton.gameObject.SetActive(true);
            cb?.Invoke();
        }

        /// <summary>
        /// トゥイーンで画像をパンチするの処理
        /// </summary>
        /// <param name="obj"></param>
        private void tweenPunchScale(GameObject obj)
        {
            // Stopping any tween already running on the object keeps repeated calls from stacking
            // scale animations. ScaleFrom starts the object at 0.9 on x and y and eases it back to
            // its current scale over 0.42 s.
            iTween.Stop(obj);
            obj.SerialPlay(
                new iTweenAction(iTween.ScaleFrom),
                iTween.Hash(
                    "x", 0.9f,
                    "y", 0.9f,
                    "EaseType", iTween.EaseType.easeOutSine,
                    "time", 0.42f
                )
            );
        }
    }
}

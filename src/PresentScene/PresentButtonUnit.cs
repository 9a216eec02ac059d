/*
 * Drives one of the three present buttons. A click plays a sound, reports the button's position,
 * locks the button and plays a squash tween. Tween completion reaches onFinishedTween through
 * iTween's oncomplete message, which forwards to the owner's callbacks. The owner calls SetInfo
 * and later OpenIcon, whose jump tween ends by swapping the present image for the reward image.
 * Init must be called once with the position, after the three callbacks are assigned, and Setup
 * resets the unit for another round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using CommonBratalia;

namespace PresentScene
{
    /// <summary>
    /// プレゼント選択の3つのうちの1つ
    /// </summary>
    public class PresentButtonUnit : MonoBehaviour
    {
        [SerializeField] Button btn;
        [SerializeField] Image presentImage;
        [SerializeField] Image rewardImage;
        [SerializeField] CanvasGroup canvasGroup;
        [SerializeField] GameObject countPanel;
        [SerializeField] TextMeshProUGUI countText;
        GameObject goPresentImg;
        GameObject goRewardImg;

        PresentManager.BtnPos myPos;
        int rewardCount;

        public Action<PresentManager.BtnPos> cbPushed;  // 押したとき
        public Action cbPushAnimFinished;   // 押したときのアニメーション終わり
        public Action<PresentManager.BtnPos> cbOpenAnimFinished;    // 開けるアニメーション終わり

        public void Init(PresentManager.BtnPos btnPos)
        {
            this.myPos = btnPos;
            goPresentImg = presentImage.gameObject;
            goRewardImg = rewardImage.gameObject;
            StartCoroutine(corInitTween());
            btn.onClick.AddListener(()=>
            {
                SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);
                // The owner's handler runs before this button locks itself, so it can set the
                // reward info and disable all three units first.
                cbPushed(myPos);
                SetInteractable(false);
                tweenPushed();
            });
        }
        public void Setup()
        {
            SetInteractable(true);
            SetAlphaEnable(true);
            openIcon(false);
        }

        public void SetInteractable(bool isInteractable)
        {
            btn.interactable = isInteractable;
        }
        public void SetAlphaEnable(bool isEnable)
        {
            // Unchosen buttons are dimmed to 40% opacity rather than hidden.
            canvasGroup.alpha = isEnable ? 1f : 0.4f;
        }

        private enum TweenCbType
        {
            FinishedPushedAnimation,    // 押したときのアニメ
            FinishedJumpAnimation,  // 開けるアニメ
        }
        #region 押したときのアニメ
        private void tweenPushed()
        {
            // Squashes the present image to 0.6 scale in 0.1 s and back to 1 in 0.1 s, then sends
            // onFinishedTween with FinishedPushedAnimation.
            iTweenExtention.SerialPlay(goPresentImg,
                new iTweenAction(iTween.ScaleTo), iTween.Hash(
                    "x", 0.6f,
                    "y", 0.6f,
                    "time", 0.1f,
                    "EaseType", iTween.EaseType.easeOutSine
                ),
                new iTweenAction(iTween.ScaleTo), iTween.Hash(
                    "x", 1f,
                    "y", 1f,
                    "time", 0.1f,
                    "EaseType", iTween.EaseType.easeInSine,
                    "oncompletetarget", gameObject, "oncomplete", "onFinishedTween", "oncompleteparams", TweenCbType.FinishedPushedAnimation
                )
            );
        }
        #endregion

        #region 開けたとき
        public void SetInfo( Sprite sprite, int count )
        {
            rewardImage.sprite = sprite;
            rewardCount = count;
            countText.SetText(string.Format("x{0}", rewardCount));
        }
        public void OpenIcon()
        {
            tweenOpenIcon();
        }
        private void tweenOpenIcon()
        {
            // The image rises 20 units over 0.6 s and falls back 20 over 0.3 s. A zero move of 0.1
            // s then acts as a short pause before the completion message.
            var posY = 20;
            var time = 0.6f;
            iTweenExtention.SerialPlay(goPresentImg,
                new iTweenAction(iTween.MoveBy), iTween.Hash(
                    "y", posY,
                    "time", time,
                    "EaseType", iTween.EaseType.easeOutCubic
                ),
                new iTweenAction(iTween.MoveBy), iTween.Hash(
                    "y", (float)-posY,
                    "time", time*0.5f,
                    "EaseType", iTween.EaseType.easeInCubic
                ),
                new iTweenAction(iTween.MoveBy), iTween.Hash(
                    "y", 0,
                    "time", 0.1f,
                    "oncompletetarget", gameObject, "oncomplete", "onFinishedTween", "oncompleteparams", TweenCbType.FinishedJumpAnimation
                )
            );
        }
        private void openIcon(bool isOpen)
        {
            goPresentImg.SetActive(!isOpen);
            goRewardImg.SetActive(isOpen);
            SetActiveCountPanel(isOpen);
        }
        private void SetActiveCountPanel( bool isActive )
        {
            // A count of 1 or less keeps the panel hidden; a count of 3, for example, shows it
            // with the text x3 set in SetInfo.
            if(isActive && rewardCount <= 1) isActive = false;
            countPanel.SetActive(isActive);
        }
        #endregion
        
        /// <summary>
        /// Called by name through iTween's oncomplete, so renaming it silently breaks both
        /// animation chains.
        /// </summary>
        private void onFinishedTween(TweenCbType cbType)
        {
            if(cbType == TweenCbType.FinishedPushedAnimation)
            {
                cbPushAnimFinished();
            }
            else if (cbType == TweenCbType.FinishedJumpAnimation)
            {
                // Every unit runs this when its jump ends; the owner acts only for the pushed
                // position.
                openIcon(true);
                cbOpenAnimFinished(myPos);
            }
        }

        private IEnumerator corInitTween()
        {
            // NOTE : 同フレームで走らせると表示がおかしくなるので挟む.
            iTween.Init(goPresentImg);
            yield return null;
            iTween.Init(goRewardImg);
            yield return null;
        }
    }
}

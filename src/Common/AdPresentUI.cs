/*
 * Draws the ad present button and its countdown, driven by AdPresentManager through
 * SetInteractable, SetActiveTimeLabel, SetActiveErrorMark and SetCanPushDate. SetInteractable ties
 * the button state to the present image colour, the scaling and rotating iTween loops, and hiding
 * the countdown. While the time label is visible, Update blinks the colon object and refreshes the
 * hours-and-minutes text from canPushDateTime.
 */
using System;
using UnityEngine;
using UniRx;
using TMPro;
using UnityEngine.UI;
using CommonBratalia;

namespace Common
{
    public class AdPresentUI : MonoBehaviour {

        [SerializeField]
        private Button button;

        [SerializeField]
        private Image presentImage;

        [SerializeField]
        private GameObject cmMark;

        [SerializeField]
        private GameObject timeLabel;

        [SerializeField]
        private TextMeshProUGUI timeText;

        [SerializeField]
        private GameObject coron;

        /// <summary>
        /// Indexed by PresentImageColorType, so it needs at least two entries: index 0 for enabled
        /// and 1 for disabled.
        /// </summary>
        [SerializeField]
        private Color[] presentImageColors;

        private enum PresentImageColorType {
            Enable = 0,
            Disable = 1
        }

        [SerializeField]
        private GameObject errorMark;

        /// <summary>
        /// MaxValue means no target time has been set yet, and updateCanPushTimeRemain draws
        /// nothing in that case.
        /// </summary>
        private DateTime canPushDateTime = DateTime.MaxValue;

        public void Init(Action cb) {

            button.onClick.AddListener(() => {

                // A press is only accepted while AMenu reports the daily reward not yet taken;
                // otherwise a message is shown and the button state is left unchanged.
                if(!AMenu.mInstance.isDailyRewared()) {
                    SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);
                    // Disabled before cb runs so that a second tap cannot start the reward flow
                    // again.
                    SetInteractable(false);
                    cb();
                }else {
                    AMenu.mInstance.showMessage("今日奖励已领完，请明日再来！");
                }
                
            });

            SetActiveErrorMark(false);
            // Starts non-interactable; AdPresentManager enables it later, once an ad is ready and
            // any wait time has passed.
            SetInteractable(false);
        }

        public void SetCanPushDate(DateTime dt) {
            //保存されていた日時にはSEC情報が含まれていないので、60秒追加する(要検証)
            canPushDateTime = dt.AddMinutes(1);

            //残り時間を表示
            updateCanPushTimeRemain();
        }

        private void Update() {

            //開封可能時のアニメーションを表示している場合
            if (!timeLabel.activeSelf) {
                return;
            }

            //1秒ごとにコロンをチカチカさせる
            if (Time.frameCount % 60 == 0) {
                // Runs on frames whose count is a multiple of 60, toggling the colon on or off.
                coron.SetActive(!coron.activeSelf);
            }

            //１分ごとに残り時間を更新
            if (Time.frameCount % 60 * 60 == 0) {
                updateCanPushTimeRemain();
            }
        }

        private void updateCanPushTimeRemain() {

            if(canPushDateTime == DateTime.MaxValue) {
                return;
            }

            var diff = canPushDateTime - TimeManager.Instance.Now();


            // The difference is truncated toward zero and split into hours and minutes: 125.7
            // minutes gives 125, shown as "02 05", with the colon drawn as a separate object
            // between them.
            int totalMinutes = (int)diff.TotalMinutes;
            int min = totalMinutes % 60;
            int hour = totalMinutes / 60;

            timeText.SetText(string.Format("{0:D2} {1:D2}", hour, min));

        }

        public void SetActive(bool isActive) {
            gameObject.SetActive(isActive);
        }
        

        public void SetInteractable(bool isInteractable) {
            button.interactable = isInteractable;

            // The image colour, the CM mark animation and the time label all follow the button's
            // interactable state.
            setEnablePresentImage(isInteractable);

            setActiveCmMark(isInteractable);

            //押せるようになったら、残り時間表示を消す
            if(isInteractable) {
                SetActiveTimeLabel(false);
            }
        }


        private void setActiveCmMark(bool isActive) {
            cmMark.SetActive(isActive);

            if (isActive) {
                tweenScaleRepeat(cmMark);
            }else {
                iTween.Stop(cmMark);
            }
        }

        private void setEnablePresentImage(bool isEnable) {

            //色
            presentImage.color = isEnable ? presentImageColors[(int)PresentImageColorType.Enable] : presentImageColors[(int)PresentImageColorType.Disable];

            //回転アニメ制御
            if (isEnable) {     //アニメ再生
                tweenRotateRepeat(presentImage.gameObject);
            }
            else {              //初期化
                iTween.Stop(presentImage.gameObject);
                // Stopping the punch rotation leaves the image at whatever angle it had reached,
                // so the rotation is reset to upright.
                presentImage.transform.rotation = Quaternion.identity;
            }
        }

        public void SetActiveTimeLabel(bool isActive) {
            timeLabel.SetActive(isActive);
        }

        public void SetActiveErrorMark(bool isActive) {
            errorMark.SetActive(isActive);
        }

        private void tweenScaleRepeat(GameObject obj) {

            // Any tween already running on the object is stopped first so that repeated calls do
            // not stack animations.
            iTween.Stop(obj);
            obj.SerialPlay(
                new iTweenAction(iTween.ScaleTo),
                iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.78f, "EaseType", iTween.EaseType.linear
                    , "loopType", iTween.LoopType.pingPong
                )
            );
        }

        private void tweenRotateRepeat(GameObject obj) {
            iTween.Stop(obj);
            obj.SerialPlay(
                new iTweenAction(iTween.PunchRotation),
                iTween.Hash("z", 22, "time", 1.3f
                    , "loopType", iTween.LoopType.loop
                )
            );
        }

    } 

}

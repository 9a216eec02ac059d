/*
 * Controls when the ad reward button is available. Init wires the button callback through
 * AdPresentUI and waits until AdManager reports an ad movie ready. After that, it either enables
 * the button at once (no saved last-reward date) or asks AdRewardGetChecker whether today's limit
 * is reached and, if not, when the next press is allowed. A one-second polling coroutine then
 * watches TimeManager until that time passes and enables the button. isPlayerGetMax and isWaiting
 * are the shared state that make later SetActiveUI and SetInteractableUI calls keep the button
 * hidden or untouchable while the limit is hit or the wait runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommonBratalia;

namespace Common
{

    public class AdPresentManager : MonoBehaviour {

        [SerializeField]
        private  AdPresentUI adPresentUI;

        /// <summary>
        /// One cached one-second yield shared by both polling coroutines, so neither allocates a
        /// new wait on each loop.
        /// </summary>
        private WaitForSeconds wait = new WaitForSeconds(1f);

        private DateTime canPushDateTime;

        private Coroutine routineCanPushCheck;

        /// <summary>
        /// Set once the daily limit is reached and never cleared here, so SetActiveUI keeps the UI
        /// hidden for the rest of this component's life.
        /// </summary>
        private bool isPlayerGetMax = false;

        /// <summary>
        /// True while corCheckCanPushDate is running; SetInteractableUI refuses to enable the
        /// button during that time.
        /// </summary>
        private bool isWaiting = false;


        public void Init(Action cb) {

            adPresentUI.Init(() => { 
                cb();
            });

            //広告の再生準備が整っているかを確認してから、UIボタンを初期化する
            StartCoroutine(
                corCheckAdReady(() => {
                    // Runs only after an ad is ready, so the button is not enabled before
                    // something is playable.
                    checkCanPush();
                })
            );
        }


        public void SetActiveUI(bool isActive) {

            //限界回数に達している・・・  動画広告取得不可能状態を維持
            if(isPlayerGetMax) {
                isActive = false;
            }

            adPresentUI.SetActive(isActive);
        }

        public void SetInteractableUI(bool isInteractable) {

            //触れなくする
            if(!isInteractable) {
                adPresentUI.SetInteractable(isInteractable);
                return;
            }

            //待機中であれば  いかなる場合でも触れなくする
            if(isWaiting) {
                // Enabling during the countdown would let the button be pressed before the allowed
                // time, so the request is turned into a disable.
                adPresentUI.SetInteractable(false);
                return;
            }

            //広告の再生準備が整っているかを確認してから、触れられるようにする
            if (isInteractable) {
                // Enabling waits for ad readiness, while a disable request above takes effect
                // immediately; each enabling call starts its own waiting coroutine.
                StartCoroutine(
                    corCheckAdReady(() => {
                        adPresentUI.SetInteractable(isInteractable);
                    })
                );
            }
            
        }

        public void StartCanPushTimeCheck() {

            var adChecker = AdRewardGetChecker.Instance;

            //取得可能回数の上限に達しているか
            if (!adChecker.CanPushBtn()) {            
                Debug.Log("限界回数に達した");
                isPlayerGetMax = true;
                adPresentUI.SetActive(false);
                return;
            }

            //まだ押せない場合
            canPushDateTime = adChecker.CanPushDateTime();
            adPresentUI.SetCanPushDate(canPushDateTime);

            //開封ボタンの近くに残り時間を表示する
            adPresentUI.SetActiveTimeLabel(true);

            // Only one countdown should run; without stopping the old one, two coroutines would
            // both set isWaiting and enable the UI.
            if (routineCanPushCheck != null) {
                StopCoroutine(routineCanPushCheck);
            }

            routineCanPushCheck = StartCoroutine(corCheckCanPushDate());        //実行可能時間になるまで監視
        }


        private void checkCanPush() {
            var saveManager = SaveManager.Instance;

            //初DLの場合
            if (!AdRewardGetChecker.Instance.IsSavedLastDate()) {
                // With no last-reward date saved there is nothing to wait for, so the button is
                // enabled directly.
                adPresentUI.SetInteractable(true);
                return;
            }

            //開封ボタンが使えるようになっているか監視する
            StartCanPushTimeCheck();
        }

        /// <summary>
        /// 開封ボタンが使える時間になっていないかチェックし続ける
        /// </summary>
        /// <returns>The can push date.</returns>
        private IEnumerator corCheckCanPushDate() {

            isWaiting = true;

            var tm = TimeManager.Instance;

            // Polled once per second against TimeManager's clock; if the allowed time has already
            // passed, the loop body never runs and the button is enabled on the first step.
            while (canPushDateTime > tm.Now()) {
                yield return wait;
            }

            adPresentUI.SetInteractable(true);
            adPresentUI.SetActiveTimeLabel(false);

            isWaiting = false;
        }


        /// <summary>
        /// 広告の再生準備が整っているかを確認してから処理を実行する
        /// </summary>
        /// <returns>The check ad movie ready.</returns>
        private IEnumerator corCheckAdReady(Action cb) {
            var adManager = AdManager.Instance;

            while (!adManager.IsReadyAdMovie) {

                Debug.Log("再生準備完了を待機中...");

                adPresentUI.SetActiveErrorMark(true);

                yield return wait;
            }

            Debug.Log("再生準備完了");

            adPresentUI.SetActiveErrorMark(false);

            cb();
        }


    }
}

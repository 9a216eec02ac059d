/*
 * Offers the daily login bonus through GlobalDialog's select dialog. RequestShowDialog compares
 * the saved bonus time from PlayerLoginDateTimeManager with TimeManager's clock. Unless the bonus
 * is due, it returns without doing anything, and cb is not called either. Otherwise it waits for
 * an ad to be ready, shows the dialog with confirm and watch-ad choices, and then calls cb.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommonBratalia;

namespace Common
{
    /// <summary>
    /// Shows the daily login-bonus dialog once an ad is ready. It is shown only when the saved
    /// bonus time is in the past and falls on a different date.
    /// </summary>
    public class LoginBonusManager : MonoBehaviour {


        public void RequestShowDialog(Action cb, Action cbConfirm, Action cbWatchAd) {


            DateTime getDate = PlayerLoginDateTimeManager.Instance.LoginBonusGetDateTime();
            DateTime nowDate = TimeManager.Instance
                .Now();

            //取得が現在日時よりも過去か
            bool isPastNow = nowDate > getDate;
            //日付は異なるか
            bool isDifference = getDate.Year != nowDate.Year || getDate.Month != nowDate.Month || (getDate.Day != nowDate.Day);

            //ログインボーナスの取得が可能か
            bool isGetable = isPastNow && isDifference;
            if (!isGetable) {
                Debug.Log("ログインボーナス取得不可!  取得が過去か:"+ isPastNow + "   日付は異なるか:" +  isDifference);
                return;
            }


            // The dialog only appears once an ad is ready, since one of its choices watches an ad;
            // readiness is polled every second.
            StartCoroutine(corCheckAdReady(() => {

                GlobalDialog.Instance.DisplaySelectDialog(
                    CommonImageDataBase.Instance.BlueCoin,
                    IngameTextManager.Instance.Dialog.LoginBonus.Main,
                    IngameTextManager.Instance.Dialog.LoginBonus.Confirm,
                    IngameTextManager.Instance.Dialog.LoginBonus.WatchAd,
                    () => {
                        onConfirm(cbConfirm);
                    },
                    () => {
                        onWatchAd(cbWatchAd);
                    }
                );

                // cb runs as soon as the dialog is displayed, not when the player chooses; the
                // choices go to cbConfirm or cbWatchAd.
                cb();
                    })
            );
        }



        public void SetActiveDialog(bool isActive) {
            GlobalDialog.Instance.SetActiveCanvas(isActive);
        }

        private void onConfirm(Action cb) {
            cb();
        }

        private void onWatchAd(Action cb) {
            cb();
        }

        /// <summary>
        /// 広告の再生準備が整っているかを確認してから処理を実行する
        /// </summary>
        /// <returns>The check ad movie ready.</returns>
        private IEnumerator corCheckAdReady(Action cb) {

            var wait = new WaitForSeconds(1f);
            var adManager = AdManager.Instance;

            while (!adManager.IsReadyAdMovie) {

                Debug.Log("ログインボーナスマネージャ: 再生準備完了を待機中...");

                yield return wait;
            }

            Debug.Log("ログインボーナスマネージャ: 再生準備完了");

            cb();
        }
    }
}

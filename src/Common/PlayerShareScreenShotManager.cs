/*
 * Drives the share-a-screenshot flow. It shows a confirm dialog with the captured image, and on OK
 * opens the native share with the saved image file and a text built from the penguin count and the
 * normal money. Init must run first, because the share uses the stored image path and population.
 * Whether a share earns a reward is decided by CanGetReward from a saved once-per-day timestamp.
 * On confirmation the class only raises IsPlayerConfirmShare; it grants nothing itself and does
 * not call SaveSSShareBonusGetTime.
 */
using System;
using System.IO;
using CommonBratalia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Common
{
    public class PlayerShareScreenShotManager : MonoBehaviour
    {
        private string imagePath;
        /// <summary>
        /// Reset to false at the start of each Check, and set to true only when the player confirms
        /// a share that was reward-eligible.
        /// </summary>
        private bool isPlayerConfirmShare;
        private HomeScene.Population population;

        public bool IsPlayerConfirmShare
        {
            get { return isPlayerConfirmShare; }
        }

        public void Init(string imagePath, HomeScene.Population population)
        {
            Debug.Log("スクリーンショットシェアマネージャ 初期化処理");
            this.imagePath = imagePath;
            this.population = population;
        }

        //スクリーンショットを撮った後の処理
        public void Check(Texture2D tex, Action<bool> cb)
        {
            // プレイヤーが確認フラグ false
            isPlayerConfirmShare = false;

            // 報酬もらえるか
            var is_give_reward = CanGetReward();
            Debug.Log("シェアボーナスチェック。取得可能:" + is_give_reward);

            // cb(false) fires before the dialog opens and cb(true) fires after either button, so
            // the callback brackets the dialog's lifetime.
            cb(false);

            // 画像 引数で受け取ったテクスチャから、画像を作る
            var element = new GlobalDialog.ImageElement();
            element.color = Color.white;
            // The sprite covers the whole texture with its pivot at the bottom-left corner
            // (Vector2.zero), and the element is shown at 200 by 200.
            element.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            element.size = Vector2.one * 200;

            // 報酬もらえる場合はコインのスプライトと枚数を入れる
            var text = is_give_reward ? string.Format(IngameTextManager.Instance.Dialog.SSShareReward.Main, EmojiTag.RareCoin, 3) :
                IngameTextManager.Instance.Dialog.SSShare.Main;
            // OK
            var ok_btn_text = is_give_reward ? IngameTextManager.Instance.Dialog.SSShareReward.OKBtn :
                IngameTextManager.Instance.Dialog.SSShare.OKBtn;

            GlobalDialog.Instance.DisplayConfirmDialog(element,
                text,
                ok_btn_text,
                    () =>
                    {
                        SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);
                        showSocialConnector();

                        // is_give_reward was captured when Check ran, so a date change while the
                        // dialog is open does not change the outcome.
                        if (is_give_reward)
                        {
                            isPlayerConfirmShare = true;
                        }

                        cb(true);
                    },
                    () =>
                    {
                        SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonCancel);
                        cb(true);
                    }
                    );
        }

        public bool CanGetReward()
        {
            // 最後にシェアで報酬もらった時間
            var last_time = playerSSShareBonusGetDateTime();

            var now = TimeManager.Instance.Now();

            // One reward per calendar day: now must be later than the last grant and differ from
            // it in year, month or day. Example: 23:50 on the 10th then 00:05 on the 11th gives true;
            // 08:00 then 22:00 on the 10th gives false.
            var isNextDay = now > last_time;
            // 日付が変わっているか
            var isOtherDate = last_time.Year != now.Year || last_time.Month != now.Month || last_time.Day != now.Day;

            return isNextDay && isOtherDate;
        }

        private void showSocialConnector()
        {
            string t = string.Format(IngameTextManager.Instance.SSShareSNS.Text, population.PenguinCount, MoneyManager.Instance.CurrNormalMoney);
            string url = string.Empty;
            string imgPath = imagePath;
            Debug.Log("ソーシャルコネクタにつなぐ path:" + imgPath);
            Debug.Log("SNSシェアテキスト:\n" + t + "\nSNSシェアURL:\n" + url);
            Debug.Log("ソーシャルコネクタ起動");
            SocialConnector.SocialConnector.Share(t, url, imgPath);
        }

        private void showSocialWorker()
        {
            string t = string.Format(IngameTextManager.Instance.SSShareSNS.Text, population.PenguinCount, MoneyManager.Instance.CurrNormalMoney);
            string url = string.Empty;
            string imgPath = imagePath;
            Debug.Log("ソーシャルワーカにつなぐ path:" + imgPath);
            Debug.Log("SNSシェアテキスト:\n" + t + "\nSNSシェアURL:\n" + url);
            Debug.Log("ソーシャルワーカ起動");
            SWorker.SocialWorker.PostTwitter(t, url, imgPath, null);
        }

        private System.DateTime playerSSShareBonusGetDateTime()
        {
            var last_time = SaveManager.Instance.LoadString(SaveKeyDefine.KEY_PLAYER_SS_SHARE_BONUS_GET_DATETIME);
            var time_manager = TimeManager.Instance;
            DateTime last_bonusDateTime;

            // No saved share-bonus time means one day ago. Under CanGetReward's rule this makes
            // the first share eligible, since yesterday is earlier than now and falls on a
            // different date.
            if (last_time == string.Empty)
            {
                last_bonusDateTime = time_manager.Now().AddDays(-1);
            }
            else
            {
                last_bonusDateTime = time_manager.ToDateTime(last_time);
            }

            return last_bonusDateTime;
        }


        public void SaveSSShareBonusGetTime()
        {
            var time_manager = TimeManager.Instance;
            // 今の時間
            var now = time_manager.Now();
            // tostring
            string now_str = time_manager.ToStringForSave(now);

            // 保存
            SaveManager.Instance.SaveString(SaveKeyDefine.KEY_PLAYER_SS_SHARE_BONUS_GET_DATETIME, now_str);
        }
    }
}

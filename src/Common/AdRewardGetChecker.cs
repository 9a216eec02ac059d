/*
 * Tracks how many ad rewards the player has taken today and when the next one is allowed, using
 * SaveManager keys for a per-day count and the last reward time. SaveUserGetAdReward records a
 * reward. CanPushBtn clears a count left over from an earlier day and compares it with the limit.
 * CanPushDateTime adds the wait for the current count to the last reward time. AdPresentManager
 * calls CanPushBtn before CanPushDateTime, and the latter logs an error and returns the current
 * time when the limit is reached or no date is saved.
 */
using System;
using UnityEngine;
using CommonBratalia;

namespace Common
{
    public class AdRewardGetChecker {

        private static AdRewardGetChecker instance;
        private int maxGetCount;
        /// <summary>
        /// Minutes to wait after the last reward, indexed by today's count; the array's length is
        /// also the daily limit.
        /// </summary>
        private readonly int[] waitMins = new int[] { 0,1,1,2,5,13,55,144,233 };


        public static AdRewardGetChecker Instance{
            get{
                // Created lazily on first access, and init runs before the instance is returned so
                // that maxGetCount is already set.
                if(instance == null){
                    instance = new AdRewardGetChecker();
                    instance.init();
                }
                return instance;
            }
        }

        

        private void init() {
            // Nine entries allow at most nine rewards per day, and any count from 0 to 8 indexes
            // waitMins within range.
            maxGetCount = waitMins.Length;
        }




        /// <summary>
        /// 自分が動画広告を再生した日時を保存
        /// </summary>
        public void SaveUserGetAdReward() {

            var saveM = SaveManager.Instance;
            var tm = TimeManager.Instance;
            var count = saveM.LoadInt(SaveKeyDefine.KEY_AD_REWARD_GET_COUNT_ONEDAY, 0);

            //保存された日にちが今日でなければ回数を初期化する
            if (IsSavedLastDate() && count > 0 && getSavedDate() != tm.Now().Date) {
                count = 1;
            } else {
                count++;
            }


            //保存データを更新
            string timeText = tm.ToStringForSave(tm.Now());

            saveM.SetInt(SaveKeyDefine.KEY_AD_REWARD_GET_COUNT_ONEDAY, count);
            saveM.SaveString(SaveKeyDefine.KEY_AD_REWARD_LAST_GET_DATE, timeText);
        }

        /// <summary>
        /// 取得可能回数の上限に達したかどうか
        /// </summary>
        /// <returns><c>true</c> if this instance can push btn; otherwise, <c>false</c>.</returns>
        public bool CanPushBtn() {

            var saveM = SaveManager.Instance;

            // Must run before the count is read, because it writes 0 when the saved date is not
            // today, so a new day starts from zero.
            checkSavedDate();

            int count = saveM.LoadInt(SaveKeyDefine.KEY_AD_REWARD_GET_COUNT_ONEDAY, 0);

            Debug.Log("本日の合計押下回数:"+ count);

            //回数が上限未満であれば、毎分ボタンが押せるように表示
            return count < maxGetCount;
        }

        /// <summary>
        /// 広告保障を使用して良い日時を返す
        /// </summary>
        /// <returns>The can push date time.</returns>
        public DateTime CanPushDateTime() {

            var saveM = SaveManager.Instance;
            var tm = TimeManager.Instance;

            var count = saveM.LoadInt(SaveKeyDefine.KEY_AD_REWARD_GET_COUNT_ONEDAY, 0);


            //取得済み回数が上限未満であれば、保存された日にちを見る
            if (count < maxGetCount && IsSavedLastDate()) {
                var savedDateTime = getSavedDateTime();

                // Example: a count of 4 and a last reward at 10:00 give waitMins[4] = 5, so the
                // next press is allowed at 10:05.
                var addMin = waitMins[count];

                var dateTime = savedDateTime.AddMinutes(addMin);

                Debug.Log("広告再生ボタン押下可能日時:" + dateTime);

                return dateTime;
            }

            Debug.LogError("(取得可能日時)本来通るはずのない処理");
            // Fallback when the limit is reached or no date is saved: the current time, which is a
            // wait that is already over.
            return tm.Now();
        }

        private void checkSavedDate() {

            var tm = TimeManager.Instance;
            var saveM = SaveManager.Instance;

            //保存日時を確認してデータを初期化する
            if (IsSavedLastDate()) {

                //今日
                DateTime today = tm.Now().Date;
                //保存された日にち
                DateTime savedDate = getSavedDate();

                //保存データを初期化する(0にする)
                if (today != savedDate) {
                    // Only the count is reset; the last reward date stays saved, so
                    // IsSavedLastDate remains true.
                    saveM.SaveInt(SaveKeyDefine.KEY_AD_REWARD_GET_COUNT_ONEDAY, 0);
                }
            }
        }

        /// <summary>
        /// 最後に保存された日時があるかどうか
        /// </summary>
        /// <returns><c>true</c> if this instance is saved last date; otherwise, <c>false</c>.</returns>
        public bool IsSavedLastDate() {
            return SaveManager.Instance.HasKey(SaveKeyDefine.KEY_AD_REWARD_LAST_GET_DATE);
        }

		/// <summary>
		/// 保存された日にちを返す
		/// </summary>
		/// <returns></returns>
        private DateTime getSavedDate() {
            return getSavedDateTime().Date;
        }

		/// <summary>
		/// 保存された日時を返す
		/// </summary>
		/// <returns></returns>
        private DateTime getSavedDateTime() {

            var saveM = SaveManager.Instance;
            var tm = TimeManager.Instance;

            string savedDateText = saveM.LoadString(SaveKeyDefine.KEY_AD_REWARD_LAST_GET_DATE);

            //前回の取得日付
            return tm.ToDateTime(savedDateText);
        }
    }
}

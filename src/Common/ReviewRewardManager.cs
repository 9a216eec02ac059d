/*
 * Keeps two saved values that gate the review-reward offer: whether the reward has already been
 * taken, and the time after which the offer may be shown again. The display time is stored as a
 * TimeManager string, written as now plus a number of days and compared against the current time
 * when read.
 */
using UnityEngine;
using CommonBratalia;

namespace Common
{
    /// <summary>
    /// レビューリワード管理クラス
    /// </summary>
    public class ReviewRewardManager : MonoBehaviour
    {
        // ===保存するデータ===
        // ①プレイヤーがレビューリワードを受け取ったか   BOOL
        // ②次にレビュー画面を表示する日時              STRING

        /// <summary>
        /// プレイヤーがレビューリワードを受け取ったか
        /// </summary>
        /// <returns>true:受け取った</returns>
        public bool IsPlayerGetReward()
        {
            return SaveManager.Instance.LoadBool(SaveKeyDefine.KEY_PLAYER_REVIEW_REWARD_GET, false);
        }

        /// <summary>
        /// プレイヤーがレビューリワードを受け取ったかを保存する
        /// </summary>
        /// <param name="isGet"></param>
        public void SavePlayerGetReward(bool isGet)
        {
            SaveManager.Instance.SaveBool(SaveKeyDefine.KEY_PLAYER_REVIEW_REWARD_GET, isGet);
        }

        /// <summary>
        /// 現在の日時がレビューリワードを表示する日時を過ぎているか
        /// </summary>
        /// <returns>保存がなければtrue</returns>
        public bool IsReviewRewardDisplayDate()
        {
            var time_manager = TimeManager.Instance;
            var display_time = SaveManager.Instance.LoadString(SaveKeyDefine.KEY_REVIEW_REWARD_DISPLAY_DATETIME);

            // No saved display time means the offer has never been postponed, so it may show at
            // once.
            if (display_time == string.Empty)
            {
                return true;
            }

            var displayDate = time_manager.ToDateTime(display_time);
            Debug.Log("レビューリワード取得可能日時:" + displayDate);

            // The check is strictly later: if the current time equals the saved time exactly, the
            // offer still waits.
            if (time_manager.Now() > displayDate)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 次にレビューリワードを表示する日時を保存する
        /// </summary>
        /// <param name="addDay">今から何日後か</param>
        public void SaveReviewRewardDisplayDate(int addDay)
        {
            var time_manager = TimeManager.Instance;
            // 今の時間
            var now = time_manager.Now();
            // Example: addDay 3 at 10:00 on the 5th stores 10:00 on the 8th, and the offer becomes
            // showable only after that moment.
            var displayDate = now.AddDays(addDay);
            string date_str = time_manager.ToStringForSave(displayDate);

            SaveManager.Instance.SaveString(SaveKeyDefine.KEY_REVIEW_REWARD_DISPLAY_DATETIME, date_str);
        }
    }
}

/*
 * Saves three pieces of login history through SaveManager: the last login time, the last
 * login-bonus time and a login count. Times are stored as strings made by
 * TimeManager.ToStringForSave and read back with TimeManager.ToDateTime, so the two formats must
 * stay matched. When the saved string is empty, the readers use a default instead: the current
 * time for the last login, and one day ago for the bonus time. MinsFromLastLogin is built on
 * LastLoginDateTime, so it has to be read before SaveLoginTime overwrites the stored value.
 */
using System;
using UnityEngine;
using CommonBratalia;

namespace Common
{
    /// <summary>
    /// プレイヤーのログイン日時の管理データ
    /// </summary>
    public class PlayerLoginDateTimeManager
    {
        // シングルトン
        private static PlayerLoginDateTimeManager instance = null;

        public PlayerLoginDateTimeManager()
        {
        }

        public static PlayerLoginDateTimeManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayerLoginDateTimeManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// プレイヤーが最後にログインした日時
        /// </summary>
        /// <returns>ログインが初めてだと現在が返ってくる</returns>
        public System.DateTime LastLoginDateTime()
        {
            // stringで保存している
            var last_time = SaveManager.Instance.LoadString(SaveKeyDefine.KEY_PLAYER_LAST_LOGIN_DATETIME);
            var time_manager = TimeManager.Instance;
            DateTime last_loginDateTime;

            // String.Emptyだったら今
            if (last_time == string.Empty)
            {
                // With no saved login yet, the current time is used, so a first launch is treated
                // as if the last login were just now.
                last_loginDateTime = time_manager.Now();
            }
            else
            {
                // TimerManager でパース
                last_loginDateTime = time_manager.ToDateTime(last_time);
            }

            return last_loginDateTime;
        }

        /// <summary>
        /// プレイヤーの最後にログインした時間との差分(分)
        /// </summary>
        /// <returns>最後にログインした時間との差分</returns>
        public int MinsFromLastLogin()
        {
            DateTime lastDate = LastLoginDateTime();

            // 今の時間との差を取る
            var time_manager = TimeManager.Instance;
            // Passes the loaded time to TimeManager.DiffMinutes. If this is called after
            // SaveLoginTime in the same session, it compares against the time just saved instead
            // of the previous login.
            return time_manager.DiffMinutes(lastDate);
        }

        /// <summary>
        /// ログイン時間を保存する処理
        /// </summary>
        public void SaveLoginTime()
        {
            var time_manager = TimeManager.Instance;
            // 今の時間
            var now = time_manager.Now();
            // tostring
            string now_str = time_manager.ToStringForSave(now);

            // 保存
            // stringに変換して保存
            SaveManager.Instance.SaveString(SaveKeyDefine.KEY_PLAYER_LAST_LOGIN_DATETIME, now_str);
        }

        /// <summary>
        /// プレイヤーが最後にログインボーナスをもらった時間を取得
        /// </summary>
        /// <returns>最後にログインボーナスをもらった時間</returns>
        public System.DateTime LoginBonusGetDateTime()
        {
            var last_time = SaveManager.Instance.LoadString(SaveKeyDefine.KEY_PLAYER_LOGIN_BONUS_GET_DATETIME);
            var time_manager = TimeManager.Instance;
            DateTime last_bonusDateTime;

            // String.Emptyだったらログインボーナスの履歴がないので、一日前の時間とする
            if (last_time == string.Empty)
            {
                // Defaulting to one day ago makes a player with no bonus history look as if the
                // last bonus came yesterday, so a day-based check can grant one on the first
                // login.
                last_bonusDateTime = time_manager.Now().AddDays(-1);
            }
            else
            {
                // TimerManager でパース
                last_bonusDateTime = time_manager.ToDateTime(last_time);
            }

            return last_bonusDateTime;
        }

        /// <summary>
        /// ログインボーナスをもらった時間を保存する処理
        /// </summary>
        public void SaveLoginBonusGetTime()
        {
            var time_manager = TimeManager.Instance;
            // 今の時間
            var now = time_manager.Now();
            // tostring
            string now_str = time_manager.ToStringForSave(now);

            // 保存
            // stringに変換して保存
            SaveManager.Instance.SaveString(SaveKeyDefine.KEY_PLAYER_LOGIN_BONUS_GET_DATETIME, now_str);
        }

        /// <summary>
        /// ログインした回数
        /// </summary>
        /// <returns>ログインした回数</returns>
        public int LoadLoginCount()
        {
            // Defaults to 1 when no count is saved, so the first AddLoginCountAndSave stores 2,
            // not 1.
            return SaveManager.Instance.LoadInt(SaveKeyDefine.KEY_PLAYER_LOGIN_COUNT, 1);
        }

        public void AddLoginCountAndSave()
        {
            // Read, increment, then write: an unsaved player goes from 1 to 2, and the next call
            // goes from 2 to 3. Each call raises the stored count by exactly one.
            int count = LoadLoginCount();
            count++;
            Debug.Log("ログイン合計回数:" + count);
            SaveManager.Instance.SaveInt(SaveKeyDefine.KEY_PLAYER_LOGIN_COUNT, count);
        }
    }
}

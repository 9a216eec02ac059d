/*
 * Keeps one saved flag that records whether the player has looked at the shop, read and written
 * through SaveManager under a single save key. A lazily created shared instance gives callers one
 * access point, and the class holds no state of its own, so every read goes straight to saved
 * data.
 */
using UnityEngine;
using CommonBratalia;

namespace Common
{
    /// <summary>
    /// プレイヤーがショップを確認したかの管理データ
    /// </summary>
    public class PlayerCheckShopManager
    {
        // シングルトン
        private static PlayerCheckShopManager instance = null;

        public PlayerCheckShopManager()
        {
        }

        public static PlayerCheckShopManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayerCheckShopManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// プレイヤーがショップを確認したか
        /// </summary>
        /// <returns>true:したよ</returns>
        public bool IsPlayerChecked()
        {
            // Returns false when nothing has been saved under the key yet, so a new player counts
            // as not having checked the shop.
            return SaveManager.Instance.LoadBool(SaveKeyDefine.KEY_PLAYER_CHECKED_SHOP, false);
        }

        /// <summary>
        /// プレイヤーがショップを確認した状態を保存する
        /// </summary>
        /// <param name="isChecked">If set to <c>true</c> is checked.</param>
        public void SavePlayerChecked(bool isChecked)
        {
            SaveManager.Instance.SaveBool(SaveKeyDefine.KEY_PLAYER_CHECKED_SHOP, isChecked);
        }
    }
}

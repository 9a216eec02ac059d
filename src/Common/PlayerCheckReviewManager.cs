/*
 * Lazily created singleton that reads and writes a single saved flag under the review-dialog key
 * through SaveManager.
 */
using UnityEngine;
using CommonBratalia;

namespace Common
{
	/// <summary>
	/// レビューをしてもらなかったとき、もう一度要請するか
	/// </summary>
    public class PlayerCheckReviewManager {
        private static PlayerCheckReviewManager instance;

        public static PlayerCheckReviewManager Instance {
            get {
                if (instance == null) {
                    instance = new PlayerCheckReviewManager();
                }
                return instance;
            }
        }

        

        public bool IsPlayerChecked() {
            // Returns false until SavePlayerChecked stores a value, so a new player counts as not
            // yet checked.
            return SaveManager.Instance.LoadBool(SaveKeyDefine.KEY_PLAYER_WATCH_REVIEW_DIALOG, false);
        }


        public void SavePlayerChecked(bool isChecked) {
            SaveManager.Instance.SaveBool(SaveKeyDefine.KEY_PLAYER_WATCH_REVIEW_DIALOG, isChecked);
        }
    }
}

/*
 * Shows a review-reward button and runs what follows a tap. CheckReviewReward decides whether the
 * button stays: it needs the reward untaken, a login count of at least 10 and the display time
 * reached; otherwise it destroys the whole GameObject. Init wires the button to a confirm dialog
 * showing item 8's sprite. OK plays a sound, calls the caller's receive callback, waits 0.06 s,
 * opens the store review page and hides the dialog canvas. Closing postpones the offer by three
 * days.
 */
using System.Collections;
using CommonBratalia;
using UnityEngine;
using UnityEngine.UI;


namespace Common
{
    /// <summary>
    /// リワード(UI)クラス
    /// </summary>
    public class ReviewRewardUI : MonoBehaviour
    {
        [SerializeField] private Button button;
        [SerializeField] private GameObject panel;
        [SerializeField] private ReviewRewardManager reviewRewardManager;
        [Header("各OSのID")]
        [SerializeField] private int iosID;
        [SerializeField] private string androidID;


        /// <summary>
        /// One WaitForSeconds is cached and reused by every corGetReward run instead of a new one
        /// being created each time.
        /// </summary>
        private WaitForSeconds wait = new WaitForSeconds(0.06f);
        private const int ItemNo = 8;

        public ReviewRewardManager ReviewRewardManager
        {
            get { return reviewRewardManager; }
        }

        public void Init(System.Action cbReceive)
        {
            // アイテム取得(パーツをそのままアイテム画像として使う)
            var itemParam = ItemDataBase.Instance.GetItemParam(ItemNo);
            Sprite itemSprite = itemParam.sprite;

            // OK押したら飛ぶやつ
            System.Action cbOK = () =>
            {
                // 報酬獲得(報酬つける処理色々)
                StartCoroutine(corGetReward(cbReceive));
            };
            // マルバツ押したら飛ぶやつ
            System.Action cbClose = () =>
            {
                // 効果音
                    SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonCancel);
                    // Closing without accepting saves a display time three days ahead, so
                    // IsReviewRewardDisplayDate returns false until then.
                    reviewRewardManager.SaveReviewRewardDisplayDate(3);
            };

            // ボタン(ポップが出てくる系)
            button.onClick.AddListener(() =>
            {
                // 効果音
                SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);
                    // The button and panel are hidden before the dialog opens, so the offer cannot
                    // be tapped a second time; this class never shows them again.
                    button.gameObject.SetActive(false);
                    panel.SetActive(false);
                    // ポップアップ出す
                    GlobalDialog.Instance.DisplayConfirmDialog(
                            itemSprite,
                            IngameTextManager.Instance.Dialog.ReviewReward.Main,
                            IngameTextManager.Instance.Dialog.ReviewReward.OKBtn,
                            cbOK,
                            cbClose
                    );
            });
        }

        /// <summary>
        /// リワード回収
        /// </summary>
        private IEnumerator corGetReward(System.Action cbReceive)
        {
            // SE
            SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);
            //リワードを受け取った！
            cbReceive();
            yield return wait;
            openReviewPage();
            GlobalDialog.Instance.SetActiveCanvas(false);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void CheckReviewReward()
        {
            /////リワードを受け取ったか
            var isGet = reviewRewardManager.IsPlayerGetReward();
            /////ログイン回数
            var loginCount = PlayerLoginDateTimeManager.Instance.LoadLoginCount();
            //////ログインの回数が10回以上か
            var loginFlag = loginCount > 9;
            /////現在の日付がレビューボタンを表示する日付か
            var dateTimeFlag = reviewRewardManager.IsReviewRewardDisplayDate();

            //条件を全て満たしたらレビューリワードを表示
            if (!isGet && loginFlag && dateTimeFlag)
            {
                SetActive(true);
            }
            else
            {
                Debug.Log("レビューリワード: リワード取得済:"+isGet+ "  ログイン回数を満たした:" + loginFlag + "  日時許可:" + dateTimeFlag);
                Debug.Log("条件を満たしていないので、レビューリワード削除");
                // Destroy removes the whole GameObject rather than hiding it, so this UI cannot be
                // shown again later in the scene.
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// レビューページに飛ばす
        /// </summary>
        private void openReviewPage()
        {
            Application.OpenURL("market://details?id=" + androidID);
        }
    }
}

/*
 * Shows the normal and rare coin counts on one TextMeshPro label and widens the frame to fit the
 * text. Init subscribes to both money streams until this object is destroyed. Each emission stores
 * its value and then rebuilds the whole label from both stored fields, so a change to either coin
 * refreshes the full line.
 */
using UnityEngine;
using TMPro;
using UniRx;

namespace HomeScene
{
    /// <summary>
    /// お金スコア
    /// </summary>
    public class MoneyScore : MonoBehaviour
    {
        /// <summary>
        /// スコアラベル
        /// </summary>
        [SerializeField] TextMeshProUGUI moneyScoreLabel;
        /// <summary>
        /// 枠
        /// </summary>
        [SerializeField] RectTransform frameTran;

        /// <summary>
        /// These hold the last value received from each stream. Both stay 0 until their stream
        /// first emits.
        /// </summary>
        private int currNormalMoney;
        private int currRareMoney;

        public void Init()
        {
            var mm = Common.MoneyManager.Instance;

            // ノーマルのお金
            mm.CurrNormalMoney.
                TakeUntilDestroy(this).
                Subscribe(val =>
                {
                    currNormalMoney = val;
                    updateScore();
                });

            // レアのお金
            mm.CurrRareMoney.
                TakeUntilDestroy(this).
                Subscribe(val =>
                {
                    currRareMoney = val;
                    updateScore();
                });
        }

        public void SetActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// スコア更新
        /// </summary>
        private void updateScore()
        {
            moneyScoreLabel.SetText(
                "<sprite=\"coin01ui\" index=0>:" + currNormalMoney + "  <sprite=\"coin02ui\" index=0>:" + currRareMoney
            );

            // 枠のサイズ調整
            var width = moneyScoreLabel.GetPreferredValues().x;
            // This adds 10 units of padding to the text's preferred width, so text 120 wide gives
            // a frame 130 wide.
            frameTran.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,width + 10.0f);
        }
    }
}

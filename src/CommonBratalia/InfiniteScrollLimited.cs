/*
 * Limits an InfiniteScroll to a fixed item count. During setup it clamps the ScrollRect's
 * movement, sets the content height to NodeLength times the count, and subscribes to node updates.
 * Nodes whose index falls outside 0 to count-1 are hidden, and the other nodes get UpdateNode with
 * their index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CommonBratalia
{
    [RequireComponent(typeof(InfiniteScroll))]
    public class InfiniteScrollLimited : UIBehaviour, IInfiniteScrollSetup
    {
        int itemTotalCount;

        #region インターフェース
        /// <summary>
        /// Nodeの生成などが終わったあとに呼ばれる
        /// </summary>
        public void OnPostSetupNodes()
        {
            var scroll = GetComponent<InfiniteScroll>();

            scroll.onUpdateNode.AddListener(OnUpdateNode);

            // スクロールの動きを範囲内に制限する
            var scrollRect = GetComponentInParent<ScrollRect>();
            scrollRect.movementType = ScrollRect.MovementType.Clamped;

            // 全体サイズを算出
            itemTotalCount = scroll.ItemTotalCount;

            var rectTran = GetComponent<RectTransform>();
            var size = rectTran.sizeDelta;
            // With a node length of 100 and 25 items, the height becomes 2500.
            size.y = scroll.NodeLength * itemTotalCount;
            rectTran.sizeDelta = size;
        }

        /// <summary>
        /// 対象Nodeの更新
        /// </summary>
        /// <param name="itemIndex"></param>
        /// <param name="obj"></param>
        public void OnUpdateNode(int itemIndex, GameObject obj)
        {
            // 範囲外のIndexには非表示状態にして終了
            if (itemIndex < 0 || itemIndex >= itemTotalCount)
            {
                obj.SetActive(false);
            }
            else
            {
                // 中身を表示する
                obj.SetActive(true);

                // 指定された番号でNodeの描画内容を更新する
                var item = obj.GetComponentInChildren<InfiniteScrollNode>();
                item.UpdateNode(itemIndex);
            }
        }
        #endregion
    }
}

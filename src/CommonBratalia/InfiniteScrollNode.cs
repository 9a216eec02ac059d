/*
 * Base class for recycled list entries. It caches its RectTransform and offers two empty virtual
 * hooks. InfiniteScroll.Init calls InitNode once for each clone after activating it. UpdateNode
 * receives the item index whenever InfiniteScrollLimited reuses the node, and subclasses override
 * it to draw content.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CommonBratalia
{
    public class InfiniteScrollNode : UIBehaviour
    {
        int nodeIndex;

        private RectTransform mRectTran;

        public RectTransform RectTran
        {
            get
            {
                if(mRectTran == null)
                {
                    mRectTran = GetComponent<RectTransform>();
                }

                return mRectTran;
            }
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public virtual void InitNode()
        {
        }

        /// <summary>
        /// ノードにIndex情報を渡し、描画内容の更新を行う
        /// </summary>
        /// <param name="itemIndex"></param>
        public virtual void UpdateNode(int itemIndex)
        {

        }
    }
}

/*
 * Sizes the infinite scroll to the number of items on sale, routes every node's purchase callback
 * to its own cbBuy, and asks all nodes to recheck affordability on request.
 */
using System;
using System.Linq;
using UnityEngine;
using Common;
using CommonBratalia;


namespace ItemShopScene
{
    public class ShopScrollView : MonoBehaviour
    {

        [SerializeField]
        private InfiniteScroll infiniteScroll;

        public System.Action<int> cbBuy;


        public void Init()
        {
            Debug.Log("ショップスクロールビュー初期化");

            var list = ItemDataBase.Instance.GetItemList();
            infiniteScroll.Init(list.Count);

            // Only nodes present in nodeLinkedList at Init get the callback.
            foreach(ShopScrollNode n in infiniteScroll.nodeLinkedList)
            {
                n.cbBuy = onBuy;
            }
        }


        private void onBuy(int itemNo)
        {
            cbBuy(itemNo);
        }


        public void CheckMoney()
        {
            foreach(ShopScrollNode n in infiniteScroll.nodeLinkedList)
            {
                n.CheckMoney();
            }
        }


    }
}

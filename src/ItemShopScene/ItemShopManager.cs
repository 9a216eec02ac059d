/*
 * Connects the shop scene's buttons and its scroll view to outside handlers: back and tutorial
 * clicks play a sound and raise events, and a purchase from any node is forwarded through cbBuy as
 * the item number.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CommonBratalia;


namespace ItemShopScene
{
    public class ItemShopManager : SceneBase
    {


        [SerializeField]
        private ShopScrollView scrollView;
        [SerializeField]
        private Button backButton;
        [SerializeField]
        private Button tutoButton;


        private event System.Action backBtnAction;
        public event System.Action cbBackBtn
        {
            add { backBtnAction += value; }
            remove { backBtnAction -= value; }
        }
        public System.Action<int> cbBuy;


        private event System.Action tutoBtnAction;
        public event System.Action cbTutoBtn
        {
            add { tutoBtnAction += value; }
            remove { tutoBtnAction -= value; }
        }


        public void Init()
        {
            scrollView.cbBuy = onBuy;
            scrollView.Init();
            
            backButton.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonCancel);
                // A handler must be subscribed to cbBackBtn before the first press, and to
                // cbTutoBtn for the tutorial button below.
                backBtnAction();
            });
            tutoButton.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);
                tutoBtnAction();
            });
        }


        /// <summary>
        /// Hides or shows only the scroll view; the back and tutorial buttons stay as they are.
        /// </summary>
        public void SetActiveUI(bool isActive)
        {
            scrollView.gameObject.SetActive(isActive);
        }
        

        private void onBuy(int no)
        {
            SetActive(false);
            // cbBuy must be assigned before the first purchase.
            cbBuy(no);
        }


        public void CheckMoney()
        {
            // Call after the balance changes so every node re-evaluates whether its buy button is
            // enabled.
            scrollView.CheckMoney();
        }


    }

}

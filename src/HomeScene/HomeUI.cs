/*
 * Drives the home screen's footer buttons and penguin-operation buttons. Start gives every button
 * a sound effect plus one of the public events declared at the bottom, then sets the initial
 * interactable and visibility state and hides the whole UI. Other code subscribes to those events
 * and toggles buttons through the public methods. Box and Wash pass through gate methods: Box is
 * forced off while the item list is empty, and Wash requests are ignored while
 * PermitWashBtn(false) is in effect. The saved name-display type decides whether the name-edit
 * button may be enabled. A subscription to normal money shows the meal cost label.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using System;
using UniRx;
using CommonBratalia;

namespace HomeScene
{
    public class HomeUI : MonoBehaviour 
    {
        /// <summary>
        /// Indexed by (int)FooterBtnType, so the inspector order must be Meal, Wash, Shop, Box. Num
        /// (4) is the count.
        /// </summary>
        [SerializeField] Button[] footerButtons;

        [SerializeField] GameObject mealUseCoinLabel;   // エサ消費通貨ラベル

        [SerializeField] GameObject shopAttentionMark;  // ショップの通知マーク
        [SerializeField] GameObject boxAttentionMark;   // ボックスの通知マーク

        [SerializeField] GameObject cameraAttentionMark;   // カメラの未撮影時の通知マーク

        [SerializeField] Button infoButton;
        [SerializeField] Button cameraButton;
        [SerializeField] Button penNameEditButton;

        [SerializeField] Button zoomOutButton;
        [SerializeField] Button nameDispTypeChangeButton;

        /// <summary>
        /// Indexed directly by the integer display type loaded from PenNameLabelSettingManager.
        /// </summary>
        [Header("NameDispTypeSprite")]
        [SerializeField] Sprite[] nameDispSprites;


        [SerializeField] Button postEffectButton;
        /// <summary>
        /// Index 0 is the ON sprite and index 1 is OFF, matching PostEffectToggleType.
        /// </summary>
        [Header("PostEffectToggleType")]
        [SerializeField] Sprite[] postEffectBtnSprites;

        public enum FooterBtnType
        {
            Meal,
            Wash,
            Shop,
            Box,

            Num
        }

        public enum PostEffectToggleType
        {
            ON,
            OFF,
        }

        void Start ()
        {
            // isPermitWashBtn is still true here, so the gate lets this disable the Wash button.
            InteractableBtn (FooterBtnType.Wash, false);
            InteractableUsualBtns (false);

            // The post-effect toggle is shown only when OneDayTimeManager reports it is not day.
            // Visibility is decided once, here.
            this.postEffectButton.gameObject.SetActive (!OneDayTimeManager.Instance.IsDay ());
            this.checkPostEffectBtnImage ();


            this.footerButtons [(int)FooterBtnType.Meal].onClick.AddListener (() => {
                SoundManager.Instance.PlaySe( SoundSeDefine.SE.PonConfirm);
                this.cbMealBtn.Invoke();
            });
            this.footerButtons [(int)FooterBtnType.Wash].onClick.AddListener (() => {
                SoundManager.Instance.PlaySe( SoundSeDefine.SE.Kin);
                this.onButtonWash();
            });
            this.footerButtons [(int)FooterBtnType.Shop].onClick.AddListener (() => {
                SoundManager.Instance.PlaySe( SoundSeDefine.SE.PonConfirm);
                // The attention mark is cleared and the checked state saved only on a press while
                // the mark is showing. Later presses just invoke the callback.
                if(this.shopAttentionMark.activeSelf) {
                    this.setActiveAttentionShop(false);
                    PlayerCheckShopManager.Instance.SavePlayerChecked(true);
                }
                this.cbShopBtn.Invoke();
            });
            this.footerButtons [(int)FooterBtnType.Box].onClick.AddListener (() => {
                SoundManager.Instance.PlaySe( SoundSeDefine.SE.PonConfirm);
                this.SetActiveAttentionBox(false);
                this.cbBoxBtn.Invoke();
            });

            this.infoButton.onClick.AddListener(()=>{
                SoundManager.Instance.PlaySe( SoundSeDefine.SE.PonConfirm);
                this.cbCreditBtn.Invoke();
            });



            this.cameraButton.onClick.AddListener(()=>{
                SoundManager.Instance.PlaySe( SoundSeDefine.SE.PonConfirm);
                // The camera button disables itself on press, so repeated taps are ignored until
                // InteractableCameraBtn(true) is called.
                this.cameraButton.interactable = false;

                this.cbCameraBtn.Invoke();
            });
            this.penNameEditButton.onClick.AddListener(()=>{
                SoundManager.Instance.PlaySe( SoundSeDefine.SE.PonConfirm);
                this.cbPenNameEditBtn.Invoke();
            });

            this.nameDispTypeChangeButton.onClick.AddListener(()=>{

                SoundManager.Instance.PlaySe( SoundSeDefine.SE.PonConfirm);
                this.cbPenNameChangeDispType.Invoke();
                // The sprite is refreshed after the callback, so it reflects any setting the
                // callback saved.
                this.checkShowHideBtnImage();
            }
            );

            this.zoomOutButton.onClick.AddListener(()=>{
                SoundManager.Instance.PlaySe( SoundSeDefine.SE.PonCancel);
                this.cbZoomOutBtn.Invoke();
            }
            );

            this.postEffectButton.onClick.AddListener (() => {
                SoundManager.Instance.PlaySe (SoundSeDefine.SE.PonConfirm);

                this.cbPostEffectButton.Invoke ();
                this.checkPostEffectBtnImage ();
            });





            var money = MoneyManager.Instance;

            // TakeUntilDestroy ends the subscription when this component is destroyed, so the
            // callback never touches a destroyed label.
            money.CurrNormalMoney
                .TakeUntilDestroy (this)
                .Subscribe (val => {
                    // The label shows only when money is strictly above the meal cost of 50: 50
                    // hides it, 51 shows it.
                    this.mealUseCoinLabel.SetActive(val > HomeSetting.FixNormalCoinMealCost);
                });

            this.SetActiveAttentionBox (false);

            var plChecked = PlayerCheckShopManager.Instance.IsPlayerChecked ();
            this.setActiveAttentionShop (!plChecked);
            this.checkShowHideBtnImage ();

            // The UI is hidden at the end of Start. The listeners and subscription added above
            // stay registered while it is inactive.
            this.SetActive (false);
            this.SetActiveCameraBtn (false);
            this.SetActivePenguinNameEditBtn (false);
            this.SetActiveZoomOutBtn (false);
            this.SetActiveNameShowHideBtn (false);
        }

        /// <summary>
        /// 通常フッターボタンの状態を変更
        /// </summary>
        public void InteractableUsualBtns(bool isInteractable)
        {
            this.InteractableBtn (FooterBtnType.Box, isInteractable);
            this.InteractableBtn (FooterBtnType.Shop, isInteractable);
            this.InteractableBtn (FooterBtnType.Meal, isInteractable);
        }


        /// <summary>
        /// タップ可能ボタンを制限
        /// </summary>
        private bool isPermitWashBtn = true;
        /// <summary>
        /// Updated from the saved display type by checkShowHideBtnImage.
        /// </summary>
        private bool isPermitPenNameEditBtn = true;


        ///  以下ペンギン操作UIの表示・挙動

        public void InteractableCameraBtn( bool isInteractable )
        {
            this.cameraButton.interactable = isInteractable;
        }

        public void InteractablePenNameEditBtn( bool isInteractable )
        {
            // While the display type is Hide, requests to enable or disable the button are ignored
            // and it keeps the state checkShowHideBtnImage gave it.
            if( !this.isPermitPenNameEditBtn ) { return;  }
            this.penNameEditButton.interactable = isInteractable;
        }

        private void checkPostEffectBtnImage()
        {
            var isOn = PostEffectManager.Instance.IsPostEffectEnable ();
            this.postEffectButton.image.sprite = isOn ? postEffectBtnSprites [(int)PostEffectToggleType.ON] : postEffectBtnSprites [(int)PostEffectToggleType.OFF];
        }

        public void SetActiveCameraBtn( bool isActive )
        {
            // Toggles the button's parent object, so anything sharing that parent is shown or
            // hidden with it.
            this.cameraButton.transform.parent.gameObject.SetActive( isActive );
        }
        public void SetActivePenguinNameEditBtn( bool isActive )
        {
            this.penNameEditButton.transform.parent.gameObject.SetActive( isActive );
        }

        public void SetActiveZoomOutBtn( bool isActive )
        {
            this.zoomOutButton.transform.parent.gameObject.SetActive( isActive );
        }

        public void SetActiveNameShowHideBtn( bool isActive )
        {
            this.nameDispTypeChangeButton.transform.parent.gameObject.SetActive( isActive );
        }


        private void checkShowHideBtnImage()
        {
            var penNameLabelCon = PenNameLabelSettingManager.Instance;
            var currTyp = penNameLabelCon.LoadSetting();
            // The saved type is used directly as the sprite index, so nameDispSprites needs one
            // entry per display type.
            var nowSprite = nameDispSprites[currTyp];
            this.nameDispTypeChangeButton.image.sprite = nowSprite;

            // Hide shows no per-pet labels, so name editing is allowed only for the other types.
            var isTypEachLabel = currTyp != (int)PenNameLabelManager.DispType.Hide;
            // Set directly rather than through InteractablePenNameEditBtn, so this also applies
            // when permission was previously false.
            this.penNameEditButton.interactable = isTypEachLabel;

            this.isPermitPenNameEditBtn = isTypEachLabel;

        }

        /// <summary>
        /// WashBtnのアクティブ状態許可
        /// </summary>
        public void PermitWashBtn( bool isPermit )
        {
            // The button is set directly, so an earlier false flag cannot block re-permitting.
            this.footerButtons [(int)FooterBtnType.Wash].interactable = isPermit;
            // While this is false, later InteractableBtn(Wash, ...) calls have no effect until
            // PermitWashBtn(true).
            this.isPermitWashBtn = isPermit;
        }
        /// <summary>
        /// WashBtnが押されたときの処理
        /// </summary>
        private void onButtonWash( )
        {
            // Pressing Wash disables it until InteractableBtn or PermitWashBtn turns it back on.
            this.InteractableBtn (FooterBtnType.Wash, false );
            this.cbCleanBtn.Invoke ();
        }

        /// <summary>
        /// アクティブ状態を制限
        /// </summary>
        public void SetActive( bool isActive )
        {
            this.gameObject.SetActive (isActive);
        }

        /// <summary>
        /// 店のアテンションマーク
        /// </summary>
        private void setActiveAttentionShop( bool isActive )
        {
            this.shopAttentionMark.SetActive (isActive);
        }

        /// <summary>
        /// 箱のアテンションマーク
        /// </summary>
        public void SetActiveAttentionBox( bool isActive )
        {
            this.boxAttentionMark.SetActive (isActive);
        }


        /// <summary>
        /// ボタンのタップ可能状態
        /// </summary>
        public void InteractableBtn( FooterBtnType type, bool isInteractable )
        {
            // Box and Wash go through their gates. Meal and Shop are set directly by array index.
            if (type == FooterBtnType.Box) {
                this.interactableBoxBtn( isInteractable );
            }
            else if (type == FooterBtnType.Wash) {
                this.interactableWashBtn( isInteractable );
            }
            else {
                this.footerButtons [(int)type].interactable = isInteractable;
            }
        }

        public void SetActiveAttentionCam( bool isActive )
        {
            this.cameraAttentionMark.SetActive (isActive);
        }


        private void interactableBoxBtn( bool isInteractable )
        {
            // 持ち物がない場合の条件
            var itemListManager = ItemSlotScene.ItemDataListManager.Instance;
            // An empty item list overrides the request, so InteractableBtn(Box, true) with 0 items
            // still leaves the button disabled.
            if (itemListManager.GetItemCount () == 0) {
                isInteractable = false;
            }
            this.footerButtons [(int)FooterBtnType.Box].interactable = isInteractable;
        }

        private void interactableWashBtn( bool isInteractable )
        {
            // タップ不可の設定があれば
            if (!this.isPermitWashBtn) {
                return;
            }

            this.footerButtons [(int)FooterBtnType.Wash].interactable = isInteractable;
        }

        /// <summary>
        /// Raised by the button listeners registered in Start, except cbCleanBtn, which is raised
        /// through onButtonWash.
        /// </summary>
        public event System.Action cbCleanBtn;
        public event System.Action cbMealBtn;
        public event System.Action cbShopBtn;
        public event System.Action cbBoxBtn;
        public event System.Action cbCreditBtn;
        public event System.Action cbCameraBtn;
        public event System.Action cbPenNameEditBtn;
        public event System.Action cbPenNameChangeDispType;
        public event System.Action cbZoomOutBtn;
        public event System.Action cbPostEffectButton;
    }
}

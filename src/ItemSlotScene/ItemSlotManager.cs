/*
 * Builds a fixed 4×4 grid of item slots on the canvas and pages through the shared item list 16
 * entries at a time. Init lays out the background rectangles, places one SlotButton over each,
 * wires the back, page and egg buttons, and then draws the first page. UpdateBtns fills the slots
 * from ItemDataListManager and recomputes the page count, which pageControl relies on when it
 * clamps page moves. Slot clicks and button presses are passed on through cbPut, cbRemove,
 * cbBackBtn and cbEggTransfer, which the owning scene must assign before the user can press
 * anything.
 */
using System.Collections.Generic;
using TMPro;
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace ItemSlotScene
{
    /// <summary>
    /// アイテムスロットシーンのマネージャー
    /// </summary>
    public class ItemSlotManager : CommonBratalia.SceneBase
    {
        /// <summary>
        /// 一枚のシーンで使うスロットの数（X）
        /// </summary>
        private const int SlotCountWidth = 4;

        /// <summary>
        /// 一枚のシーンで使うスロットの数（Y）
        /// </summary>
        private const int SlotCountHeight = 4;

        /// <summary>
        /// スロットの間のスペース（X）
        /// </summary>
        private const float MarginSlotWidth = 20f;
        /// <summary>
        /// スロットの間のスペース（Y）
        /// </summary>
        private const float MarginSlotHeight = 20f;

        /// <summary>
        /// スロットのサイズ（X）
        /// </summary>
        private const float SlotSizeWidth = 118f;
        /// <summary>
        /// スロットのサイズ（Y）
        /// </summary>
        private const float SlotSizeHeight = 118f;

#pragma warning disable CS0649
        [SerializeField]
        private Canvas canvas;

        [SerializeField]
        private RectTransform centerPosTran;
        [SerializeField]
        private GameObject backRect;
        [SerializeField]
        private SlotButton slotButton;

        [SerializeField]
        private Button[] pageCtrButtons;
        [SerializeField]
        private Button backButton;
        [SerializeField]
        private TextMeshProUGUI tmPage;
        [SerializeField]
        private Button eggTransferButton;

#pragma warning restore CS0649
        /// <summary>
        /// Background rectangles in row-major order (index = y * SlotCountWidth + x); their length
        /// also sets how many items one page shows.
        /// </summary>
        private GameObject[] backRects;

        /// <summary>
        /// Holds one slot per background rectangle, in the same order, so slot k always sits on
        /// backRects[k].
        /// </summary>
        private List<SlotButton> slotButtonList = new List<SlotButton>();

        /// <summary>
        /// 戻るボタンが押された時のコールバック
        /// </summary>
        public event System.Action cbBackBtn;

        /// <summary>
        /// Slot clicks are passed through here with the item's no and id; this and cbRemove must be
        /// assigned before any slot is clicked.
        /// </summary>
        public System.Action<int, int> cbPut;
        public System.Action<int, int> cbRemove;
        public System.Action cbEggTransfer;

        private int currPage;
        /// <summary>
        /// Last page index, only recomputed in UpdateBtns; pageControl clamps against whatever
        /// value the last UpdateBtns call left.
        /// </summary>
        private int maxPage;

        /// <summary>
        /// 現在のページ
        /// </summary>
        public int CurrPage
        {
            get { return currPage; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            currPage = 0;

            // The event is invoked without a subscriber check, so something must subscribe to
            // cbBackBtn before the back button is pressed.
            backButton.onClick.AddListener(() =>
            {
                CommonBratalia.SoundManager.Instance.PlaySe(CommonBratalia.SoundSeDefine.SE.PonCancel);
                cbBackBtn();
            });

            pageCtrButtons[(int)PageCtrl.Prev].onClick.AddListener(() =>
            {
                CommonBratalia.SoundManager.Instance.PlaySe(CommonBratalia.SoundSeDefine.SE.PonConfirm);
                pageControl(PageCtrl.Prev);
            });
            pageCtrButtons[(int)PageCtrl.Next].onClick.AddListener(() =>
            {
                CommonBratalia.SoundManager.Instance.PlaySe(CommonBratalia.SoundSeDefine.SE.PonConfirm);
                pageControl(PageCtrl.Next);
            });

            eggTransferButton.onClick.AddListener(onTransferButton);

            var localizer = CommonBratalia.IngameTextManager.Instance;
            eggTransferButton.GetComponentInChildren<TextMeshProUGUI>().SetText(localizer.EggTransfer.OpenBtn);

            // With 4×4 this is 16 slots per page.
            int slotMax = SlotCountWidth * SlotCountHeight;
            backRects = new GameObject[slotMax];

            //スロットのエリアを計算
            float areaWidth = MarginSlotWidth * (SlotCountWidth - 1) + SlotSizeWidth * SlotCountWidth;
            // With these constants each side is 20*3 + 118*4 = 532 units.
            float areaHeight = MarginSlotHeight * (SlotCountHeight - 1) + SlotSizeHeight * SlotCountHeight;

            //左上の座標を計算
            var leftUpPos = new Vector2(
                centerPosTran.anchoredPosition.x - (areaWidth / 2) + (SlotSizeWidth / 2),
                centerPosTran.anchoredPosition.y + (areaHeight / 2) - (SlotSizeHeight / 2)
                );

            // Each cell is offset by size + margin (138) from the top-left centre, so x = 0..3
            // lands at centre.x - 207, -69, +69, +207, which is symmetric about centerPosTran; y
            // grows downward because the offset is subtracted.
            for (int y = 0; y < SlotCountHeight; y++)
            {
                for (int x = 0; x < SlotCountWidth; x++)
                {
                    var rect = Instantiate(backRect, canvas.transform);
                    var tran = rect.GetComponent<RectTransform>();

                    tran.sizeDelta = new Vector2(SlotSizeWidth, SlotSizeHeight);

                    //int->float
                    float floatX = (float)x;
                    float floatY = (float)y;
                    var offsetX = (SlotSizeWidth + MarginSlotWidth) * floatX;
                    var offsetY = (SlotSizeHeight + MarginSlotHeight) * floatY;
                    tran.anchoredPosition = new Vector2(leftUpPos.x + offsetX, leftUpPos.y - offsetY);

                    backRects[y * SlotCountWidth + x] = rect;
                }
            }

            for (int i = 0; i < backRects.Length; i++)
            {
                // The slot takes the world position of its background rectangle rather than a
                // computed anchor, so it lands on the rectangle whatever its own anchors are.
                var slot = Instantiate(slotButton, canvas.transform);
                
                slot.cbPut = onPut;
                slot.cbRemove = onRemove;

                slot.transform.position = backRects[i].transform.position;

                // Init must run before UpdateBtns, because SlotButton.Init caches the GameObject
                // and Image that UpdateBtn and SetActive use.
                slot.Init();
                slotButtonList.Add(slot);
            }

            //ページのセットアップ
            UpdateBtns(currPage);
        }

        public void SetInteractableSlotBtns(bool isInteractable)
        {
            for (int i = 0; i < slotButtonList.Count; i++)
            {
                slotButtonList[i].SetInteractable(isInteractable);
            }
        }

        /// <summary>
        /// ページを移動（カレントを増やしたり減らしたりしてUpdateBtnsを呼ぶ）
        /// </summary>
        /// <param name="ctrl">PageCtrの列挙型</param>
        private void pageControl(PageCtrl ctrl)
        {
            // Moves are clamped to 0..maxPage, so pressing a disabled-looking edge button does
            // nothing except redraw.
            if (ctrl == PageCtrl.Prev)
            {
                if (currPage > 0)
                {
                    currPage--;
                }
            }
            else
            {
                if (currPage < maxPage)
                {
                    currPage++;
                }
            }

            UpdateBtns(currPage);
        }

        /// <summary>
        /// 現在のスロットの状態に合わせてボタンを表示・非表示
        /// </summary>
        /// <param name="page">現在のページ</param>
        public void UpdateBtns(int page)
        {
            var itemDataBase = ItemDataBase.Instance;

            var list = ItemDataListManager.Instance.ItemList;

            // Page size equals the slot count (16); page p covers list indexes 16p up to but not
            // including 16p+16.
            int showMax = backRects.Length;

            int start = showMax * page;
            int end = start + showMax;

            for (int i = start; i < end; i++)
            {
                // Maps the list index back to a slot, e.g. item 21 on page 1 uses slot 5, which is
                // row 1, column 1.
                SlotButton slot = slotButtonList[i % showMax];

                if (i < list.Count)
                {
                    var itemdata = list[i];

                    slot.UpdateBtn(itemdata.No, itemdata.Id, itemdata.State == (int)ItemDataManager.State.Equip);
                }
                else
                {
                    // Slots past the end of the list are hidden, so a short last page shows only
                    // its filled slots.
                    slot.SetActive(false);
                }
            }

            // maxPage is the last zero-based page: 17 items gives 1; 32 items gives 2, minus one
            // for the exact multiple, so 1; 0 items gives 0, shown as "1 / 1".
            maxPage = list.Count / showMax;
            if (maxPage > 0 && list.Count % showMax == 0)
            {
                maxPage--;
            }

            pageCtrButtons[(int)PageCtrl.Prev].interactable = (currPage > 0);
            pageCtrButtons[(int)PageCtrl.Next].interactable = (currPage < maxPage);

            // The label and button states use currPage, not the page argument, so callers passing
            // a different page get slots for that page but a label for currPage.
            tmPage.SetText($"{currPage + 1} / {maxPage + 1}");
        }

        private void onPut(int no, int id)
        {
            cbPut(no, id);
        }

        private void onRemove(int no, int id)
        {
            cbRemove(no, id);
        }

        /// <summary>
        /// 卵孵化ボタンを押した時の処理
        /// </summary>
        private void onTransferButton()
        {
            CommonBratalia.SoundManager.Instance.PlaySe(CommonBratalia.SoundSeDefine.SE.PonConfirm);
            // cbEggTransfer is invoked directly and must be assigned before this button is
            // pressed.
            cbEggTransfer();
        }

        public enum PageCtrl
        {
            Next,
            Prev
        }

        public enum SlotSpriteType
        {
            Orange,
            Pink
        }
    }
}

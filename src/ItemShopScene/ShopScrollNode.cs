/*
 * Shows one shop entry in an infinite scroll: icon, name, price with a coin-icon tag, and for
 * timed-sale items a countdown, clock colour and cover. UpdateNode binds the node to an item by
 * its position in the sale list, and setup resets the node's state before deciding whether the
 * item is upcoming, on sale or expired. While a timed item has not expired, Update rechecks the
 * clock every 60 frames and moves the node forward through those states, enabling or disabling the
 * buy button to match. A purchase disables the button and passes the item number to cbBuy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Common;
using CommonBratalia;


namespace ItemShopScene
{
    public class ShopScrollNode : InfiniteScrollNode
    {

        [SerializeField]
        private Image           itemBackImage;
        [SerializeField]
        private Image           itemImage;
        [SerializeField]
        private TextMeshProUGUI txtItemName;
        [SerializeField]
        private TextMeshProUGUI txtCoin;
        [SerializeField]
        private GameObject      timeLimitGroup;
        [SerializeField]
        private TextMeshProUGUI txtTimeLimit;
        [SerializeField]
        private GameObject      coron;
        [SerializeField]
        private Button          buyButton;
        [SerializeField]
        private Image           clockMark;
        [SerializeField]
        private GameObject      iconCover;
        [SerializeField]
        private TextMeshProUGUI txtCoverMessage;

        public System.Action<int> cbBuy;
        private bool      isLimitItem;
        /// <summary>
        /// The date the countdown runs toward: the begin date while ComingSoon, the limit date
        /// otherwise.
        /// </summary>
        private DateTime  currLimitDate;
        private DateTime  beginDate;
        private DateTime  limitDate;

        private State currState;
        private const int OneDayMins = 1440;
        enum State
        {
            Selling,
            ComingSoon,
            OutDated
        }


        private Common.ItemDataBase.ItemParam itemParam;


        public override void InitNode()
        {
            base.InitNode();

            buyButton.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);
                onBuy();
            });


            // The buy label is chosen from the language once, when the node is created; languages
            // other than Chinese and English keep the default text.
            var language = IngameTextManager.Instance.CurrSettingLanguage();
            var text = buyButton.GetComponentInChildren<TextMeshProUGUI>();
            string getStr = "こうかん";
            if (language == IngameTextManager.Language.Chinese) getStr = "交換";
            if (language == IngameTextManager.Language.English) getStr = "Get";
            text.SetText(getStr);
        }


        public override void UpdateNode(int itemIndex)
        {
            base.UpdateNode(itemIndex);

            // Re-fetches the sale list each time, so itemIndex is a position in GetItemList, the
            // same list whose Count ShopScrollView passes to InfiniteScroll.
            var itemList = ItemDataBase.Instance.GetItemList();
            var item = itemList[itemIndex];

            setup(item);
        }


        private void Update()
        {
            if (isLimitItem == false) return;
            if (currState == State.OutDated) return;

            // Every 60 frames the colon blinks and the remaining time is recomputed, so the
            // countdown label refreshes once per 60 frames rather than every frame.
            if (Time.frameCount % 60 == 0)
            {
                coron.SetActive(!coron.activeSelf);
                checkLimit();
            }
        }


        private void setup(ItemDataBase.ItemParam itemParam)
        {
            this.itemParam = itemParam;

            itemBackImage.sprite = ItemBackDataBase.Instance.GetButtonSprite(itemParam.type);
            itemImage.sprite     = itemParam.sprite;
            txtItemName.SetText(itemParam.name);

            var coinType = itemParam.coinType;
            string str = string.Empty;
            // Rare and Event use the same coin sprite; None logs an error and the price is shown
            // without an icon.
            if (coinType == MoneyManager.CoinType.None)
            {
                Debug.LogError("コインタイプが正しくありません。");
            }
            else if (coinType == MoneyManager.CoinType.Normal)
            {
                str = "<sprite=\"coin01ui\" index=0>";
            }
            else if (coinType == MoneyManager.CoinType.Rare)
            {
                str = "<sprite=\"coin02ui\" index=0>";
            }
            else if (coinType == MoneyManager.CoinType.Event)
            {
                str = "<sprite=\"coin02ui\" index=0>";
            }
            txtCoin.SetText(str + itemParam.coin);


            // The same node can be set up again with another item, so the state is reset before
            // anything reads it.
            currState = State.Selling;
            isLimitItem = itemParam.isLimitSell;
            timeLimitGroup.SetActive(isLimitItem);

            // Timed items get their state and button from limitDisplay; other items are always
            // Selling and depend only on the balance.
            if (isLimitItem)
            {
                limitDisplay();
            }
            else
            {
                currState = State.Selling;
                CheckMoney();
            }
            checkCover();
        }


        /// <summary>
        /// The button is enabled only while Selling, and only when IsErrorNotFill returns false for
        /// this item's coin type and price.
        /// </summary>
        public void CheckMoney()
        {
            var moneyInstance = MoneyManager.Instance;
            bool isInteractable = false;
            if (currState != State.Selling) {
                setInteractableBtn(false);
                return;
            }

            isInteractable = moneyInstance.IsErrorNotFill(itemParam.coinType, itemParam.coin) == false;
            setInteractableBtn(isInteractable);
        }


        /// <summary>
        /// Decides the node's starting state from the item's begin and limit dates; only OutDated
        /// writes the countdown label here, and the other states first get it from checkLimit on
        /// the next 60-frame tick.
        /// </summary>
        private void limitDisplay()
        {
            Debug.Log("[" + itemParam.no + "]  " + itemParam.name + " 限定販売処理");
            
            var timeManager = TimeManager.Instance;
            
            beginDate = itemParam.BeginDateTime();
            limitDate = itemParam.LimitDateTime();
            var diffLimit = limitDate - beginDate;
            if (diffLimit.TotalMinutes < 0) { Debug.LogError("限定期間設定に誤りがあります。"); }
            var timeToLimit = limitDate - timeManager.Now();
            if (timeToLimit.TotalMinutes < 0) { Debug.LogWarning("販売期間が終了しています。"); }

            // The negated DiffMinutes is treated as minutes left until the date: positive means
            // the date is still ahead, zero or negative means it has been reached or passed.
            int diffMinBegin = -timeManager.DiffMinutes(beginDate);
            int diffMinLimit = -timeManager.DiffMinutes(limitDate);


            // Example: a begin date 30 minutes ahead gives diffMinBegin 30 and ComingSoon; a
            // reached begin with the limit 90 minutes ahead gives Selling; a reached limit gives
            // OutDated. A begin value of exactly 0 already counts as Selling here.
            if (diffMinBegin > 0)
            {
                currLimitDate = beginDate;
                currState = State.ComingSoon;
                displayComingSoon(diffMinBegin);
            }
            else if (diffMinBegin <= 0 && diffMinLimit > 0)
            {
                currLimitDate = limitDate;
                currState = State.Selling;
                displaySelling(diffMinLimit);
            }
            else if (diffMinLimit <= 0)
            {
                currLimitDate = limitDate;
                currState = State.OutDated;
                displayOutdated(diffMinLimit);
            }
        }


        private void displayComingSoon(int diffMinBegin)
        {
            Debug.Log("______期間限定販売開始まで:" + diffMinBegin);
            setInteractableBtn(false);
        }


        private void displaySelling(int diffMinLimit)
        {
            Debug.Log("______限定販売中");
            CheckMoney();

            var clockColor = Color.red;
            // With less than one day left (1440 minutes) the clock is red, otherwise yellow: 1000
            // minutes gives red, 2000 gives yellow.
            if (diffMinLimit < OneDayMins) clockColor = Color.red;
            else clockColor = Color.yellow;

            setClockMarkColor(clockColor);
        }


        private void displayOutdated(int diffMinLimit)
        {
            Debug.Log("______販売終了");
            setInteractableBtn(false);
            setClockMarkColor(Color.red);
            setTimeLimitLabel(minuteToStr(0));
        }


        /// <summary>
        /// Compares the clock with currLimitDate and advances the state once the remaining minutes
        /// turn negative; unlike limitDisplay, a value of exactly 0 does not switch yet and is
        /// shown on the label.
        /// </summary>
        private void checkLimit()
        {
            var timeManager = TimeManager.Instance;
            int diffMinLimit = -timeManager.DiffMinutes(currLimitDate);
            

            if (currState == State.ComingSoon && diffMinLimit < 0)
            {
                currState = State.Selling;
                currLimitDate = limitDate;
                displaySelling(-timeManager.DiffMinutes(currLimitDate));
                checkCover();
                // Runs again at once against the limit date so the label updates in this tick, and
                // an item whose whole sale period has already passed goes straight on to OutDated.
                checkLimit();
            }
            else if (currState == State.Selling && diffMinLimit < 0)
            {
                currState = State.OutDated;
                currLimitDate = limitDate;
                displayOutdated(diffMinLimit);
                checkCover();
            }
            else
            {
                setTimeLimitLabel(minuteToStr(diffMinLimit));
            }
            
        }


        /// <summary>
        /// Splits minutes into days, hours and minutes: for 1505, 1505 % 60 = 25, 1505 / 60 = 25
        /// hours, 25 % 24 = 1 and 25 / 24 = 1, giving "01d 01h 25m".
        /// </summary>
        private string minuteToStr(int m)
        {
            var mod = m % 60;
            var hour = (m / 60) % 24;
            var day = (m / 60) / 24;
            return string.Format("{0:D2}d {1:D2}h {2:D2}m", day, hour, mod);
        }

        private void setTimeLimitLabel(string str)
        {
            txtTimeLimit.SetText(str);
        }

        private void setClockMarkColor(Color color)
        {
            clockMark.color = color;
        }


        /// <summary>
        /// The cover shows only for timed items that are not on sale; its texts are fixed literals
        /// and do not follow the language setting.
        /// </summary>
        private void checkCover()
        {
            if (isLimitItem == false)
            {
                iconCover.SetActive(false);
                txtCoverMessage.SetText(string.Empty);
                return;
            }

            if (currState == State.Selling)
            {
                iconCover.SetActive(false);
                return;
            }

            if (currState == State.ComingSoon)
            {
                iconCover.SetActive(true);
                txtCoverMessage.SetText("即将推出\n");
                return;
            }

            if (currState == State.OutDated)
            {
                iconCover.SetActive(true);
                txtCoverMessage.SetText("售出\n售完");
            }
        }


        private void setInteractableBtn(bool isInteractable)
        {
            buyButton.interactable = isInteractable;
        }


        private void onBuy()
        {
            // Disabled before the callback so a second tap does not send the number again; cbBuy
            // is set by ShopScrollView.
            setInteractableBtn(false);
            cbBuy(itemParam.no);
        }


    }
}

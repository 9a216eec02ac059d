/*
 * Holds the normal and rare coin balances in UniRx reactive properties so that views can subscribe
 * to changes, and persists them through SaveManager. Load reads both balances, using 180 normal
 * and 0 rare when nothing is saved. The add and subtract methods update the property, write it
 * with SetInt and call Save, which writes both balances with SaveInt. Normal-coin changes skip
 * Save when isSave is false. CoinType routes the AddMoney, SubMoney and IsErrorNotFill calls, and
 * Event coins have no balance here.
 */
using UnityEngine;
using UniRx;
using CommonBratalia;

namespace Common
{
    public class MoneyManager  {

        private static MoneyManager instance;

        public static MoneyManager Instance{
            get{
                if(instance == null){
                    instance = new MoneyManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Changes to Value reach subscribers through the read-only CurrNormalMoney view below.
        /// </summary>
        private IntReactiveProperty currNormalMoney = new IntReactiveProperty(0);
        public IReadOnlyReactiveProperty<int> CurrNormalMoney {
            get { return currNormalMoney; }
        }

        private IntReactiveProperty currRareMoney = new IntReactiveProperty(0);
        public IReadOnlyReactiveProperty<int> CurrRareMoney {
            get { return currRareMoney; }
        }


        public void Load() {
            currNormalMoney.Value = SaveManager.Instance.LoadInt(SaveKeyDefine.KEY_NORMAL_MONEY, 180);
            currRareMoney.Value = SaveManager.Instance.LoadInt(SaveKeyDefine.KEY_RARE_MONEY, 0);

            // 180 is the default, so a fresh install has it written to storage at once; a saved
            // balance of exactly 180 is simply saved again.
            if (currNormalMoney.Value == 180) {
                Save();
            }
        }

        public void Save() {
            SaveManager.Instance.SaveInt(SaveKeyDefine.KEY_NORMAL_MONEY, currNormalMoney.Value);
            SaveManager.Instance.SaveInt(SaveKeyDefine.KEY_RARE_MONEY, currRareMoney.Value);

            Debug.Log("お金セーブ 普通金:" + currNormalMoney + "  レア金:" + currRareMoney);
        }

        public enum CoinType {
            None = -1,
            Normal,
            Rare,
            Event
        }

        /// <summary>
        /// 金額が不足しているかを確認する
        /// </summary>
        /// <returns><c>true</c>, if error not fill was ised, <c>false</c> otherwise.</returns>
        /// <param name="coinType">Coin type.</param>
        /// <param name="count">Count.</param>
        public bool IsErrorNotFill(CoinType coinType, int count){
            
            // Returns true when the balance is short or no coin type is given, and Event always
            // returns false. Example: 50 normal coins with a count of 80 gives true.
            bool isError = false;

            //⓪指定通貨なし
            if(coinType == CoinType.None) {
                isError = true;
            }
            //①協会通貨不足
            else if (coinType == CoinType.Normal && CurrNormalMoney.Value < count)
            {
                isError = true;
            }
            //②メインコイン不足
            else if (coinType == CoinType.Rare && CurrRareMoney.Value < count)
            {
                isError = true;
            }

            //③イベントコイン不足
            else if(coinType == CoinType.Event)
            {

            }


            return isError;
        }


        /// <summary>
        /// Does not check the balance itself, since IsErrorNotFill is the separate check; Event and
        /// None change nothing.
        /// </summary>
        public void SubMoney(CoinType coinType, int count) {

            //①支会通貨
            if(coinType == CoinType.Normal) {
                SubNormalMoney(count, true);
            }
            //②メインコイン
            else if(coinType == CoinType.Rare) {
                SubRareMoney(count);
            }

            //③イベントコイン
            else if(coinType == CoinType.Event) {

            }

        }


        public void AddMoney(CoinType coinType, int count) {

            //①支会通貨
            if (coinType == CoinType.Normal) {
                AddNormalMoney(count, true);
            }
            //②メインコイン
            else if (coinType == CoinType.Rare) {
                AddRareMoney(count);
            }

            //③イベントコイン
            else if (coinType == CoinType.Event) {
            }
        }




        /// <summary>
        /// 協会の通貨を加算する
        /// </summary>
        /// <param name="num"></param>
        public void AddNormalMoney(int num, bool isSave){

            currNormalMoney.Value += num;
            SaveManager.Instance.SetInt(SaveKeyDefine.KEY_NORMAL_MONEY, currNormalMoney.Value);

            // With isSave false, the new balance only goes to SetInt, and the SaveInt write waits
            // for a later Save call.
            if (isSave) {
                Save();
            }
        }

        /// <summary>
        /// Rare coins always call Save; unlike normal coins, there is no isSave switch.
        /// </summary>
        public void AddRareMoney(int num) {
            
            currRareMoney.Value += num;
            SaveManager.Instance.SetInt(SaveKeyDefine.KEY_RARE_MONEY, currRareMoney.Value);

            Save();
        }


        public void SubNormalMoney(int num, bool isSave) {

            currNormalMoney.Value -= num;
            SaveManager.Instance.SetInt(SaveKeyDefine.KEY_NORMAL_MONEY, currNormalMoney.Value);

            if (isSave) {
                Save();
            }
        }

        public void SubRareMoney(int num) {

            currRareMoney.Value -= num;
            SaveManager.Instance.SetInt(SaveKeyDefine.KEY_RARE_MONEY, currRareMoney.Value);

            Save();
        }



    }
}

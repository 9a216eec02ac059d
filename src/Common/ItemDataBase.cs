/*
 * Holds the item master data set in the inspector as one list per numbered range, and merges the
 * released entries into one dictionary keyed by item number. Init walks the lists, sets every
 * entry's name through ItemNameTable, then re-adds the released entries in sortNo order.
 * GetItemParam looks up one entry by number, and GetItemList returns the entries flagged for sale,
 * which the shop scroll view and its nodes index into. ItemParamExtent turns an entry's begin and
 * limit fields into DateTime values for the timed-sale logic.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Common;
using UnityEngine;
using CommonBratalia;


namespace Common
{
    public class ItemDataBase : SingletonMonoBehaviour<ItemDataBase>
    {
        private Dictionary<int, ItemParam> dictItemParam = new Dictionary<int, ItemParam>();

        [Header("通常 No.1 ~ No.99")]
        [SerializeField]
        private List<ItemParam> itemParams_normal           = new List<ItemParam>();
        [Header("通常広告報酬限定 No.101 ~ 199")]
        [SerializeField]
        private List<ItemParam> itemParams_normalReward     = new List<ItemParam>();

        [Header("シーズン01 No.1011 ~ No.1019")]
        [SerializeField]
        private List<ItemParam> itemParams_season01         = new List<ItemParam>();
        [Header("シーズン02 No.1021 ~ No.1029")]
        [SerializeField]
        private List<ItemParam> itemParams_season02         = new List<ItemParam>();
        [Header("シーズン03 No.1031 ~ No.1039")]
        [SerializeField]
        private List<ItemParam> itemParams_season03         = new List<ItemParam>();
        [Header("シーズン04 No.1041 ~ No.1049")]
        [SerializeField]
        private List<ItemParam> itemParams_season04         = new List<ItemParam>();
        [Header("シーズン05 No.1051 ~ No.1059")]
        [SerializeField]
        private List<ItemParam> itemParams_season05         = new List<ItemParam>();
        [Header("シーズン06 No.1061 ~ No.1069")]
        [SerializeField]
        private List<ItemParam> itemParams_season06         = new List<ItemParam>();


        public void Init()
        {
            initParams(itemParams_normal);
            initParams(itemParams_normalReward);
            initParams(itemParams_season01);
            initParams(itemParams_season02);
            initParams(itemParams_season03);
            initParams(itemParams_season04);
            initParams(itemParams_season05);
            initParams(itemParams_season06);


            // NO, 重複除外, ソート
            var list = dictItemParam.Values.OrderBy(p => p.sortNo).ToList();
            dictItemParam.Clear();
            foreach(var p in list) dictItemParam[p.no] = p;
        }


        private void initParams(List<ItemParam> paramList)
        {
            if (paramList.Count == 0) return;

            for(int i = 0; i < paramList.Count; i++)
            {
                var param = paramList[i];

                // Only released entries become reachable by number; unreleased ones still get
                // their name set below, but GetItemParam cannot find them.
                if (param.isRelease) dictItemParam.Add(param.no, param);

                // 使用限度回数を確認
                if (param.isRelease && param.canUseCount != -1)
                {
                    Debug.LogWarning(param.name + "の使用限度回数を " + param.canUseCount + " に設定しています。");
                }

                // 言語対応
                param.name = ItemNameTable.Instance.GetName(param.no);
            }
        }


        public ItemParam GetItemParam(int no)
        {
            // Throws KeyNotFoundException for a number that is unknown or not released.
            return dictItemParam[no];
        }


        public List<ItemParam> GetItemList()
        {
            // Builds a new list on every call, holding only the released entries with isSell set.
            return dictItemParam.Values.Where(p => p.isSell == true).ToList();
        }


        /// <summary>
        /// One inspector-edited item entry; name is overwritten with the localized text during
        /// Init.
        /// </summary>
        [Serializable]
        public class ItemParam
        {
            public bool    isRelease;
            public bool    isSell;
            public string  name;
            public int     no;
            public int     sortNo;

            public Type     type;

            public MoneyManager.CoinType  coinType;
            public int       coin;

            public GameObject prefab;
            public Sprite     sprite;

            public Rare    rare;
            public bool    isLimitUseCount;
            public int     canUseCount;

            public bool    isLimitSell;
            /// <summary>
            /// The shop reads these two dates only when isLimitSell is true.
            /// </summary>
            public DateTimeElement beginDate;
            public DateTimeElement limitDate;
        }

        /// <summary>
        /// Minute-precision date fields; seconds are always zero once converted.
        /// </summary>
        [Serializable]
        public class DateTimeElement
        {
            public int  year;
            public int  month;
            public int  day;
            public int  hour;
            public int  minute;
        }

        public enum Rare
        {
            Normal,
            Star1,
            Star2,
            Star3
        }

        public enum Type
        {
            Hat,
            Furniture,
            Carpet,
            BackGround
        }


    }

}


namespace Common
{
    public static class ItemParamExtent
    {
        public static DateTime BeginDateTime(this ItemDataBase.ItemParam self)
        {
            return dateTime(self.beginDate);
        }

        public static DateTime LimitDateTime(this ItemDataBase.ItemParam self)
        {
            return dateTime(self.limitDate);
        }

        /// <summary>
        /// The DateTime constructor throws ArgumentOutOfRangeException for an impossible date, such
        /// as a month of 0 or April 31, so every timed-sale entry needs valid fields.
        /// </summary>
        private static DateTime dateTime(ItemDataBase.DateTimeElement d)
        {
            return new DateTime(d.year, d.month, d.day, d.hour, d.minute, 0);
        }
        
    }
}

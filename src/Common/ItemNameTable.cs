/*
 * Looks up an item's display name by number in an inspector-set table and picks the string for the
 * currently selected language; Init must fill the lookup before any name is requested.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonBratalia;

namespace Common
{
    public class ItemNameTable : SingletonMonoBehaviour<ItemNameTable>
    {


        [SerializeField]
        private NameUnit[] nameUnits;
        private Dictionary<int, NameUnit> dictUnits = new Dictionary<int, NameUnit>();


        public void Init()
        {
            for(int i = 0; i < nameUnits.Length; i++)
            {
                // A repeated number overwrites the earlier unit, so the last one wins.
                dictUnits[nameUnits[i].no] = nameUnits[i];
            }
        }


        public string GetName(int no)
        {
            var language = IngameTextManager.Instance.CurrSettingLanguage();
            NameUnit val = null;

            if (dictUnits.TryGetValue(no, out val))
            {
                // The language enum's integer value indexes names, so each unit needs an entry for
                // every language value in use.
                return val.names[(int)language];
            }
            Debug.LogError("アイテム名取得エラー");
            return "Error";
        }


    }

    [Serializable]
    public class NameUnit
    {
        public int no;
        public string[] names;
    }

}

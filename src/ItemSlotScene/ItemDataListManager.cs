/*
 * Keeps the player's owned items in memory and mirrors them to storage as one JSON string.
 * LoadItemDataList must run first to fill the list; AddItemData, RemoveItemData, ChangeState and
 * both reset methods rewrite the whole string, while the pen-id and position setters change only
 * memory until one of those saves. Items are found by their Id, and ItemDataManager supplies each
 * item's type from its master number.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using CommonBratalia;
using Common;

namespace ItemSlotScene
{
    /// <summary>
    /// Lazy singleton for owned items, persisted as one JSON string under SaveKeyDefine.KEY_ITEM_LIST.
    /// </summary>
    public class ItemDataListManager
    {

        private static ItemDataListManager instance;
        public static ItemDataListManager Instance
        {
            get
            {
                if (instance == null) { instance = new ItemDataListManager(); }
                return instance;
            }
        }

        private List<ItemData> itemDataList = new List<ItemData>();
        /// <summary>
        /// Returns a read-only wrapper over the current list, so later adds show through it; after
        /// ResetItemDataList replaces the list, an old wrapper still shows the old one.
        /// </summary>
        public IList<ItemData> ItemList
        {
            get { return itemDataList.AsReadOnly(); }
        }
        /// <summary>
        /// Invoked after each add and save, if set.
        /// </summary>
        public System.Action cbAddItem;


        public void LoadItemDataList()
        {
            this.itemDataList.Clear();

            var itemDataListJson = SaveManager.Instance.LoadString(SaveKeyDefine.KEY_ITEM_LIST);
            // An empty saved string is treated as no saved items, leaving the list empty.
            if (itemDataListJson == string.Empty)
            {
                Debug.Log("アイテムリスト初回ロード");
                return;
            }

            ItemListData itemListData = JsonUtility.FromJson<ItemListData>(itemDataListJson);
            foreach (var item in itemListData.ItemDatas)
            {
                itemDataList.Add(item);
            }
        }


        private void saveItemDataList()
        {
            var itemDatas = itemDataList.ToArray();
            var itemListData = new ItemListData(itemDatas);

            string itemDataListJson = JsonUtility.ToJson(itemListData);
            SaveManager.Instance.SaveString(SaveKeyDefine.KEY_ITEM_LIST, itemDataListJson);
            Debug.Log("### アイテムデータ Json saved:" + itemDataListJson);
        }


        public void AddItemData(ItemData itemData)
        {
            itemDataList.Add(itemData);
            saveItemDataList();

            if (cbAddItem != null) {
                cbAddItem();
            }

            debugLog();
        }

        public int GetPenIdFromHat(int itemId)
        {
            // Enumerable.First throws InvalidOperationException when no item has this Id; the same
            // holds for every lookup by Id below.
            var item = itemDataList.First((i) => { return i.Id == itemId; });
            return item.penId;
        }


        public void ChangeState(int id, ItemDataManager.State state)
        {
            var item = itemDataList.First((i) => { return i.Id == id; });
            item.State = (int)state;

            saveItemDataList();
            debugLog();
        }


        /// <summary>
        /// Changes memory only; the new pen id is written out by the next method that saves.
        /// </summary>
        public void UpdateHatPenId(int id, int penId)
        {
            var item = itemDataList.First((i) => { return i.Id == id; });
            item.penId = penId;
        }


        public void UpdateFurniturePosition(int id, Vector3 pos, float yRot)
        {
            var item = itemDataList.First((i) => { return i.Id == id; });

            var type = ItemDataManager.Instance.GetTypeFromNo(item.No);
            // A mismatched type only logs an error; the position is still written, and, as with
            // pen ids, nothing is saved here.
            if (type != ItemDataBase.Type.Furniture) {
                Debug.LogError("家具じゃない"); }

            item.px = pos.x;
            item.py = pos.y;
            item.pz = pos.z;
            item.yRot = yRot;
        }

        public void UpdateCarpetPosition(int id, Vector3 pos, float yRot)
        {
            var item = itemDataList.First((i) => { return i.Id == id; });

            var type = ItemDataManager.Instance.GetTypeFromNo(item.No);
            if (type != ItemDataBase.Type.Carpet) {
                Debug.LogError("カーペットじゃない"); }
            
            item.px = pos.x;
            item.py = pos.y;
            item.pz = pos.z;
            item.yRot = yRot;
        }


        /// <summary>
        /// Returns a snapshot of equipped items whose number resolves to Furniture through
        /// ItemDataBase, which throws for a number that is not released.
        /// </summary>
        public IList<ItemData> GetEquipedFurnitureList()
        {
            var list = itemDataList
                .Where((i) => { return i.State == (int)ItemDataManager.State.Equip; })
                .Where((i) => { return ItemDataManager.Instance.GetTypeFromNo(i.No) == ItemDataBase.Type.Furniture; })
                .ToList();
            return list.AsReadOnly();
        }


        public IList<ItemData> GetEquipedCarpetList()
        {
            var list = itemDataList
                .Where((i) => { return i.State == (int)ItemDataManager.State.Equip; })
                .Where((i) => { return ItemDataManager.Instance.GetTypeFromNo(i.No) == ItemDataBase.Type.Carpet; })
                .ToList();
            return list.AsReadOnly();
        }


        public int GetNoFromId(int id)
        {
            var item = itemDataList.First((i) => { return i.Id == id; });
            Debug.Assert(item != null);
            return item.No;
        }


        public void RemoveItemData(ItemData itemData)
        {
            // List.Remove matches by reference here, since ItemData does not override Equals, so
            // the exact instance from the list must be passed.
            itemDataList.Remove(itemData);
            saveItemDataList();
            debugLog();
        }


        /// <summary>
        /// Max plus one: ids {0, 3, 5} give 6, and after removing 5 the next id is 4, so an id
        /// freed at the top can be issued again.
        /// </summary>
        public int GetUniqueId()
        {
            if (itemDataList.Count == 0) {
                return 0;
            }

            int id = itemDataList.Max((ItemData r) => { return r.Id; });
            return id + 1;
        }


        public int GetItemCount()
        {
            return itemDataList.Count;
        }


        private void debugLog()
        {
            Debug.Log("========所持品デバッグ========");
            Debug.Log("所持アイテム数 : "+ itemDataList.Count );

            foreach(var item in itemDataList)
            {
                Debug.Log("通番:" + item.No + " [id:" + item.Id + "]");
            }
        }


        public void ResetItemDataList()
        {
            itemDataList = new List<ItemData>();
            saveItemDataList();
        }


        /// <summary>
        /// Any item with a pen assigned goes back to Stock with penId -1; items whose penId is
        /// already -1 keep whatever state they have.
        /// </summary>
        public void ResetItemRelation()
        {
            for(int i=0; i < itemDataList.Count; i++)
            {
                if ( itemDataList[i].penId != (int)ItemDataManager.State.None)
                {
                    itemDataList[i].penId = (int)ItemDataManager.State.None;
                    itemDataList[i].State = (int)ItemDataManager.State.Stock;
                }
            }
            Debug.Log("@@@@@@@@@ 引き継ぎデータ読み込みのため、アイテムのペンギンIDをリセット");
            saveItemDataList();
        }


    }
}

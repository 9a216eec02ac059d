/*
 * Creates new owned-item records with the next free id in Stock state, and resolves an item's
 * category from the master data.
 */
using UnityEngine;
using Common;

//期間によって変動する値やマスター的なものはItemDataBaseに設定する
//個々に保持するパラメータはこのクラスで管理する

namespace ItemSlotScene
{
    public class ItemDataManager
    {

        public enum State
        {
            None = -1,
            Stock,//保管されている
            Equip//装着されている
        }


        private static ItemDataManager instance;
        public static ItemDataManager Instance
        {
            get
            {
                if (instance == null) { instance = new ItemDataManager(); }
                return instance;
            }
        }


        /// <summary>
        /// Does not add the record; until AddItemData is called, GetUniqueId keeps returning the
        /// same id, so two creations in a row get equal ids.
        /// </summary>
        public ItemData CreateItemData(int no)
        {
            var id = ItemDataListManager.Instance.GetUniqueId();
            ItemData data = new ItemData();
            data.No = no;
            data.Id = id;
            data.State = (int)State.Stock;

            return data;
        }


        public ItemDataBase.Type GetTypeFromNo(int no)
        {
            var im = ItemDataBase.Instance;
            // Throws if the number is not a released entry in ItemDataBase.
            var param = im.GetItemParam(no);
            return param.type;
        }


    }
}

/*
 * Plain serializable records for one owned item and for the wrapper that stores the whole
 * collection as a single JSON object.
 */
using System;

namespace ItemSlotScene
{
    [Serializable]
    public class ItemData
    {
        public int No;
        public int Id;//個々にもっている固有の一意なID
        public int State;
        public float px;
        public float py;
        public float pz;
        public float yRot;
        public int penId;
        public int useCount;

        public ItemData()
        {
            // -1 marks an unset number, id, state and pen; a State of -1 equals
            // ItemDataManager.State.None.
            this.No = -1;
            this.Id = -1;
            this.State = -1;
            this.px = 0;
            this.py = 0;
            this.pz = 0;
            this.yRot = 0;
            this.penId = -1;
            this.useCount = 0;
        }
    }

    [Serializable]
    public class ItemListData
    {
        /// <summary>
        /// JsonUtility cannot take a bare array as the root, so the items are held in this field.
        /// </summary>
        public ItemData[] ItemDatas;
        public ItemListData(ItemData[] itemDatas) {
            this.ItemDatas = itemDatas;
        }
    }

}

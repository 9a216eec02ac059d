/*
 * Supplies the background sprite for an item category, using the ItemDataBase.Type value as an
 * index into an inspector-filled sprite list.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace Common
{
    public class ItemBackDataBase : SingletonMonoBehaviour<ItemBackDataBase>
    {

        [SerializeField]
        private List<Sprite> spriteList = new List<Sprite>();

        public Sprite GetButtonSprite(ItemDataBase.Type type)
        {
            return spriteList[(int)type];
        }

    }
}

/*
 * One item slot button that shows an item's background sprite, icon and equip mark, and reports
 * clicks back to its owner. Init must be called first to cache the GameObject and button Image,
 * after which UpdateBtn stores the item's no, id and equip flag for the click handler to use.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ItemSlotScene
{
    public class SlotButton : MonoBehaviour
    {
#pragma warning disable CS0649
        [SerializeField]
        private Button button;
        [SerializeField]
        private GameObject mark;
        [SerializeField]
        private Image itemImage;

#pragma warning restore CS0649
        private GameObject go;
        private Image backImage;

        private int no;
        private int id;

        /// <summary>
        /// Local copy of the equip flag from the last UpdateBtn; onButton reads it to decide
        /// between put and remove.
        /// </summary>
        private bool isEquip;

        public System.Action<int, int> cbPut;
        public System.Action<int, int> cbRemove;


        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            go = this.gameObject;
            backImage = button.GetComponent<Image>();

            button.onClick.AddListener(() =>
            {
                CommonBratalia.SoundManager.Instance.PlaySe(CommonBratalia.SoundSeDefine.SE.PonConfirm);
                onButton();
            });

        }

        public void SetInteractable(bool isInteractable)
        {
            button.interactable = isInteractable;
        }

        /// <summary>
        /// 表示・非表示
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActive(bool isActive)
        {
            go.SetActive(isActive);
        }

        /// <summary>
        /// ボタンの表示を更新
        /// </summary>
        public void UpdateBtn(int no, int id, bool isEquip)
        {
            // These values are what onButton later passes to cbPut or cbRemove.
            this.no = no;
            this.id = id;
            this.isEquip = isEquip;

            var itemBase = Common.ItemDataBase.Instance;

            // The background sprite is chosen from the item's type, looked up by no, while the
            // icon comes straight from the same parameter entry.
            var param = itemBase.GetItemParam(no);
            var type = param.type;
            
            var buttonSprite = Common.ItemBackDataBase.Instance.GetButtonSprite(type);
            backImage.sprite = buttonSprite;
            itemImage.sprite = param.sprite;

            mark.SetActive(isEquip);
            SetActive(true);
        }

        private void onButton()
        {
            // Putting leaves isEquip unchanged here; the mark only appears after the owner calls
            // UpdateBtn again with the new state.
            if (!isEquip)
            {
                cbPut(no, id);
            }
            else
            {
                // Removing clears the flag and hides the mark right away, without waiting for a
                // redraw from the owner.
                isEquip = false;
                cbRemove(no, id);
                mark.SetActive(false);
            }
        }
    }
}

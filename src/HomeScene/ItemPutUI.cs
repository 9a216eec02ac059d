/*
 * Holds the item-placing buttons and forwards their clicks to callbacks set by ItemPutManager,
 * playing a sound on each. Decide and cancel always forward; next and prev cycle pens in Hat mode
 * and rotate in Furniture mode, as chosen by Setup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CommonBratalia;

namespace HomeScene
{
    public class ItemPutUI : MonoBehaviour
    {
        [SerializeField] private Button btnDecide;
        [SerializeField] private Button btnCancel;
        [SerializeField] private Button btnNext;
        [SerializeField] private Button btnPrev;
        public Action cbDecide;
        public Action cbCancel;
        public Action cbNextPen;
        public Action cbPrevPen;
        public Action cbRightRot;
        public Action cbLeftRot;
        /// <summary>
        /// Reads as Hat, the enum's zero value, until Setup is called.
        /// </summary>
        private ItemPutManager.Mode currMode;   

        /// <summary>
        /// Reads activeSelf, so it reports this object's own flag even when a parent is hidden.
        /// </summary>
        public bool IsActive { get { return gameObject.activeSelf; } }

        public void Init() {
            // Callbacks are read at click time, so they must be assigned before the first click;
            // run Init once, as each call adds listeners again.
            btnDecide.onClick.AddListener(()=>{ SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm); cbDecide(); });
            btnCancel.onClick.AddListener(()=>{ SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonCancel); cbCancel();});
            btnNext.onClick.AddListener(onButtonRight);
            btnPrev.onClick.AddListener(onButtonLeft);
        }

        public void SetActive(bool isActive) { gameObject.SetActive(isActive); }

        public void Setup(ItemPutManager.Mode mode) {
            currMode = mode;
            if (mode == ItemPutManager.Mode.Hat) {
                setActiveNextPrevBtn(true);
            } else if (mode == ItemPutManager.Mode.Furniture) {
                setActiveNextPrevBtn(true);
            }
        }
        private void setActiveNextPrevBtn(bool isActive) {
            btnNext.gameObject.SetActive(isActive);
            btnPrev.gameObject.SetActive(isActive);
        }

        public void SetInteractableDecideBtn(bool isInteractable) {
            btnDecide.interactable = isInteractable;
        }

        /// <summary>
        /// Right means next pen or right rotation; any other mode plays nothing and does nothing.
        /// </summary>
        private void onButtonRight() {
            if (currMode == ItemPutManager.Mode.Hat) {SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm); cbNextPen(); }
            else if (currMode == ItemPutManager.Mode.Furniture) { SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm); cbRightRot();}
        }
        private void onButtonLeft() {
            if (currMode == ItemPutManager.Mode.Hat) {SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm); cbPrevPen(); }
            else if (currMode == ItemPutManager.Mode.Furniture) { SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm); cbLeftRot();}
        }
    }
}

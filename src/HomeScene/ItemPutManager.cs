/*
 * Places and removes home items: hats go on a chosen penguin, while furniture and carpets are
 * spawned, dragged, rotated and checked before they are fixed in the room. readyPutItem picks a
 * Mode from the item's type and opens ItemPutUI. The UI's button callbacks (wired in Init) and
 * touch-drag deltas come back here and are routed by curMode. Furniture and carpets check their
 * placement in a coroutine that tints them and enables the decide button. Decide fixes the item
 * and saves its pose and state, then close clears the shared current-item fields and raises cbEnd;
 * InitFurniture and InitCarpet rebuild saved equipped items.
 */
using UnityEngine;
using System;
using ItemSlotScene;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Common;
using Equipment;

namespace HomeScene
{
    public class ItemPutManager : MonoBehaviour
    {
        [SerializeField] private ItemPutUI         itemPutUI;
        [SerializeField] private Cursor            cursor;
        /// <summary>
        /// Cached in Init; setCursor reparents it under the selected pen.
        /// </summary>
        private Transform                  cursorTran;
        [SerializeField] private Population        population;

        [SerializeField] private Material matNg;
        [SerializeField] private Material matOk;

        /// <summary>
        /// Raised by close whenever a placing session ends; it is invoked without a null check, so
        /// it needs a subscriber before close runs.
        /// </summary>
        public event Action cbEnd;
        [SerializeField] private Transform         furnitureParent;
        [SerializeField] private Transform         carpetParent;
        /// <summary>
        /// Selects which item kind the UI callbacks and drag input act on; None between sessions.
        /// </summary>
        private Mode curMode = Mode.None;
        /// <summary>
        /// The item's No (key into ItemDataBase) and its Id; -1 when no item is being handled.
        /// </summary>
        private int currItemNo  = -1;
        private int currItemId  = -1;
        /// <summary>
        /// Id of the pen the hat cursor points at; -1 before the first pick of a session, and reset
        /// to -1 by close.
        /// </summary>
        private int currPenId   = -1;
        private const float       CursorHeight         = 6f;
        /// <summary>
        /// One shared instance reused by both check coroutines, so placement is rechecked every
        /// 0.06 s rather than every frame.
        /// </summary>
        private WaitForSeconds    wait                 = new WaitForSeconds(0.06f);
        private const float       DeltaRotDeg          = 15f;
        private List<Furniture>   equipedFunitList     = new List<Furniture>();
        public IList<Furniture>   EquipFunitList       { get { return equipedFunitList.AsReadOnly(); } }
        private List<Carpet>      equipedCarpetList    = new List<Carpet>();
        public IList<Carpet>      EquipCarpetList      { get { return equipedCarpetList.AsReadOnly(); } }
        private Furniture         currFurniture;
        private Carpet            currCarpet;
        /// <summary>
        /// Scales raw touch deltas into item movement, e.g. a delta of (50, 25) is passed to Move
        /// as (2, 1).
        /// </summary>
        private const float       CoefFunitSpeed       = 0.04f;
        /// <summary>
        /// Kept so equip and cancel can stop the checking before the item is fixed or destroyed.
        /// </summary>
        private Coroutine         checkFurnitureRoutine;
        private Coroutine         checkCarpetRoutine;

        public void Init() {
            // Call once: each call adds another drag handler.
            HomeTouchManager.Instance.cbGetDeltaPos += onMoveItem;
            itemPutUI.Init();
            itemPutUI.SetActive(false);
            itemPutUI.cbCancel    = onCancel;
            itemPutUI.cbNextPen   = () => onMoveCursor(true);
            itemPutUI.cbPrevPen   = () => onMoveCursor(false);
            itemPutUI.cbRightRot  = () => onRotateItem(true);
            itemPutUI.cbLeftRot   = () => onRotateItem(false);
            itemPutUI.cbDecide    = onDecide;
            cursor.SetActive(false);
            cursorTran = cursor.transform;
        }

        public void SetActiveUI(bool isActive) { itemPutUI.SetActive(isActive); }
        public void InitFurniture(Action cb) { StartCoroutine(corInitFurnits(cb)); }
        public void InitCarpet(Action cb) { StartCoroutine(corInitCarpet(cb)); }
        /// <summary>
        /// Restores each saved furniture item at its stored position and Y rotation, one per frame,
        /// then calls cb; with no saved items cb runs before InitFurniture returns, since
        /// StartCoroutine runs synchronously up to the first yield.
        /// </summary>
        private IEnumerator corInitFurnits(Action cb) {
            var equipedDataList = ItemDataListManager.Instance.GetEquipedFurnitureList();

            for (int i = 0; i < equipedDataList.Count; ++i) {
                var equipFunitData = equipedDataList[i];

                // currItemNo and currItemId are borrowed as temporaries here and reset to -1 after
                // each item.
                currItemNo = equipFunitData.No;
                currItemId = equipFunitData.Id;

                var prefab    = ItemDataBase.Instance.GetItemParam(currItemNo).prefab;
                var furniture  = Instantiate(prefab).GetComponent<Furniture>();
                furniture.Init(currItemId);
                furniture.transform.position = new Vector3(equipFunitData.px, equipFunitData.py, equipFunitData.pz);
                furniture.transform.rotation = Quaternion.AngleAxis(equipFunitData.yRot, Vector3.up);
                furniture.transform.SetParent(furnitureParent);
                // Restored items go straight into the equipped list, which is where RemoveItem
                // later looks them up.
                equipedFunitList.Add(furniture);

                currFurniture = null;
                currItemNo    = -1;
                currItemId    = -1;
                yield return null;
            }

            
            cb();
        }
        /// <summary>
        /// Same restore flow as corInitFurnits, for carpets under carpetParent.
        /// </summary>
        private IEnumerator corInitCarpet(Action cb) {
            var equipedDataList = ItemDataListManager.Instance.GetEquipedCarpetList();

            for (int i = 0; i < equipedDataList.Count; ++i) {
                var equipCarpetData = equipedDataList[i];

                currItemNo = equipCarpetData.No;
                currItemId = equipCarpetData.Id;

                var prefab    = ItemDataBase.Instance.GetItemParam(currItemNo).prefab;
                var carpet    = Instantiate(prefab).GetComponent<Carpet>();
                carpet.Init(currItemId);
                carpet.transform.position = new Vector3(equipCarpetData.px, equipCarpetData.py, equipCarpetData.pz);
                carpet.transform.rotation = Quaternion.AngleAxis(equipCarpetData.yRot, Vector3.up);
                carpet.transform.SetParent(carpetParent);
                equipedCarpetList.Add(carpet);

                currCarpet = null;
                currItemNo    = -1;
                currItemId    = -1;
                yield return null;
            }

            cb();
        }
        /// <summary>
        /// Entry point for placing an item; a type other than Hat, Furniture or Carpet leaves
        /// curMode unchanged and opens nothing, though the ids are still stored.
        /// </summary>
        public void readyPutItem(int no, int id) {
            var i = ItemDataBase.Instance.GetItemParam(no); 
            currItemNo = no;
            currItemId = id;
            if (i.type == ItemDataBase.Type.Hat) {
                curMode = Mode.Hat;
                readyPutHat();
            } else if (i.type == ItemDataBase.Type.Furniture) {
                curMode = Mode.Furniture;
                readyPutFurniture();
            } else if (i.type == ItemDataBase.Type.Carpet) {
                curMode = Mode.Carpet;
                readyPutCarpet();
            }
        }

        private void readyPutHat() {
            itemPutUI.Setup(Mode.Hat);
            // A refused furniture placement that was cancelled leaves the decide button disabled.
            itemPutUI.SetInteractableDecideBtn(true);
            itemPutUI.SetActive(true);
            // isNext true asks the population for the pen after currPenId.
            setCursor(true);
        }
        /// <summary>
        /// Unequips by type: hats return to stock through removeHat, furniture and carpets leave
        /// their equipped lists, are set to Stock and destroyed, and BackGround does nothing. The
        /// current ids are cleared afterwards.
        /// </summary>
        public void RemoveItem(int no, int id) {
            currItemNo = no;
            currItemId = id;

            var type = ItemDataManager.Instance.GetTypeFromNo(no);
            if (type == ItemDataBase.Type.Hat) {
                removeHat(currItemId, true);
            } else if (type == ItemDataBase.Type.Furniture) {
                removeFurniture();
            } else if (type == ItemDataBase.Type.Carpet) {
                removeCarpet();
            } else if (type == ItemDataBase.Type.BackGround) {
            }
            currItemNo = -1;
            currItemId = -1;
        }
        /// <summary>
        /// A dead pen's hat returns to stock; otherwise only the hat object is destroyed and the
        /// saved hat data is kept. The cursor then moves on if hat placing is open.
        /// </summary>
        public void OnPenNotActive(Penguin pen) {
            //市民を死なせちゃったとき
            if (pen.IsDead) {
                RemoveHat(pen.OwnData.ItemId);
            } else {
                removeHat(pen.OwnData.ItemId, false);
            }
            resetCursor(pen);
        }
        private void removeFurniture() {
            // First throws if the id is not in the equipped list, so only an item equipped in this
            // scene can be removed.
            currFurniture = equipedFunitList.First(f => f.Id == currItemId);
            equipedFunitList.Remove(currFurniture);
            ItemDataListManager.Instance.ChangeState(currItemId, ItemDataManager.State.Stock);
            destroyCurrFurniture();
        }
        private void removeCarpet() {
            currCarpet = equipedCarpetList.First(f => f.Id == currItemId);
            equipedCarpetList.Remove(currCarpet);
            ItemDataListManager.Instance.ChangeState(currItemId, ItemDataManager.State.Stock);
            destroyCurrCarpet();
        }
        /// <summary>
        /// Asks the population for the pen before or after currPenId; when none comes back, placing
        /// ends. The cursor is parented to the pen and raised by CursorHeight, so it follows the
        /// pen.
        /// </summary>
        private void setCursor(bool isNext) {
            var pen = population.PickupPen(currPenId, isNext);
            if (pen == null) {
                close();
                return;
            }
            cursor.SetActive(true);
            currPenId = pen.OwnData.Id;
            cursorTran.SetParent(pen.transform);
            cursorTran.localPosition = Vector3.up * CursorHeight;
        }
        private void onMoveCursor(bool isNext) {
            setCursor(isNext);
        }
        /// <summary>
        /// Moves the cursor to the next pen only while hat placing is open; other modes ignore pen
        /// changes.
        /// </summary>
        private void resetCursor(Penguin pen) {
            if (!itemPutUI.IsActive || curMode != Mode.Hat) {
                return;
            }
            setCursor(true);
        }
        private void readyPutFurniture() {
            itemPutUI.Setup(Mode.Furniture);
            itemPutUI.SetActive(true);

            var prefab    = ItemDataBase.Instance.GetItemParam(currItemNo).prefab;
            // The new instance stays unparented until decided; PickUp puts it in the state the
            // check loop and drag handling require.
            currFurniture = Instantiate(prefab).GetComponent<Furniture>();
            currFurniture.Init(currItemId);
            currFurniture.PickUp();
            checkFurnitureRoutine = StartCoroutine(corCheckFurniture());
        }
        private void readyPutCarpet() {
            // Furniture mode makes the UI's next and prev buttons send rotation callbacks, which
            // onRotateItem applies to the carpet because curMode is Carpet.
            itemPutUI.Setup(Mode.Furniture);
            itemPutUI.SetActive(true);

            var prefab    = ItemDataBase.Instance.GetItemParam(currItemNo).prefab;
            currCarpet    = Instantiate(prefab).GetComponent<Carpet>();
            currCarpet.Init(currItemId);
            currCarpet.PickUp();
            checkCarpetRoutine = StartCoroutine(corCheckCarpet());
        }
        /// <summary>
        /// Loops while the furniture stays picked up, rechecking every 0.06 s; equip and cancel
        /// also stop it explicitly.
        /// </summary>
        private IEnumerator corCheckFurniture() {
            while (currFurniture.CurState == Furniture.State.PickUp) {
                checkFurnitureCollision();
                yield return wait;
            }
        }
        private IEnumerator corCheckCarpet() {
            while (currCarpet.CurState == Carpet.State.PickUp) {
                checkCarpetPosition();
                yield return wait;
            }
        }
        /// <summary>
        /// Ignores drags unless a furniture or carpet item is picked up, e.g. during hat mode or
        /// after Fix.
        /// </summary>
        private void onMoveItem(Vector2 deltaPos) {
            if (curMode == Mode.Furniture) {
                if (currFurniture == null) { return; }
                if (currFurniture.CurState != Furniture.State.PickUp) { return; }
                currFurniture.Move(deltaPos * CoefFunitSpeed);
            } else if (curMode == Mode.Carpet) {
                if (currCarpet == null) { return; }
                if (currCarpet.CurState != Carpet.State.PickUp) { return; }
                currCarpet.Move(deltaPos * CoefFunitSpeed);
            }
        }
        private void onRotateItem(bool isRight) {
            // Right turns by -15° about the up axis, and multiplying on the right applies it in
            // the item's local frame; four right presses from 0° give a yaw of 300°.
            var deg=  isRight ? -DeltaRotDeg : DeltaRotDeg;
            var rot = Quaternion.AngleAxis(deg, Vector3.up);
            if (curMode == Mode.Furniture) {
                currFurniture.transform.rotation *= rot;
            } else if (curMode == Mode.Carpet) {
                currCarpet.transform.rotation *= rot;
            }
        }
        private void checkFurnitureCollision() {
            // Overlap, or a position over 20 units from the world origin, refuses placement; (15,
            // 0, 15) has magnitude ≈21.2 and is refused.
            var isCollisionExist = currFurniture.CheckCollision();
            if (currFurniture.MTran.position.magnitude > 20f) {
                isCollisionExist = true;
            }
            var mat = isCollisionExist ? matNg: matOk;
            currFurniture.SetMaterial(mat);
            itemPutUI.SetInteractableDecideBtn(!isCollisionExist);
        }
        private void checkCarpetPosition() {
            var isOutOfRange = false;
            // Carpets get no overlap check and are limited only by distance, within a 21-unit
            // radius.
            if (currCarpet.MTran.position.magnitude > 21f) {
                isOutOfRange = true;
            }
            var mat = isOutOfRange ? matNg: matOk;
            currCarpet.SetMaterial(mat);
            itemPutUI.SetInteractableDecideBtn(!isOutOfRange);
        }
        private void onDecide() {
            if (curMode == Mode.Hat) {
                equipHat();
            }
            else if (curMode == Mode.Furniture) { equipFurniture(); }
            else if (curMode == Mode.Carpet)    { equipCarpet(); }
        }
        /// <summary>
        /// Hides and unparents the cursor first, so it is cleared even when the pen is missing; a
        /// missing pen logs an error and ends placing without saving.
        /// </summary>
        private void equipHat() {
            closeCursor();
            var pen = population.SelectPen(currPenId);
            if (pen == null) {
                Debug.LogError("この世にいないペンギンに対し帽子をつけようとしている。");
                close();
                return;
            }
            // The list manager then records the pen id and marks the item equipped.
            SetHat(currItemId, currItemNo, pen, true);

            var inst = ItemDataListManager.Instance;
            inst.UpdateHatPenId(currItemId, currPenId);
            ItemDataListManager.Instance.ChangeState(currItemId, ItemDataManager.State.Equip);
            close();
        }
        /// <summary>
        /// Builds the hat from the No's prefab, gives it the id and hands it to the pen, with
        /// isSave passed through unchanged; InitPos runs after the pen has taken it.
        /// </summary>
        public void SetHat(int id, int no, Penguin pen, bool isSave) {
            var prefab    = ItemDataBase.Instance.GetItemParam(no).prefab;
            var hat       = Instantiate(prefab).GetComponent<Hat>();
            hat.Init(id);
            pen.SetHat(hat, isSave);
            hat.InitPos();
        }
        public void RemoveHat(int itemId) {
            removeHat(itemId, true);
        }
        /// <summary>
        /// isCtrlData false only destroys the hat object, and true also clears the pen's hat id and
        /// returns the item to stock. An id of -1 means no hat; a pen that cannot be found skips
        /// the object part but still updates the data.
        /// </summary>
        private void removeHat(int itemId, bool isCtrlData) {
            if (itemId == -1) { return; }
            var inst   = ItemDataListManager.Instance;
            var penId  = inst.GetPenIdFromHat(itemId);
            var pen    = population.SelectPen(penId);

            if (pen != null) {
                var hat    = pen.GetHatToRemove();
                Destroy(hat.gameObject);
                hat = null;
                if (isCtrlData) {
                    pen.SetHatId(-1, true);
                }
            }
            if (isCtrlData) {
                inst.ChangeState(itemId, ItemDataManager.State.Stock);
            }
        }
        private void equipFurniture() {
            //家具の家置き
            StopCoroutine(checkFurnitureRoutine);
            currFurniture.Fix();
            currFurniture.transform.SetParent(furnitureParent);
            equipedFunitList.Add(currFurniture);

            var inst = ItemDataListManager.Instance;
            // Saves world position and only the Y euler angle, matching how corInitFurnits
            // restores it.
            inst.UpdateFurniturePosition(currItemId, currFurniture.transform.position, currFurniture.transform.rotation.eulerAngles.y);
            ItemDataListManager.Instance.ChangeState(currItemId, ItemDataManager.State.Equip);
            currFurniture = null;
            close();
        }
        private void equipCarpet() {
            //カーペットの家置き
            StopCoroutine(checkCarpetRoutine);
            currCarpet.Fix();
            currCarpet.transform.SetParent(carpetParent);
            equipedCarpetList.Add(currCarpet);

            var inst = ItemDataListManager.Instance;
            inst.UpdateCarpetPosition(currItemId, currCarpet.transform.position, currCarpet.transform.rotation.eulerAngles.y);
            ItemDataListManager.Instance.ChangeState(currItemId, ItemDataManager.State.Equip);
            currCarpet = null;
            close();
        }
        /// <summary>
        /// Cancelled furniture and carpets were never added to the equipped lists, so destroying
        /// them is enough before close ends the session.
        /// </summary>
        private void onCancel() {
            if (curMode == Mode.Hat) {
                closeCursor();
            } else if (curMode == Mode.Furniture) {
                StopCoroutine(checkFurnitureRoutine);
                destroyCurrFurniture();
            } else if (curMode == Mode.Carpet) {
                StopCoroutine(checkCarpetRoutine);
                destroyCurrCarpet();
            }
            close();
        }
        private void destroyCurrFurniture() {
            Destroy(currFurniture.gameObject);
            currFurniture = null;
        }
        private void destroyCurrCarpet() {
            Destroy(currCarpet.gameObject);
            currCarpet = null;
        }
        private void closeCursor() {
            cursor.SetActive(false);
            cursor.ResetParent();
        }
        /// <summary>
        /// Clears the session before raising cbEnd, so listeners see no current item.
        /// </summary>
        private void close() {
            currItemNo = -1;
            currItemId = -1;
            currPenId  = -1;
            curMode    = Mode.None;
            cbEnd();
            itemPutUI.SetActive(false);
        }
        /// <summary>
        /// None is -1, so Hat is 0 and an uninitialized Mode field reads as Hat.
        /// </summary>
        public enum Mode
        {
            None = -1,
            Hat,
            Furniture,
            Carpet
        }
    }
}

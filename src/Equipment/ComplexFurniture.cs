/*
 * A furniture piece whose collision is made of several box colliders instead of one. Init records
 * each box's half-extents while the collider transform is briefly unrotated, so the extents are
 * sizes along the local axes. CheckCollision tests each box in world space with Physics.CheckBox
 * against the penguin and furniture layers and stops at the first hit. Trigger toggling on pickup
 * and placement applies to every box.
 */
using CommonBratalia;
using HomeScene;
using UnityEngine;
using UnityEngine.UI;

namespace Equipment {
public class ComplexFurniture : Furniture {

    [SerializeField]
    private BoxCollider[] boxColliders;
    private Vector3[] halfExtents;

    public override void Init (int id) {
        mTran = transform;
        mTran.position = Vector3.zero;
        mTran.rotation = Quaternion.identity;

        //剛体つける
        Rigidbody rigidBody = colTran.gameObject.AddComponent<Rigidbody> ();
        rigidBody.isKinematic = true;

        //extents登録して当たり判定を無効に
        halfExtents = new Vector3[boxColliders.Length];
        Quaternion rot = colTran.rotation;
        // Bounds are aligned to the world axes, so reading them under a rotation would give an
        // enlarged box; with the rotation reset they match the colliders' own sizes.
        colTran.rotation = Quaternion.identity;

        for (int i = 0; i < boxColliders.Length; i++) {
            halfExtents[i] = boxColliders[i].bounds.extents;
        }
        colTran.rotation = rot;

        this.id = id;
        matDefault = mRenderer.sharedMaterial;
    }

    protected override void colliderIsTrigger (bool isTrigger) {
        for (int i = 0; i < boxColliders.Length; i++) {
            boxColliders[i].isTrigger = isTrigger;
        }
    }

    public override bool CheckCollision () {

        //置かれている時以外はあたりはずせー！
        if (CurState != State.PickUp) {
            Debug.LogError ("ピックアップされてなかよ");
        }

        //レイヤーマスク

        //メガ色々変更してもいいように
        int mask = 1 << (int)HomeSetting.ObjectLayer.Penguin | 1 << (int)HomeSetting.ObjectLayer.Furniture;
        bool result = false;
        for (int i = 0; i < boxColliders.Length; i++) {
            if (Physics.CheckBox (
                colTran.TransformPoint (boxColliders[i].center), halfExtents[i], colTran.rotation, mask, QueryTriggerInteraction.Ignore)) {
                result = true;
                break;
            }
        }

        return result;
    }

}
}

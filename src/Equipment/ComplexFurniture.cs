using CommonBratalia;
using HomeScene;
using UnityEngine;
using UnityEngine.UI;

namespace Equipment {
public class ComplexFurniture : Furniture {

    [SerializeField]
    private BoxCollider[] boxColliders;
    /// <summary>
    /// One half-extent per collider, in the same order as boxColliders.
    /// </summary>
    private Vector3[] halfExtents;

    public override void Init (int id) {
        mTran = transform;
        mTran.position = Vector3.zero;
        mTran.rotation = Quaternion.identity;

        //剛体つける
        Rigidbody ridBody = colTran.gameObject.AddComponent<Rigidbody> ();
        ridBody.isKinematic = true;

        //extents登録して当たり判定を無効に
        halfExtents = new Vector3[boxColliders.Length];
        Quaternion rot = default (Quaternion);
        rot = colTran.rotation;
        // Extents are read with rotation cleared because bounds are world axis-aligned; a rotated
        // box would give inflated extents to CheckBox.
        colTran.rotation = Quaternion.identity;

        for (int i = 0; i < boxColliders.Length; i++) {
            halfExtents[i] = boxColliders[i].bounds.extents;
        }
        colTran.rotation = rot;

        this.id = id;
        matDefault = mRenderer.sharedMaterial;
    }

    protected override void colliderIsTrigger (bool isTriger) {
        for (int i = 0; i < boxColliders.Length; i++) {
            boxColliders[i].isTrigger = isTriger;
        }
    }

    public override bool CheckCollision () {

        //置かれている時以外はあたりはずせー！
        if (CurState != State.PickUp) {
            Debug.LogError ("ピックアップされてなかよ");
        }

        //レイヤーマスク

        //メガ色々変更してもいいように
        int mask = 1 << 8 | 1 << 10;
        bool result = false;
        for (int i = 0; i < boxColliders.Length; i++) {
            bool b = Physics.CheckBox (
                colTran.TransformPoint (boxColliders[i].center), halfExtents[i], colTran.rotation, mask, QueryTriggerInteraction.Ignore);
            if (b) {
                result = true;
                break;
            }
        }

        return result;
    }

}
}

/*
 * Base behavior for furniture that is picked up, moved on the floor plane and placed. Init resets
 * the transform, adds a kinematic rigidbody to the collider object, and caches the box half-extent
 * and the original material. PickUp turns the collider into a trigger and Move shifts the piece
 * along x and z. CheckCollision tests the box, capsule or sphere shape against the penguin and
 * furniture layers, and Fix restores the solid collider and the default material. Only the first
 * assigned collider type is used, checked box before capsule before sphere.
 */
using CommonBratalia;
using HomeScene;
using UnityEngine;
using UnityEngine.UI;

namespace Equipment {
public class Furniture : MonoBehaviour {

    /// <summary>
    /// Set only in Init, so MTran is null before Init runs.
    /// </summary>
    protected Transform mTran;

    [SerializeField]
    protected Transform colTran;
    [SerializeField]
    protected MeshRenderer mRenderer;
    [SerializeField]
    private BoxCollider boxCollider;
    [SerializeField]
    private CapsuleCollider capsuleCollider;
    [SerializeField]
    private SphereCollider sphereCollider;

    //デフォdfメもふ
    protected Material matDefault;

    //デフォ2のメモリ
    protected Material matDefaultOption;

    /// <summary>
    /// Filled only when a box collider exists, and measured unrotated in Init.
    /// </summary>
    private Vector3 halfExtent;
    protected int id;

    public Transform MTran {
        get {
            return mTran;
        }
    }
    public State CurState {
        get;
        private set;
    }

    public int Id {
        get {
            return id;
        }
    }

    public enum State {
        None = 0,
        Fixed = 1,
        PickUp = 2,
    }

    public virtual void Init (int id) {
        mTran = transform;
        mTran.position = Vector3.zero;
        mTran.rotation = Quaternion.identity;

        //剛体つける
        Rigidbody rigidBody = colTran.gameObject.AddComponent<Rigidbody> ();
        // Kinematic, so the body is not pushed by physics.
        rigidBody.isKinematic = true;

        if (boxCollider != null) {
            //extents登録して当たり判定を無効に
            Quaternion rot = colTran.rotation;
            colTran.rotation = Quaternion.identity;
            halfExtent = boxCollider.bounds.extents;
            colTran.rotation = rot;
        }

        this.id = id;
        matDefault = mRenderer.sharedMaterial;
    }

    public void SetDefaultMat (Material mat) {
        matDefaultOption = mat;
    }

    /// <summary>
    /// マテリアルとっかえるぜ
    /// </summary>
    public void SetMaterial (Material mat) {

        // Reading Renderer.material creates a per-object instance on first access, so the
        // comparison is against that instance.
        if (mRenderer.material == mat)
            return;
        mRenderer.material = mat;
    }

    private void setDefaultMat () {
        // A material given through SetDefaultMat takes precedence over the one captured in Init.
        mRenderer.material = matDefaultOption != null ? matDefaultOption : matDefault;
    }

    /// <summary>
    /// 移動
    /// </summary>
    public void Move (Vector2 addVector) {
        // The 2D input maps x to world x and y to world z, so the height never changes.
        Vector3 addV3 = new Vector3 ();
        addV3.x = addVector.x;
        addV3.y = 0;
        addV3.z = addVector.y;
        mTran.position += addV3;
    }

    /// <summary>
    /// 持ち上げたとき
    /// </summary>
    public void PickUp () {
        colliderIsTrigger (true);
        CurState = State.PickUp;
    }

    /// <summary>
    /// 置いた時
    /// </summary>
    public void Fix () {
        CurState = State.Fixed;
        colliderIsTrigger (false);
        setDefaultMat ();
    }

    protected virtual void colliderIsTrigger (bool isTrigger) {

        if (boxCollider != null) {
            boxCollider.isTrigger = isTrigger;
        } else if (capsuleCollider != null) {
            capsuleCollider.isTrigger = isTrigger;
        } else if (sphereCollider != null) {
            sphereCollider.isTrigger = isTrigger;
        }
    }

    /// <summary>
    /// Logs an error but still runs when the piece is not picked up, and returns false when no
    /// collider is assigned.
    /// </summary>
    public virtual bool CheckCollision () {
        //置かれている時以外はあたりはずせー！
        if (CurState != State.PickUp) {
            Debug.LogError ("ピックアップされてなかよ");
        }

        //レイヤーマスク
        //メガ色々変更してもいいように
        int mask = 1 << (int)HomeSetting.ObjectLayer.Penguin | 1 << (int)HomeSetting.ObjectLayer.Furniture;
        bool result = false;

        if (boxCollider != null) {
            result = checkBox (mask);
        } else if (capsuleCollider != null) {
            result = checkCapsule (mask);
        } else if (sphereCollider != null) {
            result = checkSphere (mask);
        }

        return result;
    }

    private bool checkBox (int layermask) {
        // Uses the extent captured in Init with the current rotation, so the test box turns with
        // the collider.
        return Physics.CheckBox (colTran.TransformPoint (boxCollider.center), halfExtent, colTran.rotation, layermask, QueryTriggerInteraction.Ignore);
    }

    private bool checkCapsule (int layermask) {
        // The end points are the centres of the end spheres, along the collider's direction.
        Vector3 half = Vector3.zero;
        // For example, height 2 and radius 0.5 give an offset of 0.5 along the axis, so the two
        // end spheres span the full height of 2.
        half[capsuleCollider.direction] = capsuleCollider.height / 2 - capsuleCollider.radius;
        return Physics.CheckCapsule (
            colTran.TransformPoint (capsuleCollider.center - half),
            colTran.TransformPoint (capsuleCollider.center + half),
            capsuleCollider.radius, layermask, QueryTriggerInteraction.Ignore);
    }

    private bool checkSphere (int layermask) {
        return Physics.CheckSphere (colTran.TransformPoint (sphereCollider.center),
            sphereCollider.radius, layermask, QueryTriggerInteraction.Ignore);
    }

}
}

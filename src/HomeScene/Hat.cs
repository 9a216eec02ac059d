/*
 * Holds a hat's id. For the plane type, it turns the hat to face the camera direction every second
 * frame; the dimentional type is never rotated.
 */
using UnityEngine;

namespace HomeScene
{
    public class Hat : MonoBehaviour
    {
        [SerializeField]
        private Type type = Type.plane;

        public int Id { get {return id;} }

        private Transform mTran;
        const int billboardInterval = 2;

        int id;

        private enum Type
        {
            plane,
            dimentional,
        }

        public void Init(int id)
        {
            this.id = id;
                // Update uses this cached transform, so Init must run before the first frame.
                mTran = gameObject.transform;
        }

        public void InitPos()
        {
            // Resets the hat to its parent's origin with no local rotation.
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

        private void Update()
        {
            if (type == Type.plane)
            {
                // The modulo of 2 runs the turn only on even frames.
                if (Time.frameCount % billboardInterval == 0)
                {
                    var mTranRot = mTran.rotation;
                    var mTranRotEuler = mTranRot.eulerAngles;

                    // Does nothing when the Euler angles read exactly x 90 and y 180.
                    if (mTranRotEuler.x == 90f)
                    {
                        if (mTran.rotation.eulerAngles.y == 180f)
                        { 
                            return;
                        }
                    }

                    // Points the forward axis at world -z, then tilts the hat 90° about its local
                    // x axis.
                    mTran.LookAt(mTran.position + Vector3.back);
                    mTran.localRotation *= Quaternion.Euler(90, 0, 0);
                }
            }
        }
    }
}

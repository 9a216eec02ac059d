/*
 * When the hat starts, its local rotation is reset for a Penguin01 parent. Other types and hats
 * without a Penguin are left as they are.
 */
using UnityEngine;
using CommonBratalia.PoolDefine;

namespace HomeScene
{
    public class HatRotFixer : MonoBehaviour
    {
        private void Start()
        {
            var parentPen = GetComponentInParent<Penguin>();
            if (parentPen != null)
            {
                var mTran = transform;

                switch(parentPen.MyType)
                {
                    case PooledObjType.Penguin01:
                        {
                            Vector3 v = new Vector3(1, 1, 1);
                            float angle = 0;
                            // An angle of 0 about any axis gives the identity rotation, so the hat
                            // lines up with its parent.
                            mTran.localRotation = Quaternion.AngleAxis(angle, v);
                            break;
                        }
                }
            }
        }
    }
}

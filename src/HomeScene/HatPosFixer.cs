/*
 * When the hat starts, it shifts its local position by an offset picked from the type of the
 * nearest Penguin above it.
 */
using UnityEngine;
using CommonBratalia.PoolDefine;

namespace HomeScene
{
    public class HatPosFixer : MonoBehaviour
    {
        [SerializeField] private Vector3 addPosEgg = new Vector3(0,0,0);
        [SerializeField] private Vector3 addPosChild = new Vector3(0,0,0);
        [SerializeField] private Vector3 addPosAdult = new Vector3(0,0,0);

        private void Start()
        {
            // Also finds a Penguin on this object itself. Without one, the position is left
            // unchanged.
            var parentPen = GetComponentInParent<Penguin>();
            if (parentPen != null)
            {
                // Penguin01 takes the egg offset, Penguin02 the child offset and Penguin03 the
                // adult offset. Other types get no offset.
                switch(parentPen.MyType)
                {
                    case PooledObjType.Penguin01:
                        // The offset is added to the current position, and Start runs once, so it
                        // is applied a single time.
                        transform.localPosition += addPosEgg;
                        break;
                    case PooledObjType.Penguin02:
                        transform.localPosition += addPosChild;
                        break;
                    case PooledObjType.Penguin03:
                        transform.localPosition += addPosAdult;
                        break;
                }
            }
        }
    }
}

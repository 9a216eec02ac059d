/*
 * Connects HomeTouchManager's long-touch callbacks to one Attractor. A long touch shows the marker
 * and drags it, and releasing the touch drops and hides it.
 */
using UnityEngine;

namespace HomeScene
{
    public class AttractorManager : MonoBehaviour
    {
        [SerializeField]
        private Attractor attractor = null;

        public void Init()
        {
            attractor.Init();

            var touchmanager = HomeTouchManager.Instance;
            // Plain assignment replaces any callbacks that were set on the touch manager before.
            touchmanager.cbLongTouchBegin = OnBeginAttract;
            touchmanager.cbLongTouchMove = OnMoveAttract;
            touchmanager.cbLongTouchEnd = OnEndAttract;
        }

        public void OnBeginAttract(Vector3 pos) { attractor.MoveBegin(pos); attractor.RenderEnable(true); }
        public void OnMoveAttract(Vector3 pos) { attractor.Move(pos); }
        public void OnEndAttract() { attractor.MoveEnd(); attractor.RenderEnable(false); }
    }
}

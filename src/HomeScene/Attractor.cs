/*
 * Moves a hidden ground marker while a touch is dragged. Init must run first, because every other
 * method uses the transform and renderer it caches. A drag is one MoveBegin call, any number of
 * Move calls and then one MoveEnd call.
 */
using UnityEngine;

namespace HomeScene
{
    public class Attractor : MonoBehaviour
    {
        private Transform mTran;
        private MeshRenderer meshRenderer;
        private Vector3 moveVec = Vector3.zero;

        public void Init()
        {
            mTran = transform;

            meshRenderer = GetComponent<MeshRenderer>();
            meshRenderer.enabled = false;
        }

        public void RenderEnable(bool isEnable)
        {
            meshRenderer.enabled = isEnable;
        }

        public void MoveBegin(Vector3 pos)
        {
            // The marker stays on the Attractor layer only between MoveBegin and MoveEnd.
            gameObject.layer = (int)HomeSetting.ObjectLayer.Attractor;
            move(pos);
        }

        public void Move(Vector3 pos)
        {
            move(pos);
        }

        /// <summary>
        /// Keeps only x and z of the input and pins the height to 0, so a touch point at (3, 5, 7)
        /// puts the marker at (3, 0, 7).
        /// </summary>
        private void move(Vector3 pos)
        {
            moveVec.x = pos.x;
            moveVec.y = 0f;
            moveVec.z = pos.z;
            mTran.position = moveVec;
        }

        public void MoveEnd()
        {
            gameObject.layer = (int)HomeSetting.ObjectLayer.Default;
            // Keeps the last dragged x and z and lifts the marker to height 2.
            moveVec.x = mTran.position.x;
            moveVec.y = 2f;
            moveVec.z = mTran.position.z;
            mTran.position = moveVec;
        }
    }
}

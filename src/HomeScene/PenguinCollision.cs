/*
 * Forwards Unity collision events to an optional callback and passes touch bounces to the
 * PenguinBehavior given in Init, which must run before BoundByTouch.
 */
using System;
using UnityEngine;
using CommonBratalia.PoolDefine;

namespace HomeScene
{
    public class PenguinCollision : MonoBehaviour
    {
        /// <summary>
        /// Left null, collisions are ignored.
        /// </summary>
        public Action<Collision> cbOnCollisionEnter;
        PenguinBehavior penguinBehavior;
        public void Init(PenguinBehavior penguinBehavior)
        {
            this.penguinBehavior = penguinBehavior;
        }
        #region GameObjectMethod
        public void BoundByTouch()
        {
            penguinBehavior.BoundByTouch();
        }
        void OnCollisionEnter(Collision collision)//  トリガ衝突時 ->  OnTriggerEnter
        {
            if (cbOnCollisionEnter != null)
                cbOnCollisionEnter(collision);
        }
        #endregion
    }
}

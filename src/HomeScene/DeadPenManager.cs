/*
 * Spawns DeadPen instances from a prefab. The two create methods differ only in whether the
 * spawned pen reports its final rise through the callback stored by Init.
 */
using CommonBratalia;
using System;
using UnityEngine;

namespace HomeScene
{
    public class DeadPenManager : MonoBehaviour
    {
        [SerializeField]
        private DeadPen deadPenPrefab = null;

        private Action<PenguinData, Vector3> cbRised;

        /// <summary>
        /// Must run before CreateDeadPenReincarnation, or that method hands the pen a null
        /// callback.
        /// </summary>
        public void Init(Action<PenguinData, Vector3> cbRised)
        {
            this.cbRised = cbRised;
        }

        public void CreateDeadPen(Vector3 pos, PenguinData penguinData)
        {
            var deadPen = Instantiate(deadPenPrefab);
            // The null callback makes this pen fade out without notifying anyone.
            deadPen.Init(pos, penguinData, null);
        }

        public void CreateDeadPenReincarnation(Vector3 pos, PenguinData penguinData)
        {
            var deadPen = Instantiate(deadPenPrefab);
            deadPen.Init(pos, penguinData, cbRised);
        }
    }
}

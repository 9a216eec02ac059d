using UnityEngine;

using CommonBratalia;

namespace World
{
    public class WorldSnow : WorldBase
    {
        /// <summary>
        /// 60 particles, spawned at a height of 28 within a radius of 36.39.
        /// </summary>
        protected override int   ParticleCount  { get { return 6*10; } }
        protected override float SpawnPosY      { get { return 28f; } }
        protected override float SpawnRadius    { get { return 36.39f; } }
        protected override string MeshName      { get { return "MeshSnow"; } }

        public override void Init()
        {
            // Snow only starts in daytime; at night Init does nothing, and nothing
            // starts it later.
            if(!OneDayTimeManager.Instance.IsDay())
            {
                return;
            }
            StartCoroutine(corInit());
        }
    }
}

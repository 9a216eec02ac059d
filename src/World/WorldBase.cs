/*
 * Start takes the child named by MeshName as a hidden template and calls Init. Init's coroutine
 * clones the template ParticleCount times under this object, one clone every 0.1 s, each placed by
 * randomSpawnPos and added to particleList. Update then moves every clone down by fallSpeed per
 * second and sends any clone below y = 0 back up; subclasses only supply the four abstract values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using CommonBratalia;

namespace World
{
    /// <summary>
    /// 空から降る粒の基底。子のMeshNameオブジェクトをひな形にParticleCount個を上空に生成し、
    /// 地面より下に落ちた粒は上空のランダム位置に戻す。
    /// </summary>
    public abstract class WorldBase : MonoBehaviour
    {
        protected abstract int    ParticleCount { get; }
        protected abstract float  SpawnPosY     { get; }
        protected abstract float  SpawnRadius   { get; }
        protected abstract string MeshName      { get; }

        /// <summary>落下速度（毎秒）</summary>
        [SerializeField] private float fallSpeed = 3f;
        /// <summary>ひな形（子のMeshNameオブジェクト）</summary>
        private GameObject meshObj;
        private List<Transform> particleList = new List<Transform>();
        /// <summary>一個ずつ間をあけて生成する</summary>
        private WaitForSeconds spawnWait = new WaitForSeconds(0.1f);

        void Start()
        {
            meshObj = transform.Find(MeshName).gameObject;
            meshObj.SetActive(false);
            Init();
        }

        /// <summary>
        /// Each call starts another coroutine, and particleList is never cleared, so a second call
        /// adds ParticleCount more particles.
        /// </summary>
        public virtual void Init()
        {
            StartCoroutine(corInit());
        }

        /// <summary>
        /// 粒の生成
        /// </summary>
        protected IEnumerator corInit()
        {
            for (int i = 0; i < ParticleCount; i++)
            {
                var tran = Instantiate(meshObj, transform).transform;
                tran.position = randomSpawnPos();
                tran.gameObject.SetActive(true);
                particleList.Add(tran);
                yield return spawnWait;
            }
        }

        void Update()
        {
            var fall = Vector3.down * fallSpeed * Time.deltaTime;
            for (int i = 0; i < particleList.Count; i++)
            {
                var tran = particleList[i];
                tran.position += fall;
                if (tran.position.y < 0f)
                {
                    tran.position = randomSpawnPos();
                }
            }
        }

        /// <summary>
        /// 上空の半径SpawnRadiusの円内のランダム位置
        /// </summary>
        private Vector3 randomSpawnPos()
        {
            var ran = RandomManager.Instance;
            float angle = ran.FloatRandomRange(0f, Mathf.PI * 2f);
            // The square root spreads points evenly by area: a draw of 0.25 gives half of
            // SpawnRadius, so the inner half-radius disc, a quarter of the area, gets a quarter of
            // the points. X and Z are world values around the origin, not this object's position.
            float radius = SpawnRadius * Mathf.Sqrt(ran.FloatRandomRange(0f, 1f));
            return new Vector3(Mathf.Cos(angle) * radius, SpawnPosY, Mathf.Sin(angle) * radius);
        }
    }
}

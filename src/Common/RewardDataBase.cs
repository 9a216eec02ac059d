/*
 * Holds reward definitions set in the inspector. Fixed rewards are returned as they are, while the
 * B, A and S rarity lists each yield one reward drawn at random. A draw fills a 100-slot pool:
 * each entry takes as many slots as its perRate, and the entry marked perRate -1 fills the
 * leftover slots. One slot is then picked and all pools are cleared. Init must run before any
 * draw, because the draw uses the filler entries that Init finds.
 */
using System.Collections.Generic;
using System.Linq;
using CommonBratalia;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// 各報酬のデータベース
    /// </summary>
    public class RewardDataBase : SingletonMonoBehaviour<RewardDataBase>
    {
        public enum Type
        {
            Coin,
            Egg,
            Item,
        }

        [Header("OneNormalEgg")]
        [SerializeField] private RewardParam oneNormalEgg;
        [Header("DecidedNormalCoin")]
        [SerializeField] private RewardParam decidedNormalCoin;

        [Header("LoginBonus Confirm")]
        [SerializeField] private RewardParam loginBonusConfirm;
        [Header("LoginBonus Watch Ad")]
        [SerializeField] private RewardParam loginBonusWatchAd;
        
        [Header("ReviewReward")]
        [SerializeField] private RewardParam reviewReward;
        
        [Header("SSShareReward")]
        [SerializeField] private RewardParam ssShareReward;

        [Header("B Rare")]
        [SerializeField] private List<RewardParam> List_B = new List<RewardParam>();
        [Header("A Rare")]
        [SerializeField] private List<RewardParam> List_A = new List<RewardParam>();
        [Header("S Rare")]
        [SerializeField] private List<RewardParam> List_S = new List<RewardParam>();

        private List<RewardParam> poolB = new List<RewardParam>();
        private List<RewardParam> poolA = new List<RewardParam>();
        private List<RewardParam> poolS = new List<RewardParam>();

        private RewardParam outRewardB;
        private RewardParam outRewardA;
        private RewardParam outRewardS;

        public void Init()
        {
            // First throws InvalidOperationException when no entry has perRate -1, so every rarity
            // list needs one such filler entry.
            outRewardB = List_B.First(p => p.perRate == -1);
            outRewardA = List_A.First(p => p.perRate == -1);
            outRewardS = List_S.First(p => p.perRate == -1);
        }

        /// <summary>
        /// Bレアのリストを取得
        /// </summary>
        /// <returns></returns>
        public List<RewardParam> GetListB()
        {
            // Returns the serialized list itself, so any change a caller makes to it alters later
            // draws.
            return List_B;
        }

        /// <summary>
        /// Aレアのリストを取得
        /// </summary>
        /// <returns></returns>
        public List<RewardParam> GetListA()
        {
            return List_A;
        }

        /// <summary>
        /// Sレアのリストを取得
        /// </summary>
        /// <returns></returns>
        public List<RewardParam> GetListS()
        {
            return List_S;
        }

        /// <summary>
        /// Bレア報酬を取得する
        /// </summary>
        /// <returns></returns>
        public RewardParam GetRewardB()
        {
            readyPool(List_B, poolB, outRewardB);
            // Each draw runs fill, pick, clear. clearPool empties all three pools, so no pool
            // carries entries into the next draw.
            var reward = getReward(poolB);
            clearPool();
            return reward;
        }

        /// <summary>
        /// Aレア報酬を取得する
        /// </summary>
        /// <returns></returns>
        public RewardParam GetRewardA()
        {
            readyPool(List_A, poolA, outRewardA);
            var reward = getReward(poolA);
            clearPool();
            return reward;
        }

        /// <summary>
        /// Sレア報酬を取得する
        /// </summary>
        /// <returns></returns>
        public RewardParam GetRewardS()
        {
            readyPool(List_S, poolS, outRewardS);
            var reward = getReward(poolS);
            clearPool();
            return reward;
        }

        /// <summary>
        /// プールをカラにする
        /// </summary>
        private void clearPool()
        {
            if (poolB.Count > 0)
            {
                poolB.Clear();
            }

            if (poolA.Count > 0)
            {
                poolA.Clear();
            }

            if (poolS.Count > 0)
            {
                poolS.Clear();
            }
        }

        /// <summary>
        /// プールを準備する
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pool"></param>
        /// <param name="outParam"></param>
        private void readyPool(List<RewardParam> list, List<RewardParam> pool, RewardParam outParam)
        {
            const int maxpool = 100;

            // ダブらないようにしておく
            pool.Clear();

            for (int i = 0; i < list.Count; i++)
            {
                // -1_perRateな値のものを除外
                if (list[i].perRate == -1)
                {
                    continue;
                }

                // perRateの数だけプールに入れる
                for (int j = 0; j < list[i].perRate; j++)
                {
                    // perRate is a float, so this loop runs ceil(perRate) times: 2.5 adds three
                    // copies and 0 adds none.
                    pool.Add(list[i]);
                }
            }

            // Example: entries with perRate 30 and 20 fill 50 slots, so the filler gets 50 and the
            // pool totals 100. If the rates sum to more than 100, destPoolCount is negative, no
            // filler is added and the pool is longer than 100.
            int destPoolCount = maxpool - pool.Count; // 足りない分
            for (int a = 0; a < destPoolCount; a++)
            {
                pool.Add(outParam);
            }
        }

        /// <summary>
        /// プールからランダムで報酬を抜き出す処理
        /// </summary>
        /// <returns></returns>
        private RewardParam getReward(List<RewardParam> pool)
        {
            RewardParam re = null;
            try
            {
                // The index range is fixed at 0 to 100 rather than taken from pool.Count; an index
                // outside the pool throws and lands in the catch below.
                re = pool[RandomManager.Instance.IntRandomRange(0, 100)];
            }
            catch
            {
                Debug.LogError("プールカウント:" + pool.Count);
                // Any failure in the pick logs the pool size and falls back to the fixed
                // normal-coin reward.
                re = decidedNormalCoin;
            }
            return re;
        }

        /// <summary>
        /// Oneノーマルエッグを取得する
        /// </summary>
        /// <returns></returns>
        public RewardParam GetOneNormalEgg()
        {
            return oneNormalEgg;
        }

        /// <summary>
        /// 決められたノーマルコインを取得する
        /// </summary>
        /// <returns></returns>
        public RewardParam GetDecidedNormalCoin()
        {
            return decidedNormalCoin;
        }

        public RewardParam GetLoginBonus(bool isWatchAd)
        {
            // Watching the ad selects the separate loginBonusWatchAd entry; otherwise the plain
            // confirm reward is returned.
            if(isWatchAd)
            {
                return loginBonusWatchAd;
            }

            return loginBonusConfirm;
        }

        public RewardParam GetReviewReward()
        {
            return reviewReward;
        }

        public RewardParam GetSSShareReward()
        {
            return ssShareReward;
        }

        [System.Serializable]
        public class RewardParam
        {
            public bool isRelease;

            /// <summary>
            /// Serves as both a weight and a marker: a positive value is that many pool slots out
            /// of 100, and -1 marks the list's filler entry.
            /// </summary>
            public float perRate;

            public Type type;

            public MoneyManager.CoinType coinType;

            public RewardPenDnaBase.Type penDnaType;
            public int count;

            public int itemNo;

            public bool isLimitRelease;

            // アイテム取得可能期間
            public ItemDataBase.DateTimeElement beginDate;
            public ItemDataBase.DateTimeElement limitDate;
        }
    }
}

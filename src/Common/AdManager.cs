/*
 * Wraps AdNetwork for video ads. Init starts the network; PlayAdMovie either reports failure at
 * once or shows an ad, and turns the network's start, finish and close callbacks into the four
 * public actions, each given the reward type. The actions are called without null checks, so
 * callers set them before playing, and cbUserClose only when LoginBonus ads are used.
 */
using System;
using UnityEngine;
using Ads;

namespace Common
{
    /// <summary>
    /// 動画広告マネージャ。広告ネットワークの開始・完了・失敗・クローズを報酬タイプつきで伝える。
    /// 広告一回で報酬は一回: AdPresentは再生完了で、LoginBonusはクローズで渡すので、
    /// クローズはLoginBonusの時だけ伝える
    /// </summary>
    public class AdManager : SingletonMonoBehaviour<AdManager> {

        public enum RewardType {
            AdPresent,
            LoginBonus,
        }

        public Action<RewardType> cbStarted;
        public Action<RewardType> cbFinished;
        public Action<RewardType> cbFailed;
        public Action<RewardType> cbUserClose;

        /// <summary>
        /// 再生できる広告があるか（再生中はfalse）
        /// </summary>
        public bool IsReadyAdMovie { get { return AdNetwork.IsReady; } }

        public void Init() {
            AdNetwork.Initialize();
        }

        public void PlayAdMovie(RewardType rewardType) {
            // With no ad ready, cbFailed runs right away and nothing is shown.
            if (!IsReadyAdMovie) {
                cbFailed(rewardType);
                return;
            }
            AdNetwork.Show(
                () => { cbStarted(rewardType); },
                () => { cbFinished(rewardType); },
                () => {
                    // An AdPresent close is dropped here, since its reward already went out
                    // through cbFinished.
                    if (rewardType == RewardType.LoginBonus) {
                        cbUserClose(rewardType);
                    }
                });
        }
    }
}

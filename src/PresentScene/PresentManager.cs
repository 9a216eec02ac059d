/*
 * Runs the three-choice present screen. Setup decides the user's reward and two others before any
 * click. The first click gives the user's reward to the clicked button and the other two, ordered
 * by perRate in a random direction, to the rest. The clicked unit's press tween makes all three
 * open, and when the clicked one finishes opening, a 2 second wait comes before cbOpened receives
 * the reward and its sprite. Call Init once, then Setup each round; the button callbacks drive the
 * rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

using CommonBratalia;
using Common;

namespace PresentScene
{
    /// <summary>
    /// プレゼントゲット時に畜生させるアレ.
    /// </summary>
    public class PresentManager : SceneBase
    {
        public enum BtnPos{ Left, Center, Right, Num, }

        [SerializeField] PresentButtonUnit[] btnUnits;
        [SerializeField] RewardImageBase rewardImageBase;
        [SerializeField] TextMeshProUGUI titleText;
        [SerializeField] TextMeshProUGUI descriptionText;
        readonly float ShowDoneWaitDur = 2f;

        RewardDataBase.RewardParam[] otherRewards = new RewardDataBase.RewardParam[2];
        RewardDataBase.RewardParam userReward;
        public Action<RewardDataBase.RewardParam, Sprite> cbOpened;
        BtnPos pushedPos;

        public RewardImageBase RewardImageBase { get { return rewardImageBase; } }

        public void Init()
        {
            // Callbacks are assigned before each unit's Init so they exist by the time any button
            // is clicked; btnUnits needs at least three entries.
            for(int i=0; i<(int)BtnPos.Num; ++i)
            {
                btnUnits[i].cbPushed = onPushedBtn;
                btnUnits[i].cbPushAnimFinished = onFinishedPushedAnimation;
                btnUnits[i].cbOpenAnimFinished = onOpened;
                btnUnits[i].Init((BtnPos)i);
            }

            var textData = IngameTextManager.Instance.Dialog.AdPresentReceive;
            titleText.SetText(textData.Title);
            descriptionText.SetText(textData.Description);
        }

        // もらうべき報酬を取得してセットする
        private void decideReward( int penCount )
        {
            var RDB = RewardDataBase.Instance;
            var RAN = RandomManager.Instance;
            var ev = ExpectedValManager.Instance;
            // ペンギンカウントが5未満or所持金がヤバそうならたまごor所持金配る
            if( penCount < 5 )
            {
                Debug.Log("ペンギンカウントが少ないのでたまご決定");
                userReward = RDB.GetOneNormalEgg();
                decideOtherReward(false);
                return;
            }
            else if( MoneyManager.Instance.CurrNormalMoney.Value < 20)
            {
                Debug.Log("所持金が少ないのでコイン決定");
                userReward = RDB.GetDecidedNormalCoin();
                decideOtherReward(false);
                return;
            }
            else if( ev.IsDecideGetA() )    // A対象になるかチェック
            {
                Debug.Log("蓄積期待値Aが満たされた。A取得");
                userReward = RDB.GetRewardA();
                decideOtherReward(true);
                return;
            }
            else if( ev.IsDecideGetS() )    // S対象になるかチェック
            {
                Debug.Log("蓄積期待値Sが満たされた。S取得");
                userReward = RDB.GetRewardS();
                decideOtherReward(true);
                return;
            }
            Debug.Log("B取得");
            userReward = RDB.GetRewardB();
            // For B, whether the other two come from GetListB or from GetListA and GetListS
            // depends on the random draw returning 1.
            decideOtherReward(RAN.IntRandomRangeIncludeMax(0, 1)==1);
        }
        // 他2つの報酬を取得してセットする
        private void decideOtherReward( bool isUserGetRare )
        {
            var RDB = RewardDataBase.Instance;
            var RAN = RandomManager.Instance;

            if(isUserGetRare)
            {
                // Both picks draw independently, so the two other rewards can be the same entry.
                var allRareReward = RDB.GetListB();
                otherRewards[0] = allRareReward[RAN.IntRandomRange(0, allRareReward.Count)];
                otherRewards[1] = allRareReward[RAN.IntRandomRange(0, allRareReward.Count)];
            }
            else
            {
                var normalRewards = RDB.GetListA();
                var specialRewards = RDB.GetListS();
                otherRewards[0] = normalRewards[RAN.IntRandomRange(0, normalRewards.Count)];
                // A float draw below 0.78 takes the second reward from GetListA; otherwise it
                // comes from GetListS.
                if(RAN.FloatRandomRange(0f, 1f) < 0.78f)
                {
                    otherRewards[1] = normalRewards[RAN.IntRandomRange(0, normalRewards.Count)];
                }
                else
                {
                    otherRewards[1] = specialRewards[RAN.IntRandomRange(0, specialRewards.Count)];
                }
            }
        }

        public void Setup( int penCount )
        {
            decideReward(penCount);
            for(int i=0; i<(int)BtnPos.Num; ++i)
            {
                btnUnits[i].Setup();
            }
        }
        #region 押した際の処理
        // ボタンを押したら、
        private void onPushedBtn( BtnPos btnPos )
        {
            pushedPos = btnPos;
            // 順番変えて
            var randomOrder = RandomManager.Instance.IntRandomRangeIncludeMax(0, 1)==0;
            // With only two entries, ordering by perRate ascending or descending just decides
            // which of them goes to the earlier button.
            if(!randomOrder) otherRewards = otherRewards.OrderBy(r => r.perRate).ToArray();
            else             otherRewards = otherRewards.OrderByDescending(r => r.perRate).ToArray();

            // 敗北/自分のをセットアップ
            var otherIndex = 0;
            // Non-clicked buttons take otherRewards from left to right: for a Center click, Left
            // gets otherRewards[0], Center the user's reward and Right otherRewards[1].
            for(int i=0; i<(int)BtnPos.Num; ++i)
            {
                var isWon = (int)btnPos == i;
                if(isWon)
                {
                    btnUnits[i].SetInfo(getRewardSprite(userReward), userReward.count);
                }
                else
                {
                    btnUnits[i].SetInfo(getRewardSprite(otherRewards[otherIndex]), otherRewards[otherIndex].count);
                    ++otherIndex;
                }
                btnUnits[i].SetAlphaEnable(isWon);
                // All three are locked so a second click can't reassign rewards.
                btnUnits[i].SetInteractable(false);
            }
        }
        private Sprite getRewardSprite(RewardDataBase.RewardParam rewardParam)
        {
            // An itemNo of -1 marks a coin or egg reward whose sprite comes from RewardImageBase;
            // any other type with -1 gets null.
            if(rewardParam.itemNo == -1)
            {
                if(rewardParam.type == RewardDataBase.Type.Coin)
                {
                    return rewardImageBase.GetCoinSprite(rewardParam.coinType);
                }
                else if (rewardParam.type == RewardDataBase.Type.Egg)
                {
                    return rewardImageBase.GetEggSprite(
                        RewardPenDnaBase.Instance.GetEggColorType(rewardParam.penDnaType)
                    );
                }
                return null;
            }
            else
            {
                return ItemDataBase.Instance.GetItemParam(rewardParam.itemNo).sprite;
            }
        }

        #endregion
        
        // ボタン押したときのアニメが終了したとき.
        private void onFinishedPushedAnimation()
        {
            // ボタンを一斉にめくらせる
            for(int i=0; i<(int)BtnPos.Num; ++i)
            {
                btnUnits[i].OpenIcon();
            }
        }

        private void onOpened( BtnPos btnPos )
        {
            // Each unit reports when it opens; only the clicked position starts the final wait, so
            // cbOpened fires once.
            if(btnPos == pushedPos)
            {
                StartCoroutine(corWaitShowDone());
            }
        }
        IEnumerator corWaitShowDone()
        {
            yield return new WaitForSeconds(ShowDoneWaitDur);

            cbOpened(userReward, getRewardSprite(userReward));
        }
    }
}

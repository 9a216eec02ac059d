/*
 * Time-based rules for a penguin's life, measured through TimeManager from its creation time or
 * its last feeding. The DNA durations are treated as minutes and multiplied by
 * HomeSetting.SecsPerMin wherever they are compared with elapsed seconds. GetPenguinType picks the
 * growth stage from the elapsed time. GetChangeFormDurSec gives the second threshold at which a
 * given stage ends.
 */
using CommonBratalia;
using CommonBratalia.PoolDefine;
using System;
using UnityEngine;

namespace HomeScene
{
    public class PenguinUtil : MonoBehaviour
    {
        /// <summary>
        /// 死んでいるかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsDeath( DateTime createdTime, PenguinDnaElement dnaElement )
        {
            // Either test is enough: elapsed minutes beyond DurationToDie, or elapsed seconds
            // beyond the same duration converted to seconds.
            if( TimeManager.Instance.DiffMinutes( createdTime ) > dnaElement.DurationToDie )
            {
                return true ;
            }
            var recoSec = TimeManager.Instance.DiffSeconds( createdTime ) ;
            if( recoSec > dnaElement.DurationToDie * HomeSetting.SecsPerMin )
            {
                return true ;
            }

            return false ;
        }

        /// <summary>
        /// 最後にエサを食べた時間からエサ寿命を計算して
        /// 死んでいるかどうか
        /// </summary>
        /// <param name="mealGetTime"></param>
        /// <returns></returns>
        public bool IsDeathByHungry( DateTime mealGetTime )
        {
            var diffDay = TimeManager.Instance.DiffDays( mealGetTime ) ;
            // Strictly greater, so exactly Day7 days since the last feeding still counts as alive.
            return diffDay > HomeSetting.Day7 ;
        }

        /// <summary>
        /// 経過時間から現在のペンタイプを返す
        /// </summary>
        /// <param name="createdTime"></param>
        /// <returns></returns>
        public PooledObjType GetPenguinType( DateTime createdTime, PenguinDnaElement dnaElement )
        {
            // 誕生日をスタートとした場合のタイマーを生成
            var recoSec = TimeManager.Instance.DiffSeconds( createdTime ) ;

            // 現在の擬似時間が大人時間ならオス大人
            recoSec++ ;
            // The elapsed seconds are bumped by one before comparing, so a penguin exactly on a
            // threshold counts as past it: with DurationToChild 10 and SecsPerMin 60, 600 seconds
            // becomes 601 and yields Penguin02. Adult is tested first, so when both thresholds are
            // passed the later stage wins.
            if( recoSec > dnaElement.DurationToAdult * HomeSetting.SecsPerMin )
            {
                return PooledObjType.Penguin03 ;
            }
            //現在の擬似時間が子供時間ならオス子供
            else if( recoSec > dnaElement.DurationToChild * HomeSetting.SecsPerMin )
            {
                return PooledObjType.Penguin02 ;
            }
            //そうでなければベビー
            else
            {
                return PooledObjType.Penguin01 ;
            }
        }

        /// <summary>
        /// 今の形状から変化する残り秒を返す
        /// </summary>
        /// <param name="nowType"></param>
        /// <param name="dnaElement"></param>
        /// <returns></returns>
        public float GetChangeFormDurSec( PooledObjType nowType, PenguinDnaElement dnaElement )
        {
            // Returns the end of the stage measured from creation, on the same scale
            // GetPenguinType compares against; for example, Penguin01 with DurationToChild 10 and
            // SecsPerMin 60 gives 600.
            switch( nowType )
            {
                case PooledObjType.Penguin01:
                    return dnaElement.DurationToChild * HomeSetting.SecsPerMin ;
                case PooledObjType.Penguin02:
                    return dnaElement.DurationToAdult * HomeSetting.SecsPerMin ;
                case PooledObjType.Penguin03:
                    return dnaElement.DurationToDie * HomeSetting.SecsPerMin ;
                default:
                    break;
            }
            Debug.LogWarning( "引数エラー" ) ;
            // -1 signals a type other than the three penguin stages.
            return -1f ;
        }
    }
}

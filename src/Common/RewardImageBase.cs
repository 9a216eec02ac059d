/*
 * Maps egg colours and coin types to sprites held in one serialized list, using a private enum's
 * values as list indices. The inspector list order therefore has to match: index 0 normal coin, 1
 * rare coin, 2 normal egg, 3 rare egg.
 */
using System.Collections.Generic;
using CommonBratalia;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// 報酬画像データベース
    /// </summary>
    public class RewardImageBase : MonoBehaviour
    {
        private enum Type
        {
            NormalCoin = 0,
            RareCoin = 1,
            NormalEgg,
            RareEgg,
            EventCoin,
        }

        [SerializeField]
        private List<Sprite> spriteList = new List<Sprite>();

        public Sprite GetEggSprite(RewardPenDnaBase.EggColorType eggColorType)
        {
            if (eggColorType == RewardPenDnaBase.EggColorType.Normal)
            {
                return spriteList[(int)Type.NormalEgg];
            }
            else if (eggColorType == RewardPenDnaBase.EggColorType.Rare)
            {
                return spriteList[(int)Type.RareEgg];
            }

            // Any other colour, such as Event, logs an error and falls back to the normal egg
            // sprite rather than throwing.
            Debug.LogError("報酬画像取得エラー");
            return spriteList[(int)Type.NormalEgg];
        }

        public Sprite GetCoinSprite(MoneyManager.CoinType coinType)
        {
            if(coinType == MoneyManager.CoinType.Normal)
            {
                return spriteList[(int)Type.NormalCoin];
            }
            else if(coinType == MoneyManager.CoinType.Rare)
            {
                return spriteList[(int)Type.RareCoin];
            }

            // Any coin type other than Normal or Rare logs an error and falls back to the normal
            // coin sprite.
            Debug.LogError("報酬画像取得エラー");
            return spriteList[(int)Type.NormalCoin];
        }
    }
}

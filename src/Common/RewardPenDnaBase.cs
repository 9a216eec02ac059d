/*
 * Supplies penguin DNA assets for reward eggs. Each Type indexes the serialized array, and
 * CreateDnaElementScrObj returns a new copy through Instantiate, so the stored asset is left
 * unchanged. GetEggColorType maps rarity to egg colour, with only S rarity giving a rare egg.
 */
using CommonBratalia;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// 報酬のペンギンDNAデータベース
    /// </summary>
    public class RewardPenDnaBase : SingletonMonoBehaviour<RewardPenDnaBase>
    {
        public enum EggColorType
        {
            Normal,
            Rare,
            Event,
        }

        public enum Type
        {
            None = -1,
            Normal_RareB,
            Normal_RareA,
            Normal_RareS,
        }

        [SerializeField]
        private PenguinDnaElementScrObj[] dnaScrObjs;

        public PenguinDnaElementScrObj CreateDnaElementScrObj(Type type)
        {
            // Type.None is -1, so passing it reads index -1 and throws IndexOutOfRangeException.
            return Instantiate(dnaScrObjs[(int)type]);
        }

        public EggColorType GetEggColorType(Type type)
        {
            switch (type)
            {
                case Type.Normal_RareB:
                    return EggColorType.Normal;
                case Type.Normal_RareA:
                    return EggColorType.Normal;
                case Type.Normal_RareS:
                    return EggColorType.Rare;
            }

            Debug.LogWarning("本来通るはずのない処理");
            return EggColorType.Normal;
        }
    }
}

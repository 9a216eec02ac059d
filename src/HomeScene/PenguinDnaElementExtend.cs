/*
 * Writes every PenguinDnaElement field to the Unity console as one multi-line message.
 * PenguinDataExtend.DebugLog calls it after restoring a record's DNA, so it shows what a load
 * would produce.
 */
using UnityEngine;
using CommonBratalia;
using CommonBratalia.PoolDefine;

namespace HomeScene
{
    public static class PenguinDnaElementExtend
    {
        public static void DebugLog(this PenguinDnaElement self)
        {
            Debug.Log("eggColor:" + self.EggBodyColor +
                "\nchildColor:" + self.ChildBodyColor +
                "\nadultColor:" + self.AdultBodyColor +
                "\nshaderType:" + self.ShaderType +
                "\nbodyScale:" + self.BodyScale +
                "\nproductType:" + self.ProductType +
                "\nproductionAmount:" + self.ProductAmount +
                "\nhiddenType:" + self.HiddenType +
                "\ndurationToChild:" + self.DurationToChild +
                "\ndurationToAdult:" + self.DurationToAdult +
                "\ndurationToDie:" + self.DurationToDie + "\n"
                );
        }
    }
}

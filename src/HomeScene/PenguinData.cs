/*
 * Holds the serializable save record for one penguin, plus extension methods that convert it to
 * and from runtime values. DNA is kept as a flat float array whose slots are indexed by
 * PenguinDnaElement.Def. InitDnaElement packs an element into that array and RestoreDnaElement
 * unpacks it, so both must use the same slot mapping. Times are stored as strings written by
 * TimeManager.ToStringForSave and parsed back through TimeManager.ToDateTime. PopulationData wraps
 * the array of records so the whole population is saved as one object.
 */
using System;
using UnityEngine;
using Common;
using CommonBratalia;
using CommonBratalia.PoolDefine;

namespace HomeScene
{
    #region data
    /// <summary>
    /// The fields are public so Unity's serializer can store them.
    /// </summary>
    [Serializable]
    public class PenguinData
    {
        public int Id;
        public string Name;
        /// <summary>
        /// Has length Def.Num (17). Enum traits and the integer product amount are stored here as
        /// floats too.
        /// </summary>
        public float[] DnaFloatList;
        //セーブした時点でデータ化できないもの
        public string CreatedTimeStr;//TimeSpanをここに置くことはできないので、stringで置く
        public string MealGetTimeStr;
        //セーブした時点でデータ化できないことをロード後に親子で指定して代入するデータ
        public int LikePenId;
        public int HatePenId;
        public bool IsMale;
        public int PartnerId;
        public int ItemId;
        public string MotherName;
        public string FatherName;

        public PenguinData(int id)
        {
            Id = id;
            Name = string.Empty;
            // Starts all zeros. Restoring DNA before InitDnaElement gives black colours, shader
            // value 0 (Standard) and body scale 0.
            DnaFloatList = new float[(int)PenguinDnaElement.Def.Num];
            CreatedTimeStr = string.Empty;
            MealGetTimeStr = string.Empty;
            LikePenId = -1;
            HatePenId = -1;
            IsMale = true;
            PartnerId = -1;
            ItemId = -1;
            MotherName = string.Empty;
            FatherName = string.Empty;
        }
    }
    [Serializable]
    public class PopulationData
    {
        public PenguinData[] PenguinDatas;

        public PopulationData(PenguinData[] penguinDatas)
        {
            PenguinDatas = penguinDatas;
        }
    }
    public static class PenguinDataExtend
    {
        #region Getter
        public static DateTime CreatedTime(this PenguinData self)
        {
            // The string must be in the format ToStringForSave writes, since InitCreatedTimeStr
            // produces it that way.
            var time = TimeManager.Instance.ToDateTime(self.CreatedTimeStr);
            return time;
        }
        public static DateTime MealGetTime(this PenguinData self)
        {
            var time = TimeManager.Instance.ToDateTime(self.MealGetTimeStr);
            return time;
        }
        #endregion
        public static PenguinDnaElement RestoreDnaElement(this PenguinData self)
        {
            // The three-argument Unity Color constructor sets alpha to 1. Alpha is never saved, so
            // restored colours are always opaque.
            var eggColor = new Color(self.DnaFloatList[(int)PenguinDnaElement.Def.E01_eggColor_r], self.DnaFloatList[(int)PenguinDnaElement.Def.E02_eggColor_g], self.DnaFloatList[(int)PenguinDnaElement.Def.E03_eggColor_b]);
            var childColor = new Color(self.DnaFloatList[(int)PenguinDnaElement.Def.E04_childColor_r], self.DnaFloatList[(int)PenguinDnaElement.Def.E05_childColor_g], self.DnaFloatList[(int)PenguinDnaElement.Def.E06_childColor_b]);
            var adultColor = new Color(self.DnaFloatList[(int)PenguinDnaElement.Def.E07_adultColor_r], self.DnaFloatList[(int)PenguinDnaElement.Def.E08_adultColor_g], self.DnaFloatList[(int)PenguinDnaElement.Def.E09_adultColor_b]);
            // Enum traits come back by explicit float-to-enum casts, which truncate. A stored 1.0
            // becomes Toon01.
            var shaderNum = (PenguinDnaSetting.ShaderType)self.DnaFloatList[(int)PenguinDnaElement.Def.E10_shaderNum];
            var bodyScale = self.DnaFloatList[(int)PenguinDnaElement.Def.E11_bodyScale];
            var productType = (Product.ProductType)self.DnaFloatList[(int)PenguinDnaElement.Def.E12_productType];
            // The int cast truncates toward zero.
            var productAmount = (int)self.DnaFloatList[(int)PenguinDnaElement.Def.E13_productionAmount];
            var hiddenType = (Penguin.HiddenType)self.DnaFloatList[(int)PenguinDnaElement.Def.E14_hiddenType];
            var durationToChild = self.DnaFloatList[(int)PenguinDnaElement.Def.E15_durataionToChild];
            var durationToAdult = self.DnaFloatList[(int)PenguinDnaElement.Def.E16_durataionToAdult];
            var durationToDie = self.DnaFloatList[(int)PenguinDnaElement.Def.E17_durataionToDie];

            PenguinDnaElement dnaElement = new PenguinDnaElement(eggColor, childColor, adultColor,
                     shaderNum, bodyScale, productType, productAmount, hiddenType,
                     durationToChild, durationToAdult, durationToDie);
            return dnaElement;
        }
        #region Initializer
        public static void InitCreatedTimeStr(this PenguinData self)
        {
            var now = TimeManager.Instance.Now();
            // The meal time starts 60 minutes before the creation time.
            var past = now.AddMinutes(-60d);
            var nowStr = TimeManager.Instance.ToStringForSave(now);
            var pastStr = TimeManager.Instance.ToStringForSave(past);

            self.CreatedTimeStr = nowStr;
            self.MealGetTimeStr = pastStr;
        }
        public static void InitDnaElement(this PenguinData self, PenguinDnaElement dnaElement)
        {
            // Builds a new array rather than editing the existing one, so every slot is rewritten
            // from the element.
            float[] dnaList = new float[(int)PenguinDnaElement.Def.Num];
            dnaList[(int)PenguinDnaElement.Def.E01_eggColor_r] = dnaElement.EggBodyColor.r;
            dnaList[(int)PenguinDnaElement.Def.E02_eggColor_g] = dnaElement.EggBodyColor.g;
            dnaList[(int)PenguinDnaElement.Def.E03_eggColor_b] = dnaElement.EggBodyColor.b;
            dnaList[(int)PenguinDnaElement.Def.E04_childColor_r] = dnaElement.ChildBodyColor.r;
            dnaList[(int)PenguinDnaElement.Def.E05_childColor_g] = dnaElement.ChildBodyColor.g;
            dnaList[(int)PenguinDnaElement.Def.E06_childColor_b] = dnaElement.ChildBodyColor.b;
            dnaList[(int)PenguinDnaElement.Def.E07_adultColor_r] = dnaElement.AdultBodyColor.r;
            dnaList[(int)PenguinDnaElement.Def.E08_adultColor_g] = dnaElement.AdultBodyColor.g;
            dnaList[(int)PenguinDnaElement.Def.E09_adultColor_b] = dnaElement.AdultBodyColor.b;
            // Enums go through int and then widen to float. The small enum values stay exact.
            dnaList[(int)PenguinDnaElement.Def.E10_shaderNum] = (int)dnaElement.ShaderType;
            dnaList[(int)PenguinDnaElement.Def.E11_bodyScale] = dnaElement.BodyScale;
            dnaList[(int)PenguinDnaElement.Def.E12_productType] = (int)dnaElement.ProductType;
            dnaList[(int)PenguinDnaElement.Def.E13_productionAmount] = dnaElement.ProductAmount;
            dnaList[(int)PenguinDnaElement.Def.E14_hiddenType] = (int)dnaElement.HiddenType;
            dnaList[(int)PenguinDnaElement.Def.E15_durataionToChild] = dnaElement.DurationToChild;
            dnaList[(int)PenguinDnaElement.Def.E16_durataionToAdult] = dnaElement.DurationToAdult;
            //出荷までの時間を微調整
            dnaList[(int)PenguinDnaElement.Def.E17_durataionToDie] = dnaElement.DurationToDie + addRandomDur();

            self.DnaFloatList = dnaList;
        }
        private static float addRandomDur()
        {
            var manager = RandomManager.Instance;
            // The switch covers 0, 1 and 2. Any other roll leaves the addition at 0.
            int intRand = manager.IntRandomRangeIncludeMax(0, 2);
            float adjustMin = 0f;
            switch (intRand)
            {
                case 0: adjustMin = 0; break;
                // 2 * 24 * 60 = 2880. The other case gives 5 * 24 * 60 = 7200.
                case 1: adjustMin = (2 * 24 * 60) * 1; break;
                case 2: adjustMin = (5 * 24 * 60) * 1; break;
            }
            return adjustMin;
        }
        #endregion
        #region ForDebug
        public static void DebugLog(this PenguinData self)
        {
            DebugExtend.Log("------------DEBUG LOG PENGUINDATA------------", DebugExtend.StrColor.black);
            Debug.Log("ID:" + self.Id +
                "\nName:" + self.Name +
                "\nCreatedTimeStr:" + self.CreatedTimeStr +
                "\nMealGetTimeStr:" + self.MealGetTimeStr +
                "\nLikePen:" + self.LikePenId +
                "\nHatePen:" + self.HatePenId +
                "\nIsMale:" + self.IsMale +
                "\nPartnerPen:" + self.PartnerId +
                "\nItemId:" + self.ItemId +
                "\nMotherName:" + self.MotherName +
                "\nFatherName:" + self.FatherName
                );
            // Unpacks the float array the same way a load does, so the log shows what a restore
            // would produce.
            var testDna = RestoreDnaElement(self);
            testDna.DebugLog();
            DebugExtend.Log("------------------------------------------------", DebugExtend.StrColor.black);
        }
        #endregion
    }
    #endregion
}

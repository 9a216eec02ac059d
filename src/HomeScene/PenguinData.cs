using System;
using UnityEngine;
using Common;
using CommonBratalia;
using CommonBratalia.PoolDefine;

namespace HomeScene
{
    #region data
    /// <summary>
    /// Save record for one creature; DnaFloatList holds genes flattened in PenguinDnaElement.Def
    /// order.
    /// </summary>
    [Serializable]
    public class PenguinData
    {
        public int Id;
        public string Name;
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
            DnaFloatList = new float[(int)PenguinDnaElement.Def.Num];
            CreatedTimeStr = string.Empty;
            MealGetTimeStr = string.Empty;
            // An id of -1 means no link; these ids are filled in after load.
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
    public static class PenginDataExtend
    {
        #region Getter
        public static DateTime CreatedTime(this PenguinData self)
        {
            var time = TimeManager.Instance.ToDateTime(self.CreatedTimeStr);
            return time;
        }
        public static DateTime MealGetTime(this PenguinData self)
        {
            var time = TimeManager.Instance.ToDateTime(self.MealGetTimeStr);
            return time;
        }
        #endregion
        /// <summary>
        /// Indices must match InitDnaElement and the Def enum; changing either order breaks old
        /// saves.
        /// </summary>
        public static PenguinDnaElement RestoreDnaElement(this PenguinData self)
        {
            var eggColor = new Color(self.DnaFloatList[0], self.DnaFloatList[1], self.DnaFloatList[2]);
            var childColor = new Color(self.DnaFloatList[3], self.DnaFloatList[4], self.DnaFloatList[5]);
            var adultColor = new Color(self.DnaFloatList[6], self.DnaFloatList[7], self.DnaFloatList[8]);
            // Enum and int genes are stored as floats and truncated back, so they stay exact only
            // as small whole numbers.
            var shaderNum = (PenguinDnaSetting.ShaderType)self.DnaFloatList[9];
            var bodyScale = self.DnaFloatList[10];
            var productType = (Product.ProductType)self.DnaFloatList[11];
            var productAmount = (int)self.DnaFloatList[12];
            var hiddenType = (Penguin.HiddenType)self.DnaFloatList[13];
            var durationToChild = self.DnaFloatList[14];
            var durationToAdult = self.DnaFloatList[15];
            var durationToDie = self.DnaFloatList[16];

            PenguinDnaElement dnaElement = new PenguinDnaElement(eggColor, childColor, adultColor,
                     shaderNum, bodyScale, productType, productAmount, hiddenType,
                     durationToChild, durationToAdult, durationToDie);
            return dnaElement;
        }
        #region Initializer
        /// <summary>
        /// The meal time is set 60 minutes before the creation time, so a new creature starts with
        /// an hour already counted since its last meal.
        /// </summary>
        public static void InitCreatedTimeStr(this PenguinData self)
        {
            var now = TimeManager.Instance.Now();
            var past = now.AddMinutes(-60d);
            var nowStr = TimeManager.Instance.ToStringForSave(now);
            var pastStr = TimeManager.Instance.ToStringForSave(past);

            self.CreatedTimeStr = nowStr;
            self.MealGetTimeStr = pastStr;
        }
        /// <summary>
        /// Writes the genes in the same index order that RestoreDnaElement reads them back.
        /// </summary>
        public static void InitDnaElement(this PenguinData self, PenguinDnaElement dnaElement)
        {
            float[] dnaList = new float[(int)PenguinDnaElement.Def.Num];
            dnaList[0] = dnaElement.EggBodyColor.r;
            dnaList[1] = dnaElement.EggBodyColor.g;
            dnaList[2] = dnaElement.EggBodyColor.b;
            dnaList[3] = dnaElement.ChildBodyColor.r;
            dnaList[4] = dnaElement.ChildBodyColor.g;
            dnaList[5] = dnaElement.ChildBodyColor.b;
            dnaList[6] = dnaElement.AdultBodyColor.r;
            dnaList[7] = dnaElement.AdultBodyColor.g;
            dnaList[8] = dnaElement.AdultBodyColor.b;
            dnaList[9] = (int)dnaElement.ShaderType;
            dnaList[10] = dnaElement.BodyScale;
            dnaList[11] = (int)dnaElement.ProductType;
            dnaList[12] = dnaElement.ProductAmount;
            dnaList[13] = (int)dnaElement.HiddenType;
            dnaList[14] = dnaElement.DurationToChild;
            dnaList[15] = dnaElement.DurationToAdult;
            //出荷までの時間を微調整
            dnaList[16] = dnaElement.DurationToDie + addRandomDur();

            self.DnaFloatList = dnaList;
        }
        private static float addRandomDur()
        {
            var manager = RandomManager.Instance;
            // Both bounds are included, so each of the three cases is picked with equal chance.
            int intRand = manager.IntRandomRangeIncludeMax(0, 2);
            float adjustMin = 0f;
            switch (intRand)
            {
                case 0: adjustMin = 0; break;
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
            var testDna = RestoreDnaElement(self);
            testDna.DebugLog();
            DebugExtend.Log("------------------------------------------------", DebugExtend.StrColor.black);
        }
        #endregion
    }
    #endregion
}

/*
 * Creates or refreshes PenguinData records in three ways: the fixed first-game penguin, a penguin
 * from a reward DNA type, and an existing in-life record reused in place. Each path may run
 * setColoringRule, which overwrites the element's egg, child and adult colours. setData then sets
 * the name, stamps the times, packs the DNA and rolls the sex. CreatePenguinData handles bred DNA
 * and skips both recolouring and the sex roll.
 */
using System;
using UnityEngine;
using Common;
using CommonBratalia;
using CommonBratalia.PoolDefine;

namespace HomeScene
{
    public class PenguinDataManager : MonoBehaviour
    {
        /// <summary>
        /// The template assets are copied with Instantiate before use, so recolouring changes the
        /// copies and not the assets.
        /// </summary>
        [SerializeField] PenguinDataScrObj firstPenScrObj;
        [SerializeField] PenguinDnaElementScrObj firstPenDnaElemScrObj;
        const float MaxBodyScale = 1.05f;
        const float MinBodyScale = 0.9f;
        #region Load
        public PenguinData LoadFirstGamePenguinData(int id)//firstGamePenguin
        {
            var penDataScrObj = Instantiate(firstPenScrObj);
            var penDnaElemScrObj = Instantiate(firstPenDnaElemScrObj);
            PenguinData penData = new PenguinData(id);

            // isFirst without isRare forces the Normal palette.
            setColoringRule(penDnaElemScrObj.dnaElement, true, false);
            setData(penData, penDataScrObj.data.Name, penDnaElemScrObj.dnaElement);
            return penData;
        }
        public PenguinData LoadPenguinDataWithDna(int id, RewardPenDnaBase.Type penDnaType)
        {
            var penDataScrObj = Instantiate(firstPenScrObj);
            PenguinData penData = new PenguinData(id);
            //ゲットしたDNAのオブジェクトはコピー
            var penDnaElem = RewardPenDnaBase.Instance.
                             CreateDnaElementScrObj(penDnaType).dnaElement;
            //取得したDNAによって体色を表現できる範囲を変更
            setBodyScale(penDnaElem);
            var eggColorType = RewardPenDnaBase.Instance.GetEggColorType(penDnaType);
            var isRare = eggColorType == RewardPenDnaBase.EggColorType.Rare;
            // A Rare egg colour type forces the Rare palette. Any other type rolls randomly.
            setColoringRule(penDnaElem, false, isRare);
            setData(penData, penDataScrObj.data.Name, penDnaElem);
            return penData;
        }
        public PenguinData LoadPenguinDataWithInLifeData(PenguinData inLifePenData)
        {
            PenguinDnaElement dnaElement = inLifePenData.RestoreDnaElement();
            // Any product type with an int value of 1 or more counts as rare here.
            var isRare = ((int)dnaElement.ProductType >= 1);
            var rand = RandomManager.Instance.FloatRandomRange(0, 1);
            // Only rolls above 0.66 recolour. Otherwise the penguin keeps its restored colours.
            if (rand > 0.66) { setColoringRule(dnaElement, false, isRare); }

            // The same object is updated. Its times are restamped, its sex is rerolled and its DNA
            // array is rebuilt.
            setData(inLifePenData, inLifePenData.Name, dnaElement);

            // Relationship and item links are cleared to -1 and the same instance is returned.
            inLifePenData.LikePenId = -1;
            inLifePenData.HatePenId = -1;
            inLifePenData.PartnerId = -1;
            inLifePenData.ItemId = -1;
            return inLifePenData;
        }
        #endregion
        void setData(PenguinData penData, string name, PenguinDnaElement penDnaElement)
        {
            penData.Name = name;
            penData.InitCreatedTimeStr();
            penData.InitDnaElement(penDnaElement);
            var rand = RandomManager.Instance.IntRandomRange(0, 2);
            // The penguin is male only when the roll is 0.
            penData.IsMale = rand == 0;
        }
        /// <summary>
        /// Maps probability to a palette: below 0.366 Normal, below 0.966 Color, otherwise Rare. A
        /// forced 1 lands on Rare because 1 is not below 0.966. With both flags true, neither
        /// override applies and the roll stays random.
        /// </summary>
        void setColoringRule(PenguinDnaElement dnaElement, bool isFirst, bool isRare)
        {
            var randManager = RandomManager.Instance;
            float probability = randManager.FloatRandomRange(0f, 1f);
            if (isFirst && !isRare) { probability = 0f; }//「初回はノーマルカラー
            if (isRare && !isFirst) { probability = 1f; }

            ColorType colorType;
            if (probability < 0.366f)
            {
                colorType = ColorType.Normal;
            }
            else if (probability < 0.966f)
            {
                colorType = ColorType.Color;
            }
            else
            {
                colorType = ColorType.Rare;
            }

            float hue = 0f, saturation = 0.5f, brightness = 1f;
            switch (colorType)
            {
                case ColorType.Normal:
                    saturation = 0.266f;
                    hue = 0.166f;
                    break;
                case ColorType.Color:
                    hue = 0.166f;
                    break;
                case ColorType.Rare:
                    hue = 0.666f;
                    break;
            }
            // Egg colour as HSV: Normal (0.166, 0.266, 1), Color (0.166, 0.5, 1), Rare (0.666,
            // 0.5, 1).
            dnaElement.EggBodyColor = Color.HSVToRGB(hue, saturation, brightness);

            // The child default brightness reuses MinBodyScale, 0.9. Child colour: Normal is grey
            // (0, 0, 0.666), Color is a random hue at (h, 0.4, 0.9), Rare is (0, 0, 0.9).
            hue = 0f; saturation = 0.4f; brightness = MinBodyScale;
            switch (colorType)
            {
                case ColorType.Normal:
                    saturation = 0f; brightness = 0.666f;
                    break;
                case ColorType.Color:
                    hue = randManager.FloatRandomRange(0f, 1f);
                    break;
                case ColorType.Rare:
                    saturation = 0f;
                    break;
            }
            dnaElement.ChildBodyColor = Color.HSVToRGB(hue, saturation, brightness);

            brightness = randManager.FloatRandomRange(0.6f, 0.8f);
            // The adult colour keeps the child's hue and saturation. Color becomes (h, 0.6,
            // 0.966), Normal (0, 0, 0.366) and Rare (0, 0, 1).
            switch (colorType)
            {
                case ColorType.Normal:
                    brightness = 0.366f;
                    break;
                case ColorType.Color:
                    brightness = 0.966f;
                    saturation += 0.2f;
                    break;
                case ColorType.Rare:
                    brightness = 1f;
                    break;
            }
            dnaElement.AdultBodyColor = Color.HSVToRGB(hue, saturation, brightness);

        }
        void setBodyScale(PenguinDnaElement dnaElement)
        {
            // Only a scale of exactly 1 is replaced, by a random value between 0.9 and 1.05. Any
            // other scale is kept.
            if (dnaElement.BodyScale != 1f) { return; }
            dnaElement.BodyScale = RandomManager.Instance.FloatRandomRange(MinBodyScale, MaxBodyScale);
        }
        /// <summary>
        /// Does no recolouring and no sex roll, so IsMale keeps the constructor default of true.
        /// </summary>
        public PenguinData CreatePenguinData(int id, PenguinDnaElement dnaElement)//育成中
        {
            PenguinData penData = new PenguinData(id);
            penData.Name = "次世代ペンギン";
            penData.InitCreatedTimeStr();
            penData.InitDnaElement(dnaElement);
            return penData;
        }
        enum ColorType
        {
            Normal,
            Color,
            Rare
        }
    }
}

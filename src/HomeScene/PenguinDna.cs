/*
 * Holds a penguin's DNA traits on its GameObject and makes offspring DNA by choosing each trait
 * group from this penguin or a partner with a coin flip. Crossover chooses the three colours
 * together, then body scale, product type, product amount and hidden type one by one. Durations
 * always come from this penguin, and the shader is always Standard. The result goes to the
 * callback before Crossover returns. BodyColor maps a pool object type to the stage colour used by
 * the material code. PenguinDnaElement is the plain trait bundle, and its Def enum fixes the slot
 * layout of the saved float array.
 */
using System;
using UnityEngine;
using Common;
using CommonBratalia;
using CommonBratalia.PoolDefine;

namespace HomeScene
{
    public class PenguinDna : MonoBehaviour
    {
        /// <summary>
        /// Stays null until Init runs. Crossover, BodyColor and BodyScale all dereference it.
        /// </summary>
        PenguinDnaElement dnaElement;
        public PenguinDnaElement DnaElement { get { return dnaElement; } }
        public const int CrossPointCntMax = 4;
        public void Init(PenguinDnaElement dnaElement)
        {
            this.dnaElement = dnaElement;
        }
        public void Crossover(PenguinDna otherDna, Action<PenguinDnaElement> cb)
        {
            // A single flip picks all three colours, so the child gets one parent's whole colour
            // set and never a mix.
            bool isInhEggColor = randInherit();
            // A true flip takes this penguin's value and a false flip takes the partner's.
            Color eggColor = !isInhEggColor ? otherDna.dnaElement.EggBodyColor : dnaElement.EggBodyColor;
            Color childColor = !isInhEggColor ? otherDna.dnaElement.ChildBodyColor : dnaElement.ChildBodyColor;
            Color adultColor = !isInhEggColor ? otherDna.dnaElement.AdultBodyColor : dnaElement.AdultBodyColor;
            bool isInhBodyScale = randInherit();
            var bodyScale = !isInhBodyScale ? otherDna.dnaElement.BodyScale : dnaElement.BodyScale;
            bool isInhProductType = randInherit();
            var productType = !isInhProductType ? otherDna.dnaElement.ProductType : dnaElement.ProductType;
            bool isInhProductAmount = randInherit();
            var productAmount = !isInhProductAmount ? otherDna.dnaElement.ProductAmount : dnaElement.ProductAmount;
            bool isInhHiddenType = randInherit();
            var hiddenType = !isInhHiddenType ? otherDna.dnaElement.HiddenType : dnaElement.HiddenType;

            // Durations ignore the partner and are copied from this penguin.
            float childDuration = dnaElement.DurationToChild;
            float adultDuration = dnaElement.DurationToAdult;
            float dieDuration = dnaElement.DurationToDie;
            //別々に遺伝して一つに戻すと
            PenguinDnaElement childDnaElem = new PenguinDnaElement(
                eggColor, childColor, adultColor,
                PenguinDnaSetting.ShaderType.Standard,
                bodyScale, productType, productAmount, hiddenType,
                childDuration, adultDuration, dieDuration
            );

            // Called synchronously, so cb must not be null.
            cb(childDnaElem);
        }
        #region private
        private bool randInherit()
        {
            var randVal = RandomManager.Instance.IntRandomRangeIncludeMax(0, 1);
            // Returns true when the roll is 0.
            return randVal == 0;
        }
        #endregion
        #region Getter
        /// <summary>
        /// Penguin01 is the egg, Penguin02 the child and Penguin03 the adult. Any other type logs a
        /// warning and returns white.
        /// </summary>
        public Color BodyColor(PooledObjType penguinType)
        {
            if (penguinType == PooledObjType.Penguin01)
            {
                return dnaElement.EggBodyColor;
            }
            else if (penguinType == PooledObjType.Penguin02)
            {
                return dnaElement.ChildBodyColor;
            }
            else if (penguinType == PooledObjType.Penguin03)
            {
                return dnaElement.AdultBodyColor;
            }
            Debug.LogWarning("正しくない体色を返しています");
            return Color.white;
        }
        public float BodyScale()
        {
            return dnaElement.BodyScale;
        }
        #endregion
    }

    [Serializable]
    public class PenguinDnaElement
    {
        /// <summary>
        /// The order here is the storage layout of PenguinData.DnaFloatList, which is read back by
        /// index. Reordering or inserting entries shifts every slot in saved arrays. Num is the
        /// slot count, 17.
        /// </summary>
        public enum Def
        {
            E01_eggColor_r,
            E02_eggColor_g,
            E03_eggColor_b,
            E04_childColor_r,
            E05_childColor_g,
            E06_childColor_b,
            E07_adultColor_r,
            E08_adultColor_g,
            E09_adultColor_b,
            E10_shaderNum,
            E11_bodyScale,
            E12_productType,
            E13_productionAmount,
            E14_hiddenType,
            E15_durataionToChild,
            E16_durataionToAdult,
            E17_durataionToDie,
            Num
        }
        public Color EggBodyColor;
        public Color ChildBodyColor;
        public Color AdultBodyColor;
        public PenguinDnaSetting.ShaderType ShaderType;
        public float BodyScale;           //x,y,z均等スケール
        public Product.ProductType ProductType;
        /// <summary>
        /// Saved as a float and truncated back to int on restore.
        /// </summary>
        public int ProductAmount;
        public Penguin.HiddenType HiddenType;
        public float DurationToChild;
        public float DurationToAdult;
        public float DurationToDie;

        public PenguinDnaElement(
            Color eggBodyColor, Color childBodyColor, Color adultBodyColor,
            PenguinDnaSetting.ShaderType shaderType, float bodyScale,
            Product.ProductType productType,
            int productionAmount,
            Penguin.HiddenType hiddenType,
            float durationToChild, float durationToAdult, float durationToDie)
        {
            EggBodyColor = eggBodyColor;
            ChildBodyColor = childBodyColor;
            AdultBodyColor = adultBodyColor;
            ShaderType = shaderType;
            BodyScale = bodyScale;
            ProductType = productType;
            ProductAmount = productionAmount;
            HiddenType = hiddenType;
            DurationToChild = durationToChild;
            DurationToAdult = durationToAdult;
            DurationToDie = durationToDie;
        }
    }
}

/*
 * Holds the serializable shapes used for transfer codes: a population is an array of penguin
 * records with DNA stored as integers. JsonUtility reads and writes these public fields by name.
 */
using System;

/// <summary>
/// 移住の際に扱うデータクラス群
/// </summary>
namespace EggTransferScene {
public class TransferData {

    //依存を断つため、ここで使用しているペンギンデータの構成員のみを定義
    [Serializable]
    public class PenguinData {
        public int Id;
        public string Name;
        /// <summary>
        /// Holds scaled DNA values rather than raw floats; the conversion lives in
        /// EggTransferManager.
        /// </summary>
        public int[] DnaIntList;
        public int LikePenId;
        public int HatePenId;
        public bool IsMale;
        public int PartnerId;
    }

    [Serializable]
    public class PopulationData {
        public PenguinData[] PenguinDatas;
    }

}
}

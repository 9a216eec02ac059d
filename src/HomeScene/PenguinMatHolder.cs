/*
 * A singleton that hands out materials from an inspector-set array, indexed by the integer value
 * of a ShaderType, so the array order must match that enum's values.
 */
using UnityEngine;

namespace HomeScene
{
    public class PenguinMatHolder : SingletonMonoBehaviour<PenguinMatHolder>
    {
        //マテリアル
        [SerializeField]
        private Material[] mats ;

        /// <summary>
        /// 指定したindexのマテリアルを返す
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Material GetMaterial( PenguinDnaSetting.ShaderType index )
        {
            return mats[(int)index] ;
        }
    }
}

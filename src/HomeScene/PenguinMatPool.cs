/*
 * Caches materials keyed by shader name plus RGB color, so penguins with the same look can share
 * one Material instance. IsRegisteredMat both checks and registers. The first material seen for a
 * key is stored and false is returned; later materials with the same key return true, and
 * RegisteredMat then gives back the stored instance.
 */
using System.Collections.Generic;
using UnityEngine;
using static HomeScene.PenguinDnaSetting;

namespace HomeScene
{
    /// <summary>
    /// マテリアルをキャッシュして、同じshader,colorならそれを適用させる
    /// </summary>
    public class PenguinMatPool : MonoBehaviour
    {
        private Dictionary<string, Material> matDict = new Dictionary<string, Material>() ;

        /// <summary>
        /// すでに同じshader,colorのマテリアルがあるかどうか
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public bool IsRegisteredMat( Material mat )
        {
            if( matDict.Count == 0 )
            {
                var key = makeKey( mat ) ;
                matDict.Add( key, mat ) ;
                return false ;
            }
            // A material with an unseen key is stored itself, so the caller keeps using it and it
            // becomes the shared instance for that key.
            var _key = makeKey( mat ) ;
            if( matDict.ContainsKey(_key) )
            {
                return true ;
            }
            else
            {
                matDict.Add( _key, mat ) ;
                return false ;
            }
        }

        /// <summary>
        /// 登録済みのマテリアルを返す
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public Material RegisteredMat( Material mat )
        {
            // Throws KeyNotFoundException for a key that was never registered, so call it only
            // after IsRegisteredMat has returned true for an equal material.
            return matDict[makeKey( mat )] ;
        }

        /// <summary>
        /// shader,color色で検索するキーを生成して返す
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        private string makeKey( Material mat )
        {
            var shaderName = mat.shader.name;
            var r        = mat.color.r.ToString();
            var g        = mat.color.g.ToString();
            var b        = mat.color.b.ToString();

            // Alpha is left out, so colors that differ only in alpha share a key; the floats use
            // the current culture's format, for example "ShaderName_1_0.5_0".
            var key      = shaderName + "_" + r + "_" + g + "_" + b ;
            return key ;
        }
    }
}

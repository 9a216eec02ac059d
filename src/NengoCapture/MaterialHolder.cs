/*
 * Holds one shared copy of a material and lets its blend texture be set once, for use across
 * scenes.
 */
using UnityEngine;
using CommonBratalia;

namespace NengoCapture
{
    /// <summary>
    /// URPシェーダ非対応のポンシュのマテリアルを一時的に保持しておくクラス
    /// </summary>
    public class MaterialHolder : SingletonMonoBehaviorDontDestroy<MaterialHolder>
    {
        public Material PonshuMat { get; private set; }

        bool isLoadedTexture;

        /// <summary>
        /// Property ID cached once so SetTexture does not look up the name on each call.
        /// </summary>
        int propIdBlendTex = Shader.PropertyToID("_BlendTex");

        public void Init(Material sourceMat)
        {
            // Only the first call copies; later calls are ignored even if they pass a different
            // material.
            if (PonshuMat != null) { return; } 

            PonshuMat = new Material(sourceMat);
            PonshuMat.name = "copiedMat";
        }

        public void SetTexture(Texture2D tex)
        {
            // Init must have run first, because this writes to PonshuMat; later textures are
            // ignored once one is set.
            if (isLoadedTexture) { return; }

            PonshuMat.SetTexture(propIdBlendTex, tex);
            isLoadedTexture = true;
        }
    }
}

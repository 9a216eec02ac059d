/*
 * Builds the MeshRenderer materials for a penguin from its DNA and fades them in by setting a
 * shader "_Alpha" float. SetBodyColor stores the material pool first, because getMaterials and
 * checkRegister read it. getMaterials copies the base material for the DNA's shader type. An egg
 * (Penguin01) gets one material tinted with its body color. Other types get a white slot 0 and a
 * tinted slot 1. Each new copy is swapped for a matching material the pool has already registered,
 * if there is one. FadeAppear raises alpha by 0.02 each frame up to 1, then calls the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommonBratalia.PoolDefine;

namespace HomeScene
{
    public class PenguinBodyColor : MonoBehaviour
    {
        /// <summary>
        /// Set by SetBodyColor. It must be assigned before checkRegister runs, or that call
        /// dereferences null.
        /// </summary>
        PenguinMatPool penMatPool;
        #region SetMethod
        public void SetBodyColor(PooledObjType penguinType, PenguinDna penguinDna, PenguinMatPool penMatPool)
        {
            this.penMatPool = penMatPool;
            MeshRenderer meshRen = GetComponent<MeshRenderer>();
            // The whole array is replaced at once, so the renderer's slot count becomes 1 for an
            // egg and 2 for the other types.
            meshRen.materials = getMaterials(penguinType, penguinDna);
        }
        public void SetAlpha(float alpha)
        {
            MeshRenderer meshRen = GetComponent<MeshRenderer>();
            //睡眠ペン用に出現エフェクト設定
            for (int i = 0; i < meshRen.materials.Length; i++) 
            {
                meshRen.materials[i].SetFloat("_Alpha", alpha);
            }
        }
        public void FadeAppear(Action cb)
        {
            if (gameObject != null) { StartCoroutine(corFade(cb)); }
        }
        private IEnumerator corFade(Action cb)
        {
            float t = 0;
            float speed = 0.02f;
            // The fade counts frames, not seconds. About 50 frames at 0.02 each take t from 0 to
            // 1, whatever the frame rate.
            while (t < 1f)
            {
                // Uses Unity's null check for destroyed objects. If the object is gone, the fade
                // stops and cb is never called.
                if (gameObject == null) { yield break; }
                t += speed;
                SetAlpha(t);
                yield return null;
            }
            // Pins alpha to exactly 1, since float accumulation can leave the last t slightly off
            // 1.
            SetAlpha(1f);
            if (cb != null) cb();
        }
        #endregion
        #region PrivateMethod
        //PooledObjTypeによって返すマテリアルの数を変える
        private Material[] getMaterials(PooledObjType penguinType, PenguinDna penguinDna)
        {
            PenguinDnaSetting.ShaderType shaderType = penguinDna.DnaElement.ShaderType;
            Material baseMat = PenguinMatHolder.Instance.GetMaterial(shaderType);
            Material eggMat = new Material(baseMat);
            Material bodyMat = new Material(baseMat);
            eggMat.name = "CreatedMat";
            bodyMat.name = "CreatedMat";

            // An egg needs only one tinted material, so the unused body copy is destroyed rather
            // than left behind.
            if (penguinType == PooledObjType.Penguin01)
            {
                eggMat.color = penguinDna.BodyColor(penguinType);
                eggMat = checkRegister(eggMat);
                Destroy(bodyMat);
                Material[] eggMats = { eggMat };
                return eggMats;
            }

            // Slot 0 is white and slot 1 carries the stage colour, matching
            // PenguinDnaSetting.MatNumEgg = 0 and MatNumBody = 1.
            eggMat.color = Color.white;
            bodyMat.color = penguinDna.BodyColor(penguinType);
            eggMat = checkRegister(eggMat);
            bodyMat = checkRegister(bodyMat);

            Material[] mats = { eggMat, bodyMat };
            return mats;
        }
        //登録マテリアルリストに存在しているかどうかを調べる
        private Material checkRegister(Material mat)
        {
            var isRegister = penMatPool.IsRegisteredMat(mat);
            // When the pool reports a registered match, the fresh copy is destroyed and the pool's
            // material is returned in its place, so equal materials are shared.
            if(isRegister) { var registered = penMatPool.RegisteredMat(mat); Destroy(mat); mat = registered; }
            return mat;
        }
        #endregion
    }
}

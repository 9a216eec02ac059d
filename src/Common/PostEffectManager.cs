/*
 * Saves and reads the post-effect on/off setting through SaveManager under one key, as a shared
 * singleton built on SingletonBase.
 */
using UnityEngine;
using CommonBratalia;

namespace Common
{
    public class PostEffectManager : SingletonBase<PostEffectManager>
    {
        /// <summary>
        /// ポストエフェクト有効化を保存
        /// </summary>
        /// <param name="isEnable"></param>
        public void Save(bool isEnable)
        {
            SaveManager.Instance.SaveBool(SaveKeyDefine.KEY_POST_EFFECT, isEnable);
        }

        /// <summary>
        /// ポストエフェクト有効化を取得（OSで）
        /// </summary>
        /// <returns></returns>
        public bool IsPostEffectEnable()
        {
            // LoadBoolByOS is given two fallback values, true then false; the choice between them
            // is made inside SaveManager.
            return SaveManager.Instance.LoadBoolByOS(SaveKeyDefine.KEY_POST_EFFECT, true, false);
        }
    }
}

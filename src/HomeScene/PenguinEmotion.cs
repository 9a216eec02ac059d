/*
 * Shows an emotion sprite beside a penguin's head. ShowEmotion stops any running routines, takes
 * the sprite from the PenguinEmotionBase singleton, sets the flip and side rules, shows the sprite
 * and starts two coroutines. corEmotion waits 1 s, pulses the sprite's scale boundCnt times, holds
 * for the display time and then hides it. corPosCheck checks every 0.1 s, moving the sprite to the
 * left or right anchor and flipping it from the body's yaw. Init must run first so spriteTran is
 * cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommonBratalia;
using CommonBratalia.PoolDefine;

namespace HomeScene
{
    public class PenguinEmotion : MonoBehaviour
    {
        public enum Type
        {
            Like,
            AwareNormal,
            Question,
            Shy,
            Sad,
            Sleep,
            Angry,
            AwareDouble,
            Happy,
        }
        public enum DispPos
        {
            Right,
            Left,
        }
        public enum DispTime
        {
            Short,      //1秒
            Mid,        //2秒
            Long,       //6.6秒
        }
        public enum BoundSpeed
        {
            Normal,
            Slow,
        }
        [SerializeField] private SpriteRenderer emotionSpriteRen;
        #region fieldList
        /// <summary>
        /// Indexed by DispTime, so it must stay in that enum's order.
        /// </summary>
        float[] RemainSecs = { 1f, 2f, 6.6f };
        /// <summary>
        /// Indexed by BoundSpeed: 0.01 for Normal and 0.001 for Slow.
        /// </summary>
        float[] BoundScaleMags = { 0.01f, 0.001f };
        Vector3 scaleVec = new Vector3(1f, 1f, 1f);
        Transform spriteTran;
        /// <summary>
        /// Indexed by DispPos: 0 is the right anchor and 1 the left.
        /// </summary>
        [SerializeField] private Transform[] trans;
        [SerializeField] private Transform bodyTran;
        /// <summary>
        /// A single WaitForSeconds is cached and reused on every check.
        /// </summary>
        WaitForSeconds posCheckWait = new WaitForSeconds(0.1f);
        Coroutine emotionRoutine;
        Coroutine posCheckRoutine;
        bool isDisplay = false, isFlip = false, isSideChange = false;
        #endregion
        #region initialize
        public void Init()
        {
            spriteTran = emotionSpriteRen.transform;
            setActive(false);
        }
        public void ShowEmotion(Type emoType, int boundCnt = 1, DispTime dispTime = DispTime.Short, BoundSpeed boundSpeed = BoundSpeed.Normal)
        {
            if (isDisplay && emotionRoutine != null) { StopCoroutine(emotionRoutine); }
            if (posCheckRoutine != null) { StopCoroutine(posCheckRoutine); }
            isDisplay = true;
            //getter群
            var sprite = PenguinEmotionBase.Instance.GetSprite(emoType);
            emotionSpriteRen.sprite = sprite;
            emotionSpriteRen.flipX = false;
            //反転するかの判定
            if (emoType == Type.Shy || emoType == Type.Sleep) { isFlip = false; }
            else { isFlip = true; }
            // Sleep swaps the left and right choice, so it appears on the opposite side to other
            // emotions.
            isSideChange = (emoType == Type.Sleep);//向かって左向きにしか表示しない場合
            //頭の上に表示
            emotionSpriteRen.transform.position = trans[(int)DispPos.Right].position;
            setActive(true);
            //表示時間の管理
            if (emotionRoutine != null) { StopCoroutine(emotionRoutine); }
            if (posCheckRoutine != null) { StopCoroutine(posCheckRoutine); }
            emotionRoutine = StartCoroutine(corEmotion(boundCnt, dispTime, boundSpeed));
            posCheckRoutine = StartCoroutine(corPosCheck());
        }
        #endregion
        #region coroutine
        private IEnumerator corEmotion(int boundCnt, DispTime dispTime, BoundSpeed boundSpeed)//バウンドを何回するか//時間
        {
            float remainSec = RemainSecs[(int)dispTime];
            float scaleVal = BoundScaleMags[(int)boundSpeed];
            yield return new WaitForSeconds(1f);
            // The first pulse grows from 0.3. Later pulses start at 1 because the scale is reset
            // after each shrink.
            spriteTran.localScale = Vector3.one * 0.3f;
            float upScale = boundSpeed == BoundSpeed.Slow ? 1.1f : 1.4f;
            for (int i = 1; i <= boundCnt; i++)
            {
                // The step doubles every frame. Normal from 0.3 goes 0.31, 0.33, 0.37, 0.45, 0.61,
                // 0.93 and 1.57, stopping after 7 frames above the 1.4 target.
                scaleVec = Vector3.one * scaleVal;
                while (spriteTran.localScale.x < upScale)
                {
                    spriteTran.localScale += scaleVec;
                    scaleVec += scaleVec;
                    yield return null;
                }
                // The shrink starts again from the first step and speeds up the same way.
                scaleVec = Vector3.one * scaleVal;
                // From 1.57 the shrink goes 1.56, 1.54, 1.50, 1.42, 1.26 and 0.94, then snaps to
                // exactly 1.
                while (spriteTran.localScale.x > 1f)
                {
                    spriteTran.localScale -= scaleVec;
                    scaleVec += scaleVec;
                    yield return null;
                }
                spriteTran.localScale = Vector3.one;
                // Pulses are 1 s apart, with no pause after the last one.
                if (i != boundCnt) { yield return new WaitForSeconds(1f); }
            }
            // Holds for 1, 2 or 6.6 s by DispTime, then hides.
            yield return new WaitForSeconds(remainSec);
            HideEmotion();
        }
        private IEnumerator corPosCheck()
        {
            while (isDisplay)
            {
                // eulerAngles.y is in [0, 360). Yaw below 180 picks the left anchor and allows
                // mirroring.
                bool isTurned = (bodyTran.rotation.eulerAngles.y < 180f);
                emotionSpriteRen.flipX = (isFlip && isTurned);
                // Applied after the flip is set, so it changes only the position and not the
                // mirroring.
                if (isSideChange) { isTurned = !isTurned; }
                spriteTran.position = isTurned ? trans[(int)DispPos.Left].position : trans[(int)DispPos.Right].position;
                yield return posCheckWait;
            }
        }
        #endregion
        #region PrivateMethod
        /// <summary>
        /// Called when corEmotion finishes and may also be called from outside. Clearing isDisplay
        /// lets the next ShowEmotion start cleanly.
        /// </summary>
        public void HideEmotion()
        {
            if (emotionRoutine != null) { StopCoroutine(emotionRoutine); }
            if (posCheckRoutine != null) { StopCoroutine(posCheckRoutine); }
            setActive(false);
            isDisplay = false;
        }
        private void setActive(bool isActive)
        {
            emotionSpriteRen.gameObject.SetActive(isActive);
        }
        #endregion
    }
    /// <summary>
    /// Scene singleton whose sprite array must follow the order of PenguinEmotion.Type.
    /// </summary>
    public class PenguinEmotionBase : SingletonMonoBehaviour<PenguinEmotionBase>
    {
        [SerializeField] Sprite[] emotionSprites;
        public Sprite GetSprite(PenguinEmotion.Type penEmo)
        {
            var sprite = emotionSprites[(int)penEmo];
            return sprite;
        }
    }
}

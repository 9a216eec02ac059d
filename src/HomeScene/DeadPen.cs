/*
 * Plays the rise of a dead penguin's sprite. Init places it, may mirror it and starts a coroutine.
 * The coroutine bobs the sprite three times, then lifts the whole object while it fades. At the
 * end it passes the penguin data and the final position to the optional callback and destroys
 * itself.
 */
using CommonBratalia;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HomeScene
{
    public class DeadPen : MonoBehaviour
    {
        [SerializeField]
        private Transform spriteTran = null;

        private Transform mTran;
        private PenguinData penguinData;
        private Action<PenguinData, Vector3> cbRised;

        public void Init(Vector3 pos, PenguinData penguinData, Action<PenguinData, Vector3> cbRised)
        {
            mTran = transform;

            this.penguinData = penguinData;
            this.cbRised = cbRised;

            mTran.position = pos;

            // With a value in [0, 1], the sprite is mirrored only when the value is above 0.78,
            // which happens in about 22% of spawns.
            var rand = RandomManager.Instance.FloatRandomRange(0f, 1f);
            if (rand > 0.78f)
            {
                spriteTran.GetComponent<SpriteRenderer>().flipX = true;
            }

            StartCoroutine(corMove());
        }

        private IEnumerator corMove()
        {
            yield return new WaitForSeconds(2f);

            // Each 0.01 step moves the sprite once per frame, so the 0.9 climb takes about 90
            // frames.
            int loopCount = 0;
            int loopStopCount = 3;
            float minMoveY = spriteTran.localPosition.y;
            float maxMoveY = spriteTran.localPosition.y + 0.9f;
            float moveSpeed = 0.01f;
            bool isPlus = true;

            while (loopCount < loopStopCount)
            {
                var nowY = spriteTran.localPosition.y;

                if (nowY < maxMoveY && isPlus == true)
                {
                    spriteTran.localPosition += Vector3.up * moveSpeed;

                    if (spriteTran.localPosition.y >= maxMoveY)
                    {
                        isPlus = false;
                        // The count rises only at each peak. The loop therefore ends at the third
                        // peak, and the sprite stays raised while it fades.
                        loopCount++;
                    }
                }
                else if (nowY > minMoveY && isPlus == false)
                {
                    spriteTran.localPosition -= Vector3.up * moveSpeed;

                    if (spriteTran.localPosition.y <= minMoveY)
                    {
                        isPlus = true;
                    }
                }

                yield return null;
            }

            SpriteRenderer spriteRen = spriteTran.GetComponent<SpriteRenderer>();
            Color c = spriteRen.color;
            var alpha = c.a;

            // Alpha drops 0.004 per frame, so a fully opaque sprite fades in about 250 frames and
            // rises about 2.5 units.
            while (alpha > 0f)
            {
                mTran.position += Vector3.up * moveSpeed;

                alpha -= 0.004f;
                c.a = alpha;
                spriteRen.color = c;

                yield return null;
            }

            // When Init was given null, the object fades and is destroyed without any
            // notification.
            if (cbRised != null)
            {
                cbRised(penguinData, mTran.position);
            }

            Destroy(gameObject);
        }
    }
}

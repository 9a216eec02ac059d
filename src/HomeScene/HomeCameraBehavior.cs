/*
 * Moves the home-scene camera. MoveToHomePos glides it to the home anchor and sets isDoneInitMove;
 * Update follows no target until that is set. Init caches the transform and wires the double-tap
 * callbacks, so it must run before either. focusTran is the shared target: double taps set it, and
 * moveToFocusTarget eases toward it each frame and raises cbZoomed. The class also turns
 * post-processing on or off through PostEffectManager.
 */
using UnityEngine;
using CommonBratalia;
using System.Collections;
using Common;
using System;
using HomeScene;

namespace HomeScene
{
    public class HomeCameraBehavior : MonoBehaviour
    {
        [Header("PostProcessing")]
        [SerializeField]
        private UnityEngine.PostProcessing.PostProcessingBehaviour postProcessing = null;

        private Transform mTran;
        
        [Space(10)]
        [SerializeField]
        private Transform homePosTran = null;

        private bool isDoneInitMove = false;

        private Transform focusTran; //타겟의 포지션을 담담ㅎ
        private const float AddFocusY = 21f;
        private const float AddFocusZ = -36f;

        private bool isZoom; //카메라가 땡겨진 상황.

        Vector3 moveVec = new Vector3(0f, 0f, 0f);

        public Action<bool> cbZoomed;
        public Action<Penguin> cbZoomBeginPen;
        public Action cbFinishZoomPen;

        private IEnumerator Start()
        {
            // The saved post-effect setting is applied only at night. During the day, the
            // component keeps its scene state.
            var isDay = OneDayTimeManager.Instance.IsDay();

            if(!isDay)
            {
                var isEffectEnable = PostEffectManager.Instance.IsPostEffectEnable();
                postProcessing.enabled = isEffectEnable;
            }

            yield return null;
        }

        public void ChangePosetEffectEnable()
        {
            var postEffectMan = PostEffectManager.Instance;
            var isEnable = postEffectMan.IsPostEffectEnable();

            // Flips the saved setting and the live component together, so the two stay the same.
            postEffectMan.Save(!isEnable);
            postProcessing.enabled = !isEnable;
        }

        public void Init()
        {
            mTran = transform;

            HomeTouchManager.Instance.cbDoubleTapPen = focusPenguin;
            HomeTouchManager.Instance.cbDoubleTapField = ZoomBackToHomePos;
        }

        /// <summary>
        /// Moves the local position forward and down by equal amounts. An addVal of 2 adds 2 to z
        /// and removes 2 from y.
        /// </summary>
        public void ZoomIn(float addVal)
        {
            Vector3 posVector = mTran.localPosition;
            posVector.z += addVal;
            posVector.y += -addVal;
            mTran.localPosition = posVector;
        }

        private void focusPenguin(GameObject penObj)
        {
            //타겟에 대한 정보
            focusTran = penObj.transform;

            var pen = penObj.GetComponent<Penguin>();
            if (pen != null)
            {
                cbZoomBeginPen(pen);
            }
        }

        //Event - 기본 카메라 포지션으로 돌아가기
        public void ZoomBackToHomePos()
        {
            // Reports the zoom-out only when an approach had finished. A tap while the camera is
            // still approaching reports nothing.
            if (cbZoomed != null && isZoom == true)
            {
                cbZoomed(false);
            }

            isZoom = false;
            focusTran = homePosTran;
            cbFinishZoomPen(); //처음 화면으로 돌아왔을 때 실행된다.
        }

        private void Update()
        {
            if (focusTran == null) { return; }
            // Holds the camera still until the opening glide in corMove finishes.
            if (isDoneInitMove == false) { return; }

            moveToFocusTarget();
        }

        private void moveToFocusTarget()
        {
            var mPos = mTran.position;
            var mX = mPos.x;
            var mY = mPos.y;
            var mZ = mPos.z;

            var targetPos = focusTran.position;
            var targetX = targetPos.x;
            var targetY = targetPos.y;
            var targetZ = targetPos.z;

            //focus타겟 - 이 때 펭귄이랑 거리는 오프셋을 위한 +=
            var isTargetCam = focusTran != homePosTran;

            // Only non-home targets get the offset, which keeps the camera 21 units above and 36
            // behind the penguin.
            if (isTargetCam == true)
            {
                targetY += AddFocusY;
                targetZ += AddFocusZ;
            }
            
            // The gap is measured before this frame's step and is signed. It counts as arrived
            // whenever the offset target's z is less than 0.1 ahead of the camera's z.
            var zoomLength = targetZ - mZ;
            // SmoothStep with t 0.2 gives a factor of 0.2²·(3−0.4) = 0.104. Each frame therefore
            // covers about 10.4% of the remaining distance, easing out.
            mX = Mathf.SmoothStep(mX, targetX, 0.2f);
            mY = Mathf.SmoothStep(mY, targetY, 0.2f);
            mZ = Mathf.SmoothStep(mZ, targetZ, 0.2f);
            moveVec.x = mX;
            moveVec.y = mY;
            moveVec.z = mZ;
            mTran.position = moveVec;

            //노드가 펭귄한테 다가가는 도중에만 실행.
            if (isZoom == false)
            {
                // isZoom makes cbZoomed(true) fire once per approach. ZoomBackToHomePos clears it.
                if (isTargetCam == true && zoomLength < 0.1f)
                {
                    isZoom = true;

                    if (cbZoomed != null)
                    {
                        cbZoomed(true);
                    }
                }
            }
        }

        //카메라 처음 시작위치 첫번째
        public void MoveToHomePos(Action cb)
        {
            StartCoroutine(corMove(cb));
        }

        /// <summary>
        /// Glides y and z toward the home anchor. t rises by 0.005 per frame, so the glide takes
        /// about 200 frames, and cb fires once after about 80 frames.
        /// </summary>
        private IEnumerator corMove(Action cb)
        {
            var isEventOn = false;

            float t = 0f;
            var add = 0.005f;

            var mTranY = mTran.position.y;
            var mTranZ = mTran.position.z;
            var homeTranY = homePosTran.position.y;
            var homeTranZ = homePosTran.position.z;

            var moveVec = Vector3.zero;

            while (t < 1f)
            {
                // The start value is fed back in and t keeps growing, so the easing speeds up as
                // the glide goes on.
                mTranY = Mathf.SmoothStep(mTranY, homeTranY, t);
                mTranZ = Mathf.SmoothStep(mTranZ, homeTranZ, t);
                t += add;

                moveVec.x = mTran.position.x;
                moveVec.y = mTranY;
                moveVec.z = mTranZ;
                mTran.position = moveVec;

                yield return null;

                if (isEventOn == false && t > 0.4f)
                {
                    isEventOn = true;
                    cb();
                }
            }

            // Snaps all three axes, x included, exactly onto the anchor, and only then lets Update
            // start following targets.
            mTran.position = homePosTran.position;
            isDoneInitMove = true;
        }
    }
}

/*
 * Converts single-finger gestures reported by the TouchManager base class into raycasts from the
 * main camera, then acts on the tag of the hit collider. Touch-begin reacts to products, penguins
 * and meals, and dragging keeps reacting to products. Double taps and long presses are passed to
 * callback fields that other code assigns. A permit flag gates every raycast handler except
 * long-touch move and end, and it starts false, so nothing reacts until SetPermit(true) is called.
 * A long press that begins on a Field-tagged collider enables move callbacks until the touch ends
 * or is canceled, and then cbLongTouchEnd fires once.
 */
using UnityEngine;
using CommonBratalia;

namespace HomeScene
{
    public class HomeTouchManager : TouchManager
    {
        /// <summary>
        /// Assigned only by the Instance getter.
        /// </summary>
        private static HomeTouchManager instance;

        public static HomeTouchManager Instance
        {
            get
            {
                // The object is created lazily on first access and marked DontDestroyOnLoad, so
                // one instance survives scene loads and keeps its callbacks and flags.
                if (instance == null)
                {
                    var obj = new GameObject("HomeTouchManager");
                    DontDestroyOnLoad (obj);
                    instance = obj.AddComponent<HomeTouchManager>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Tracks whether a finger is down, independent of the permit flag, so it stays accurate
        /// while gestures are restricted.
        /// </summary>
        public bool IsTouching { get; private set; }

        /// <summary>
        /// Gates the begin, move and double-tap raycasts. A long touch already in progress keeps
        /// sending move and end callbacks even if this is switched off mid-gesture.
        /// </summary>
        private bool isPermit = false;
        public void SetPermit(bool isPermit)
        {
            this.isPermit = isPermit;
        }

        /// <summary>
        /// Single-cast delegates assigned by other code; each is null-checked before it is called.
        /// </summary>
        public System.Action<GameObject> cbDoubleTapPen = null;
        public System.Action cbDoubleTapField = null;

        /// <summary>
        /// Set only when a long press starts on the ground and a begin callback exists. Cleared by
        /// longTouchEnd.
        /// </summary>
        private bool isLongTouching = false;
        public System.Action<Vector3> cbLongTouchBegin = null;
        public System.Action<Vector3> cbLongTouchMove = null;
        public System.Action cbLongTouchEnd = null;

        protected override void OnOneTouchBegan(Vector3 touchPos)
        {
            IsTouching = true;
            this.raycastHitCheckTouchBegan (touchPos);
        }

        /// <summary>
        /// Product pickup runs first, then long-touch dragging. Each performs its own raycast for
        /// the same position.
        /// </summary>
        protected override void OnOneTouchMoved(Vector3 touchPos)
        {
            this.raycastHitCheckTouchMove (touchPos);
            this.raycastCheckLongTouchMove (touchPos);
        }

        /// <summary>
        /// Ended and Canceled share the same cleanup, so a canceled touch still closes a long
        /// touch.
        /// </summary>
        protected override void OnOneTouchEnded(Vector3 touchPos)
        {
            IsTouching = false;
            longTouchEnd ();
        }

        protected override void OnOneTouchCanceled(Vector3 touchPos)
        {
            IsTouching = false;
            longTouchEnd ();
        }

        protected override void OnDoubleTap(Vector3 touchPos)
        {
            this.raycastHitCheckDoubleTap (touchPos);
        }

        protected override void OnLongTouchBegin(Vector3 touchPos)
        {
            this.raycastHitCheckLongTouchBegin (touchPos);
        }

        /// <summary>
        /// ダブルタップのレイキャスト判定
        /// </summary>
        private void raycastHitCheckDoubleTap(Vector3 touchPos)
        {
            if (!this.isPermit) {
                Debug.LogWarning ("タッチジェスチャ制限中");
                return;
            }
            // Physics.Raycast without a mask uses the default raycast layers, so colliders on the
            // IgnoreRaycast layer (2) are skipped and only the nearest other collider decides.
            Ray ray = Camera.main.ScreenPointToRay(touchPos);
            RaycastHit hitInfo;
            if (Physics.Raycast (ray, out hitInfo, float.PositiveInfinity))
            {
                GameObject hit = hitInfo.collider.gameObject;

                if (hit.tag == HomeSetting.TagPenguin) {

                    if (this.cbDoubleTapPen != null) {
                        this.cbDoubleTapPen (hit);
                    }

                } else if (hit.tag == HomeSetting.TagField) {

                    if (this.cbDoubleTapField != null) {
                        this.cbDoubleTapField ();
                    }
                }

            }
            else
            {
                // A double tap that hits nothing is also treated as a ground double tap, so
                // tapping empty space behaves like tapping the Field.
                if (this.cbDoubleTapField != null) {
                    this.cbDoubleTapField ();
                }
            }
        }
        /// <summary>
        /// 長押しのレイキャスト判定
        /// </summary>
        private void raycastHitCheckLongTouchBegin(Vector3 touchPos)
        {
            if (!this.isPermit) {
                Debug.LogWarning ("タッチジェスチャ制限中");
                return;
            }
            Ray ray = Camera.main.ScreenPointToRay(touchPos);
            RaycastHit hitInfo;
            if (Physics.Raycast (ray, out hitInfo, float.PositiveInfinity))
            {
                GameObject hit = hitInfo.collider.gameObject;

                // Long presses are only recognised on Field-tagged colliders. Pressing a penguin
                // or furniture starts nothing.
                if (hit.tag == HomeSetting.TagField) {// 地面

                    if (this.cbLongTouchBegin != null) {
                        // The flag is set only when a begin callback is registered. Without
                        // cbLongTouchBegin, no move or end callbacks fire either.
                        this.isLongTouching = true;
                        this.cbLongTouchBegin (hitInfo.point);
                    }
                }
            }
        }
        private void raycastCheckLongTouchMove(Vector3 touchPos)
        {
            // Checks no permit. Move events are filtered by the long-touch state instead, which
            // could only start while permitted.
            if (!this.isLongTouching) {
                return;
            }
            Ray ray = Camera.main.ScreenPointToRay(touchPos);
            RaycastHit hitInfo;
            if (Physics.Raycast (ray, out hitInfo, float.PositiveInfinity))
            {
                GameObject hit = hitInfo.collider.gameObject;

                // Drags report points on ground, penguins and furniture, so passing over a penguin
                // does not interrupt them. A frame whose nearest hit has any other tag, such as a
                // product, sends no move callback.
                if (hit.tag == HomeSetting.TagField || 
                    hit.tag == HomeSetting.TagPenguin ||
                    hit.tag == HomeSetting.TagFurniture) {
                    
                    if (this.cbLongTouchMove != null) {
                        this.cbLongTouchMove (hitInfo.point);
                    }
                }
            }
        }

        private void longTouchEnd()
        {
            if (!this.isLongTouching) {
                return;
            }
            // The flag is cleared before the callback, so a second end or cancel for the same
            // touch returns early and cbLongTouchEnd fires only once.
            isLongTouching = false;
            if (this.cbLongTouchEnd != null) {
                this.cbLongTouchEnd ();
            }
        }

        /// <summary>
        /// タッチ開始のレイキャスト判定
        /// </summary>
        private void raycastHitCheckTouchBegan(Vector3 touchPos)
        {
            if (!this.isPermit) {
                Debug.LogWarning ("タッチジェスチャ制限中");
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(touchPos);
            RaycastHit hitInfo;
            if (Physics.Raycast (ray, out hitInfo, float.PositiveInfinity))
            {
                GameObject hit = hitInfo.collider.gameObject;

                // Only the nearest hit is checked, so a product behind a penguin is not touched.
                if (hit.tag == HomeSetting.TagProduct) {

                    Product product = hit.GetComponent<Product> ();
                    product.Touched ();

                } else if (hit.tag == HomeSetting.TagPenguin) {
                    
                    PenguinCollision penCol = hit.GetComponent<PenguinCollision> ();
                    penCol.BoundByTouch ();

                } else if (hit.tag == HomeSetting.TagMeal) {

                    Meal meal = hit.GetComponent<Meal> ();
                    meal.OnTouched ();
                }

            }
        }

        /// <summary>
        /// タッチ移動のレイキャスト判定
        /// </summary>
        private void raycastHitCheckTouchMove(Vector3 touchPos)
        {
            if (!this.isPermit) {
                Debug.LogWarning ("タッチジェスチャ制限中");
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(touchPos);
            RaycastHit hitInfo;
            if (Physics.Raycast (ray, out hitInfo, float.PositiveInfinity))
            {
                GameObject hit = hitInfo.collider.gameObject;

                // Repeating the product check on every move lets a finger collect products by
                // sliding over them after the touch began elsewhere.
                if (hit.tag == HomeSetting.TagProduct) { // 生産物
                    
                    Product product = hit.GetComponent<Product> ();
                    product.Touched ();
                }
            }
        }
    }
}

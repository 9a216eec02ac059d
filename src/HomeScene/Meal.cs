/*
 * A meal that falls under gravity, can be dragged across the ground by touch, and hides itself on
 * reaching the bottom plane. Init resets its physics and reactivates it, so a hidden meal can be
 * reused.
 */
using UnityEngine;

namespace HomeScene
{
    public class Meal : MonoBehaviour
    {
        private Vector3 addVec = Vector3.zero;
        private Transform mTransform;
        private Rigidbody rigidBody;
        private const float CoefMealShiftSpeed  = 0.1f;
        private bool isMovedByTouch;
        /// <summary>
        /// Components are cached on the first call only; later calls just reset motion and flags.
        /// </summary>
        public void Init() {
            if (mTransform == null) {
                mTransform = gameObject.transform;
            }
            if (rigidBody == null) {
                rigidBody = gameObject.GetComponent<Rigidbody>();
            }
            rigidBody.velocity           = Vector3.zero;
            rigidBody.angularVelocity    = Vector3.zero;
            rigidBody.freezeRotation     = true;
            rigidBody.useGravity         = true;
            isMovedByTouch = false;
            gameObject.SetActive(true);
        }

        void OnCollisionEnter(Collision collision) {
            // Landing on the field moves the meal onto the Meal layer.
            if (collision.gameObject.tag == HomeSetting.TagField) {
                gameObject.layer = (int)HomeSetting.ObjectLayer.Meal;
            }
            if (collision.gameObject.tag == HomeSetting.TagBottomPlane) {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Gravity and velocity are cleared so the meal hovers while dragged.
        /// </summary>
        public void OnTouched() {
            isMovedByTouch = true;
            rigidBody.useGravity = false;
            rigidBody.velocity = Vector3.zero;
        }

        void Update() {
            if (isMovedByTouch) {
                move();
            }
        }

        /// <summary>
        /// Touch delta x drives world x and delta y drives world z, scaled by 0.1, so (20, -10)
        /// shifts by (2, 0, -1). Releasing the touch ends dragging and restores gravity.
        /// </summary>
        private void move() {
            if (gameObject == null) { return; }
            if (!gameObject.activeSelf) { return; }
            if (HomeTouchManager.Instance.IsTouching) {
                addVec.x = HomeTouchManager.Instance.TouchMoveDeltaPos.x * CoefMealShiftSpeed;
                addVec.z = HomeTouchManager.Instance.TouchMoveDeltaPos.y * CoefMealShiftSpeed;
                mTransform.position += addVec;
            }
            else {
                isMovedByTouch = false;
                rigidBody.useGravity = true;
            }
        }
    }
}

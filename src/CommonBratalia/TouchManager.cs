/*
 * Reads mouse button 0 each frame and sorts one press into began, moved, ended, long touch and
 * double tap, passing each to a subclass through the abstract methods. A press stays "still" while
 * the pointer is within 30 pixels of where it began; still for 0.5 seconds makes a long touch, and
 * a still release without a long touch is a tap, compared with the previous tap to find a double
 * tap. TouchMoveDeltaPos holds only this frame's move and is reset at the start of every Update.
 */
using UnityEngine;

namespace CommonBratalia
{
	/// <summary>
	/// 1本指のタッチ入力を毎フレーム読み、開始・移動・終了・ダブルタップ・長押しに振り分ける
	/// </summary>
	public abstract class TouchManager : MonoBehaviour
	{
		#region 定数

		/// <summary>
		/// タップとみなす指のずれの上限(ピクセル)
		/// </summary>
		private const float TapDistance = 30f;

		/// <summary>
		/// ダブルタップとみなすタップ間の時間(秒)
		/// </summary>
		private const float DoubleTapInterval = 0.3f;

		/// <summary>
		/// 長押しとみなす時間(秒)
		/// </summary>
		private const float LongTouchSec = 0.5f;

		#endregion

		#region 変数

		/// <summary>
		/// 指が動いた時に移動量を受け取る
		/// </summary>
		public System.Action<Vector2> cbGetDeltaPos = null;

		private bool isTouchNow = false;
		/// <summary>
		/// isStill turns false once the pointer gets farther than TapDistance from beganPos, and
		/// stays false for the rest of that press even if the pointer comes back.
		/// </summary>
		private bool isStill = false;
		private bool isLongTouch = false;
		private float beganTime;
		private Vector3 beganPos;
		private Vector3 prevPos;

		/// <summary>
		/// Starting at negative infinity means the first tap can never pair with an earlier one.
		/// </summary>
		private float lastTapTime = float.NegativeInfinity;
		private Vector3 lastTapPos;

		#endregion

		#region プロパティ

		/// <summary>
		/// このフレームの指の移動量(スクリーン座標)
		/// </summary>
		public Vector2 TouchMoveDeltaPos { get; private set; }

		#endregion

		#region 継承先で受け取る

		protected abstract void OnOneTouchBegan(Vector3 touchPos);
		protected abstract void OnOneTouchMoved(Vector3 touchPos);
		protected abstract void OnOneTouchEnded(Vector3 touchPos);
		protected abstract void OnOneTouchCanceled(Vector3 touchPos);
		protected abstract void OnDoubleTap(Vector3 touchPos);
		protected abstract void OnLongTouchBegin(Vector3 touchPos);

		#endregion

		#region Unity

		private void Update()
		{
			// Cleared first, so a frame with no movement reports zero.
			TouchMoveDeltaPos = Vector2.zero;
			Vector3 pos = Input.mousePosition;

			// A new press always wins; holds and releases are only handled while isTouchNow is
			// true, so a release after a pause cancel raises no ended event.
			if (Input.GetMouseButtonDown(0))
			{
				isTouchNow = true;
				isStill = true;
				isLongTouch = false;
				beganTime = Time.time;
				beganPos = pos;
				prevPos = pos;
				OnOneTouchBegan(pos);
			}
			else if (isTouchNow && Input.GetMouseButton(0))
			{
				if (pos != prevPos)
				{
					// Example: from (100, 100) to (110, 95) the delta is (10, -5), and prevPos
					// becomes (110, 95) for the next frame.
					TouchMoveDeltaPos = new Vector2(pos.x - prevPos.x, pos.y - prevPos.y);
					prevPos = pos;
					if ((pos - beganPos).magnitude > TapDistance)
					{
						isStill = false;
					}
					OnOneTouchMoved(pos);
					if (cbGetDeltaPos != null)
					{
						cbGetDeltaPos(TouchMoveDeltaPos);
					}
				}

				// 動かさずに押し続けたら長押し
				if (isStill && !isLongTouch && Time.time - beganTime >= LongTouchSec)
				{
					// isLongTouch makes this fire once per press, and the release that follows is
					// not treated as a tap.
					isLongTouch = true;
					OnLongTouchBegin(pos);
				}
			}
			else if (isTouchNow && Input.GetMouseButtonUp(0))
			{
				isTouchNow = false;
				OnOneTouchEnded(pos);
				if (isStill && !isLongTouch)
				{
					// A press that moved too far or became a long touch never counts toward a
					// double tap.
					checkDoubleTap(pos);
				}
			}
		}

		/// <summary>
		/// タッチ中に中断されたらキャンセル扱い
		/// </summary>
		private void OnApplicationPause(bool isPause)
		{
			if (isPause && isTouchNow)
			{
				isTouchNow = false;
				// The cancel uses the last known position, and clearing isTouchNow keeps the later
				// release from raising an ended event.
				OnOneTouchCanceled(prevPos);
			}
		}

		#endregion

		#region 関数

		/// <summary>
		/// 直前のタップと時間・位置が近ければダブルタップ
		/// </summary>
		private void checkDoubleTap(Vector3 pos)
		{
			// Example: taps at 1.00 s and 1.25 s within 30 pixels of each other pair up; a second
			// tap at 1.35 s does not, and instead becomes the first tap of a new pair.
			if (Time.time - lastTapTime <= DoubleTapInterval && (pos - lastTapPos).magnitude <= TapDistance)
			{
				// 3回目のタップが再びダブルタップにならないよう記録を消す
				lastTapTime = float.NegativeInfinity;
				OnDoubleTap(pos);
				return;
			}
			lastTapTime = Time.time;
			lastTapPos = pos;
		}

		#endregion
	}
}

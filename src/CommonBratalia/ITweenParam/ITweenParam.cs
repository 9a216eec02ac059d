/*
 * Holds string constants for iTween argument tables. Itw holds option keys such as position,
 * timing, easing, loop type and completion callback, and OnCompMethod names the method that a
 * completion callback invokes.
 */
using UnityEngine;

namespace CommonBratalia.ITweenParam
{
	public class ITweenParam
	{
		// FinishedTweenCallbackHelper.cs 内で定義すべき内容
		// アニメーション終了時に呼びたいメソッドは onFinishedTween 内で呼ぶ事
		public const string OnCompMethod = "onFinishedTween";
	}

	public class Itw
	{
		// iTween.MoveTo に使う定数
		public const string x = "x";
		public const string y = "y";
		public const string z = "z";
		public const string time = "time";
		public const string delay = "delay";
		public const string easeType = "EaseType";
		public const string oncompTarget = "oncompletetarget";
		public const string oncompMethod= "oncomplete";
		public const string oncompParams = "oncompleteparams";
		public const string loopType = "loopType";
	}
}

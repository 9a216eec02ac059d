// Stand-in for Unity's coroutine and yield types (Unity is not available here).
namespace UnityEngine
{
	public partial class YieldInstruction { }

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed partial class WaitForEndOfFrame : YieldInstruction { }

	public partial class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Only isDone is kept here; Unity's AsyncOperation also has progress and a completed
		/// event.
		/// </summary>
		public bool isDone { get; protected internal set; }
		protected internal void Complete()
		{
			isDone = true;
		}
	}

	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly System.Collections.Generic.Stack<System.Collections.IEnumerator> stack = new System.Collections.Generic.Stack<System.Collections.IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool done;
	}
}

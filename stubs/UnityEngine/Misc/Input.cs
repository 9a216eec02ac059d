// Stand-in for UnityEngine.Input (Unity is not available here): the mouse (one finger) that the host sets between
// frames with Input.SetMouse. Each frame takes the next state the host set, so GetMouseButtonDown and GetMouseButtonUp
// are true only during the frame whose state changed the button, and a press and release set before one frame are
// seen in two frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly Queue<(Vector3 pos, bool down)> queued = new Queue<(Vector3, bool)>();
		static bool pressed, changed;

		static Input() { Engine.BeforeUpdate += next; }

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) => button == 0 && pressed;
		public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && changed;
		public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && changed;

		/// <summary>For the host: the pointer position in screen pixels (from the bottom left) and whether it is pressed,
		/// taken by the next frame that has not yet taken an earlier setting.</summary>
		public static void SetMouse(Vector2 position, bool down) => queued.Enqueue((position, down));

		static void next()
		{
			changed = false;
			if (queued.Count == 0) return;
			var (pos, down) = queued.Dequeue();
			mousePosition = pos;
			if (down != pressed) { pressed = down; changed = true; }
		}
	}
}

// Stand-in for ControlFreak2, the touch-controls package: keys come from the engine stand-in's Input.
using UnityEngine;

namespace ControlFreak2 {
	public static class CF2Input {
		public static bool GetKeyDown (KeyCode key) { return Input.GetKeyDown (key); }
	}

	public class TouchButtonSpriteAnimator : MonoBehaviour { }
}

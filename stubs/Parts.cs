// Stand-in of the Unity engine: animation, sound, rendering, time, screen and mouse, with only the
// members that src/ calls. Nothing is drawn or heard; each part keeps what it was given.
using System.Collections.Generic;

namespace UnityEngine {

	public enum WrapMode { Default, Once }

	public enum AnimationBlendMode { Blend }

	public class AnimationState {
		public WrapMode wrapMode;
		public int layer;
		public AnimationBlendMode blendMode;
	}

	// a clip plays until another clip on its layer is played or cross-faded
	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		Dictionary<int, string> playing = new Dictionary<int, string>();

		public AnimationState this[string clip] {
			get {
				if (!states.ContainsKey(clip)) {
					states[clip] = new AnimationState();
				}
				return states[clip];
			}
		}

		public void Play (string clip) {
			playing[this[clip].layer] = clip;
		}

		public void CrossFade (string clip) {
			Play(clip);
		}

		public bool IsPlaying (string clip) {
			string current;
			return playing.TryGetValue(this[clip].layer, out current) && current == clip;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}
	}

	public class Texture : Object {
	}

	public class Material {
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public Material material = new Material();

		internal override Component Copy () {
			Renderer copy = (Renderer)base.Copy();
			copy.material = new Material { mainTexture = material.mainTexture };
			return copy;
		}
	}

	public class LineRenderer : Renderer {
		Vector3[] positions = new Vector3[2];
		public Color startColor, endColor;

		public void SetPosition (int index, Vector3 position) {
			positions[index] = position;
		}

		public Vector3 GetPosition (int index) {
			return positions[index];
		}

		public void SetColors (Color start, Color end) {
			startColor = start;
			endColor = end;
		}
	}

	public class Light : Behaviour {
	}

	public class ParticleEmitter : Component {
		public bool emit;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen {
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	// Down and Up are true only in the frame after the button changed
	public static class Input {
		internal static bool[] held = new bool[3], heldBefore = new bool[3];

		public static bool GetMouseButton (int button) {
			return held[button];
		}

		public static bool GetMouseButtonDown (int button) {
			return held[button] && !heldBefore[button];
		}

		public static bool GetMouseButtonUp (int button) {
			return !held[button] && heldBefore[button];
		}
	}
}

// Stand-in for the engine's value types, assets and plain components: vectors, rects,
// colours, textures (decoded with StbImageSharp), sprites, audio, animator, canvas group.
using System;
using System.Collections.Generic;
using StbImageSharp;

namespace UnityEngine {

	public enum TextAnchor {
		UpperCenter,
		MiddleCenter,
		LowerCenter,
	}

	public enum TextureFormat {
		RGB24,
	}

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 one {
			get { return new Vector3(1, 1, 1); }
		}

		public static Vector3 operator *(Vector3 v, float f) {
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1.0f) {
		}

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red {
			get { return new Color(1, 0, 0); }
		}

		public static Color yellow {
			get { return new Color(1, 0.92156863f, 0.015686275f); }
		}

		public static Color white {
			get { return new Color(1, 1, 1); }
		}
	}

	public class Texture2D : Object {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) {
		}

		public int width { get; private set; }
		public int height { get; private set; }

		public bool LoadImage(byte[] data) {
			try {
				ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
				width = image.Width;
				height = image.Height;
				// Reads only the size. Unlike Unity, no pixels are kept.
				return true;
			} catch (Exception) {
				return false;
			}
		}
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>
		/// The pivot is ignored here.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { texture = texture, rect = rect, name = texture.name };
		}
	}

	public class Font : Object {
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1.0f;
		float playedAt = float.MinValue;

		public bool isPlaying {
			// Worked out from the clock rather than real playback. A clip counts as playing for
			// its length after Play. With loop set, it counts as playing even if Play was never
			// called, unlike Unity.
			get { return clip != null && (loop || Time.unscaledTime < playedAt + clip.length); }
		}

		public void Play() {
			playedAt = Time.unscaledTime;
			Debug.Log("Play sound: " + clip.name);
		}

		public void Stop() {
			playedAt = float.MinValue;
		}
	}

	public class Animator : Behaviour {
		readonly List<Tuple<string, object, Action>> events = new List<Tuple<string, object, Action>>();

		// Stand-in only: an animation event, raised when the parameter takes that value.
		public void AddEvent(string parameter, object value, Action action) {
			events.Add(Tuple.Create(parameter, value, action));
		}

		public void SetBool(string parameter, bool value) {
			foreach (Tuple<string, object, Action> e in events) {
				if (e.Item1 == parameter && e.Item2.Equals(value)) {
					e.Item3();
				}
			}
		}

		/// <summary>
		/// Does nothing here, whereas in Unity it sets the trigger on the animator's state machine.
		/// </summary>
		public void SetTrigger(string parameter) {
		}
	}

	public class CanvasGroup : Behaviour {
		public float alpha = 1.0f;
		public bool blocksRaycasts = true;
	}
}

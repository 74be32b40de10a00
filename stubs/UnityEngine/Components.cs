// Stand-in for the Unity engine's built-in components and assets as plain data: there is no
// renderer, animation or audio here. Camera converts between screen and world, Animator records what
// it is told, AudioSource prints the sound it would play, and Texture2D encodes a real PNG.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public RenderTexture targetTexture;

		// The active camera tagged MainCamera.
		public static Camera main {
			get {
				foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera))) {
					if (camera.gameObject.tag == "MainCamera" && camera.enabled) {
						return camera;
					}
				}
				return null;
			}
		}

		private float WorldUnitsPerPixel {
			get { return 2 * orthographicSize / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 point) {
			Vector3 center = transform.position;
			return new Vector3(center.x + (point.x - Screen.width / 2f) * WorldUnitsPerPixel, center.y + (point.y - Screen.height / 2f) * WorldUnitsPerPixel, center.z + point.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 point) {
			Vector3 center = transform.position;
			return new Vector3((point.x - center.x) / WorldUnitsPerPixel + Screen.width / 2f, (point.y - center.y) / WorldUnitsPerPixel + Screen.height / 2f, point.z - center.z);
		}

		// There is no renderer: nothing is drawn into the target texture.
		public void Render() {
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Sprite : Object {
	}

	public class Animator : Behaviour {
		// The stand-in's own: what the scripts set, for a test to read.
		public HashSet<string> triggers { get; } = new HashSet<string>();
		public Dictionary<string, bool> bools { get; } = new Dictionary<string, bool>();

		public void SetTrigger(string name) {
			triggers.Add(name);
		}

		public void ResetTrigger(string name) {
			triggers.Remove(name);
		}

		public void SetBool(string name, bool value) {
			bools[name] = value;
		}
	}

	public class AudioSource : Behaviour {
		public void Play() {
			Console.WriteLine("sound " + gameObject.name);
		}
	}

	public static class GUI {
		public static Color color = Color.white;
		public static int depth;

		// There is no renderer: the texture is not drawn.
		public static void DrawTexture(Rect position, Texture image) {
		}
	}

	public class Texture : Object {
		internal int width;
		internal int height;
		// RGB, three bytes a pixel, rows from the bottom.
		internal byte[] pixels;

		internal Texture(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}
	}

	public enum TextureFormat {
		RGB24
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) : base(width, height) {
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : base(width, height) {
		}

		// Copies the rectangle from the active render texture, which holds what the camera drew.
		public void ReadPixels(Rect source, int destX, int destY) {
			RenderTexture active = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++) {
				int from = (((int)source.y + y) * active.width + (int)source.x) * 3;
				int to = ((destY + y) * width + destX) * 3;
				Array.Copy(active.pixels, from, pixels, to, (int)source.width * 3);
			}
		}

		public byte[] EncodeToPNG() {
			MemoryStream stream = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
			return stream.ToArray();
		}
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) : base(width, height) {
		}
	}

	public class RectTransform : Component {
		public Rect rect;
	}

	public class Canvas : Behaviour {
		public float scaleFactor = 1;
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}
}

namespace UnityEngine.Analytics {
	public static class Analytics {
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			List<string> data = new List<string>();
			if (eventData != null) {
				foreach (KeyValuePair<string, object> pair in eventData) {
					data.Add(pair.Key + "=" + pair.Value);
				}
			}
			Console.WriteLine(("analytics " + customEventName + " " + string.Join(",", data)).TrimEnd());
		}
	}
}

// Stand-in for Unity asset types Sprite, Material, Texture, RenderTexture, MovieTexture, AudioClip, AnimationClip and TextAsset: plain data, nothing is loaded or drawn.
namespace UnityEngine {
	public class Sprite : Object {
		public Rect rect;
	}

	public class Material : Object {
		public Color color = Color.white;

		public Material() {
		}

		public Material(Material source) {
			name = source.name;
			color = source.color;
		}
	}

	public class Texture : Object {
	}

	public class RenderTexture : Texture {
	}

	public class MovieTexture : Texture {
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class AudioClip : Object {
	}

	public class AnimationClip : Object {
		public float length = 1f;
	}

	public class TextAsset : Object {
		public string text { get; private set; }

		public TextAsset() {
			text = "";
		}

		// Stand-in only: a text asset made from a string (the host registers data files with it).
		public TextAsset(string text) {
			this.text = text;
		}
	}
}

// Stand-in for UnityEngine.UI Graphic, MaskableGraphic, Image, RawImage and Text (Unity UI): they keep their look and measure text; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public abstract class Graphic : UIBehaviour {
		[SerializeField] private Color m_Color = Color.white;

		public virtual Color color {
			get { return m_Color; }
			set { m_Color = value; }
		}

		// A UI graphic lives on a RectTransform (Unity adds one with the component).
		public RectTransform rectTransform {
			get {
				RectTransform rt = transform as RectTransform;
				if (rt == null) {
					rt = gameObject.AddComponent<RectTransform>();
				}
				return rt;
			}
		}
	}

	public abstract class MaskableGraphic : Graphic {
	}

	public class Image : MaskableGraphic {
		[SerializeField] private Sprite m_Sprite;

		public Sprite sprite {
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		// Sizes the rect to the sprite's own pixel size.
		public void SetNativeSize() {
			if (m_Sprite == null) {
				return;
			}
			rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
		}
	}

	public class RawImage : MaskableGraphic {
		[SerializeField] private Texture m_Texture;

		public Texture texture {
			get { return m_Texture; }
			set { m_Texture = value; }
		}
	}

	public class Text : MaskableGraphic {
		[SerializeField] private string m_Text = "";
		[SerializeField] private int m_FontSize = 14;

		public string text {
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public int fontSize {
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}

		// Layout size of the text: half a font size per character of the longest line, 1.2 font sizes per line.
		public float preferredWidth {
			get {
				int longest = 0;
				foreach (string line in m_Text.Split('\n')) {
					if (line.Length > longest) {
						longest = line.Length;
					}
				}
				return longest * m_FontSize * 0.5f;
			}
		}

		public float preferredHeight {
			get { return m_Text.Length == 0 ? 0f : m_Text.Split('\n').Length * m_FontSize * 1.2f; }
		}
	}
}

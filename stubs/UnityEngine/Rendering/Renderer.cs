// Stand-in for UnityEngine Renderer, SpriteRenderer, LineRenderer, MeshRenderer and ParticleSystemRenderer: keep what they would draw with; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public class Renderer : Component {
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material m_Material;
		[SerializeField] private int m_SortingOrder;
		[SerializeField] private string m_SortingLayerName = "Default";
		private bool instanced;

		public bool enabled {
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// As in Unity, the first read makes this renderer its own copy of the material, so changing it affects no other renderer.
		public Material material {
			get {
				if (!instanced) {
					m_Material = m_Material != null ? new Material(m_Material) : new Material();
					instanced = true;
				}
				return m_Material;
			}
			set {
				m_Material = value;
				instanced = true;
			}
		}

		public int sortingOrder {
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}

		public string sortingLayerName {
			get { return m_SortingLayerName; }
			set { m_SortingLayerName = value; }
		}
	}

	public class SpriteRenderer : Renderer {
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Color m_Color = Color.white;

		public Sprite sprite {
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Color color {
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	public class LineRenderer : Renderer {
		[SerializeField] private List<Vector3> m_Positions = new List<Vector3>();

		public void SetVertexCount(int count) {
			while (m_Positions.Count < count) {
				m_Positions.Add(Vector3.zero);
			}
			if (m_Positions.Count > count) {
				m_Positions.RemoveRange(count, m_Positions.Count - count);
			}
		}

		public void SetPosition(int index, Vector3 position) {
			m_Positions[index] = position;
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class ParticleSystemRenderer : Renderer {
	}
}

// Stand-in for UnityEngine GUITexture and CharacterJoint: a full-screen overlay's colour and rect, and a 3D joint the rope scripts look up.
namespace UnityEngine {
	public class GUITexture : Behaviour {
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class CharacterJoint : Component {
	}
}

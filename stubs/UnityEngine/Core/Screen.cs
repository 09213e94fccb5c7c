// Stand-in for UnityEngine.Screen (Unity engine): the screen size, 1920x1080 until SetResolution changes it.
namespace UnityEngine {
	public static class Screen {
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}
}

using UnityEngine;

// "GameOver", the end scene of the older prototype (the first Crystal boss loads it when it dies): only a camera, nothing leads on.
static class Legacy {
	public static void Register() {
		Engine.RegisterScene("GameOver", () => Common.MainCamera());
	}
}

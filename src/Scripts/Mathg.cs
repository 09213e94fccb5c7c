using UnityEngine;

public static class Mathg {

	public static Vector2 GetHeading(float radians) {
		return new Vector2(Mathf.Cos(radians), Mathf.Sin(radians));
	}

	public static Vector2 RotateVector(Vector2 v, float radians) {
		return new Vector2 {
			x = v.x * Mathf.Cos(radians) - v.y * Mathf.Sin(radians),
			y = v.x * Mathf.Sin(radians) + v.y * Mathf.Cos(radians)
		};
	}
}

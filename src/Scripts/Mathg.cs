using UnityEngine;

//Headings are measured from the up axis, the way the ship and the fish sprites face
public static class Mathg {

	public static Vector2 GetHeading(float radians) {
		return new Vector2(-Mathf.Sin(radians), Mathf.Cos(radians));
	}

	public static Vector2 RotateVector(Vector2 v, float radians) {
		return new Vector2 {
			x = v.x * Mathf.Cos(radians) - v.y * Mathf.Sin(radians),
			y = v.x * Mathf.Sin(radians) + v.y * Mathf.Cos(radians)
		};
	}
}

/*
 * Inserts spaces at camel-case word boundaries: "HUDEnemy" gives "HUD Enemy".
 */
using System.Text.RegularExpressions;

public static class TextUtils {

	public static string SplitCamelCase(this string str) {
		return Regex.Replace(str, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
	}
}

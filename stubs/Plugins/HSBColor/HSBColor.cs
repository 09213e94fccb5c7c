// Stand-in for HSBColor (the community colour script): a colour as hue, saturation, brightness and alpha, each 0..1, converted to and from RGB.
using System;
using UnityEngine;

[Serializable]
public struct HSBColor {
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(Color col) {
		this = FromColor(col);
	}

	public static HSBColor FromColor(Color color) {
		HSBColor ret = new HSBColor();
		float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
		float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
		float delta = max - min;
		ret.b = max;
		ret.s = max > 0 ? delta / max : 0;
		if (delta > 0) {
			if (max == color.r) {
				ret.h = (color.g - color.b) / delta;
			} else if (max == color.g) {
				ret.h = 2 + (color.b - color.r) / delta;
			} else {
				ret.h = 4 + (color.r - color.g) / delta;
			}
			ret.h /= 6;
			if (ret.h < 0) {
				ret.h += 1;
			}
		}
		ret.a = color.a;
		return ret;
	}

	public Color ToColor() {
		float v = b;
		if (s <= 0) {
			return new Color(v, v, v, a);
		}
		float sector = (h - Mathf.Floor(h)) * 6;
		int i = (int)Mathf.Floor(sector);
		float f = sector - i;
		float p = v * (1 - s);
		float q = v * (1 - s * f);
		float t = v * (1 - s * (1 - f));
		switch (i) {
			case 0: return new Color(v, t, p, a);
			case 1: return new Color(q, v, p, a);
			case 2: return new Color(p, v, t, a);
			case 3: return new Color(p, q, v, a);
			case 4: return new Color(t, p, v, a);
			default: return new Color(v, p, q, a);
		}
	}
}

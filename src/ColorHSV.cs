/*
 * Holds a colour as hue, saturation, value and alpha, converting to and from Unity's Color through
 * Color.RGBToHSV and Color.HSVToRGB. Addition works part by part with no limits, so sums can leave
 * 0..1 until Normalize wraps the hue and clamps the rest.
 */
using UnityEngine;

/// <summary>
/// A colour as hue, saturation, value and alpha, each in 0..1.
/// </summary>
public struct ColorHSV {
	public float h;
	public float s;
	/// <summary>
	/// LevelButton prefab: a toggle with no change listener, with a "Text" child added on the
	/// toggle root.
	/// </summary>
	public float v;
	public float a;

	public ColorHSV (float h, float s, float v, float a) {
		this.h = h;
		this.s = s;
		this.v = v;
		this.a = a;
	}

	public ColorHSV (Color color) {
		Color.RGBToHSV (color, out h, out s, out v);
		a = color.a;
	}

	public static ColorHSV operator + (ColorHSV c1, ColorHSV c2) {
		return new ColorHSV (c1.h + c2.h, c1.s + c2.s, c1.v + c2.v, c1.a + c2.a);
	}

	public static bool operator == (ColorHSV c1, ColorHSV c2) {
		return c1.h == c2.h && c1.s == c2.s && c1.v == c2.v && c1.a == c2.a;
	}

	public static bool operator != (ColorHSV c1, ColorHSV c2) {
		return !(c1 == c2);
	}

	public override bool Equals (object obj) {
		return obj is ColorHSV && this == (ColorHSV)obj;
	}

	public override int GetHashCode () {
		return h.GetHashCode () ^ s.GetHashCode () << 2 ^ v.GetHashCode () >> 2 ^ a.GetHashCode () >> 1;
	}

	// Hue wraps round the colour circle; the other parts are clamped.
	public void Normalize () {
		// For example, h = 0.9 + 0.2 = 1.1 becomes 0.1, and -0.25 becomes 0.75.
		h = Mathf.Repeat (h, 1f);
		s = Mathf.Clamp01 (s);
		v = Mathf.Clamp01 (v);
		a = Mathf.Clamp01 (a);
	}

	public static Color ToColor (ColorHSV hsv) {
		Color color = Color.HSVToRGB (hsv.h, hsv.s, hsv.v);
		color.a = hsv.a;
		return color;
	}
}

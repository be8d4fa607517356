using UnityEngine;

/// <summary>
/// Drawing helpers for the generated pixel art.
/// </summary>
public static class PixelToolPG {

	/// <summary>
	/// Darkens the colour by the fraction given: 0.2 keeps 80% of each channel. A negative amount
	/// lightens it instead. Alpha is kept.
	/// </summary>
	public static Color Shade (Color col, float amount) {
		float keep = 1f - amount;
		return new Color (Mathf.Clamp01 (col.r * keep), Mathf.Clamp01 (col.g * keep), Mathf.Clamp01 (col.b * keep), col.a);
	}

	/// <summary>
	/// The point length away from start in the direction of angle, in degrees anticlockwise from
	/// the positive x axis.
	/// </summary>
	public static Vector2 GetPointOnLine (Vector2 start, float angle, float length) {
		float radians = angle * Mathf.Deg2Rad;
		return new Vector2 (start.x + Mathf.Cos (radians) * length, start.y + Mathf.Sin (radians) * length);
	}

	/// <summary>
	/// Sets every pixel of the line from p1 to p2, both ends included, with Bresenham's integer
	/// algorithm. The ends are rounded to whole pixels first.
	/// </summary>
	public static void DrawBresenhamLine (Texture2D tex, Color col, Vector2 p1, Vector2 p2) {
		int x0 = Mathf.RoundToInt (p1.x);
		int y0 = Mathf.RoundToInt (p1.y);
		int x1 = Mathf.RoundToInt (p2.x);
		int y1 = Mathf.RoundToInt (p2.y);

		int dx = Mathf.Abs (x1 - x0);
		int dy = -Mathf.Abs (y1 - y0);
		int stepX = x0 < x1 ? 1 : -1;
		int stepY = y0 < y1 ? 1 : -1;
		int error = dx + dy;

		while (true) {
			tex.SetPixel (x0, y0, col);
			if (x0 == x1 && y0 == y1) {
				break;
			}
			int doubleError = 2 * error;
			if (doubleError >= dy) {
				error += dy;
				x0 += stepX;
			}
			if (doubleError <= dx) {
				error += dx;
				y0 += stepY;
			}
		}
	}
}

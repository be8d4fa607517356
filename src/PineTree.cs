/*
 * Draws tiers of paired side branches that shorten upward, then thickens every opaque pixel from
 * the first tier up into needles, then optionally adds snow on top edges. The snow pass runs
 * inside the needle pass, so it is skipped when addPines is off.
 */
using UnityEngine;

public class PineTree : PixelTree {

	public bool addSnow = false;
	public bool addPines = true;

	public Color snowColor = new Color (205f/255f, 201f/255f, 201f/255f);

	/// <summary>
	/// Holds the first branch row, so both pixel passes skip the bare trunk below it.
	/// </summary>
	int branchStart;

	public PineTree() {}

	public override void DrawBranches () {
		int start = 8;
		int end = treeHeight - 3;

		int nextLength = Random.Range (8, 10);

		int i = start + Random.Range (-1, 2);
		branchStart = i;

		while (i <= end) {
			Vector2 pos1 = Vector2.zero;
			Vector2 pos2 = Vector2.zero;
			int length = nextLength;

			pos1 = new Vector2 (offset - 1, i);
			pos2 = new Vector2 (offset + treeWidth, i);
			// Moving the row before drawing reveals the last tier: if the next row passes end,
			// this tier gets a 2 to 3 pixel tip.
			i += Random.Range (4, 6);
			if (i > end) {
				length = Random.Range (2, 4);
			}
			DrawBranch (pos1, firstOrderBranchAngles[1], length, PixelToolPG.Shade(trunkColor, 0.2f),  true, false);
			DrawBranch (pos2, firstOrderBranchAngles[4], length, PixelToolPG.Shade(trunkColor, 0.2f), true, false);

			// The roll is at most 2, so each tier is one pixel shorter than the last, for example
			// 9, 8, 7.
			nextLength = Random.Range (0, 3) <= 2 ? length - 1 : length;
		}
	}

	public override void DrawCrowns () {

		if (!addPines) {
			return;
		}
		Color32[] cols = texture.GetPixels32();
		Texture2D tex = new Texture2D(texture.width, texture.height);
		tex.SetPixels32(cols);


		for (int i = branchStart; i < texture.height; i++) {
			for (int j = 0; j < texture.width; j++) {
				if (tex.GetPixel (j, i).a != 0) {
					// Three in four pixels get leaf colour and the rest get shaded trunk;
					// transparent neighbours in the copy are then filled, widening lines by a
					// pixel.
					int ran = Random.Range(1,5);
					if (ran <= 3) {
						Color col = PixelToolPG.Shade (leafColor, Random.Range(-0.05f, 0.1f));
						texture.SetPixel (j, i, col);
					} else {
						Color col = PixelToolPG.Shade (trunkColor, 0.2f);
						texture.SetPixel (j, i, col);
					}

					for (int k = -1; k <= 1; k++) {
						for (int l = -1; l <= 1; l++) {
							if (tex.GetPixel (j + l, i + k).a == 0) {
								Color col = PixelToolPG.Shade (leafColor, Random.Range(-0.05f, 0.1f));
								texture.SetPixel (j + l, i + k, col);
							}
						}
					}
				}
			}
		}
		Destroy(tex);

		AddSnow ();
	}

	void AddSnow() {
		if (!addSnow) {
			return;
		}
		Color32[] cols = texture.GetPixels32();
		Texture2D tex = new Texture2D(texture.width, texture.height);
		tex.SetPixels32(cols);


		for (int i = branchStart; i < texture.height; i++) {
			for (int j = 0; j < texture.width; j++) {
				if (tex.GetPixel (j, i).a != 0) {
					// Only pixels with empty space directly above get snow, and the pixel below
					// also gets snow one time in four.
					if (tex.GetPixel (j, i + 1).a == 0) {
						texture.SetPixel (j, i, snowColor);
						if (Random.Range (1, 5) == 4) {
							texture.SetPixel (j, i - 1, snowColor);
						}
					}
				}
			}
		}
		Destroy(tex);
	}
}

/*
 * Grows two long branches with twigs from the trunk top, then at random adds one or two more, and
 * hangs a strip of vine colour from each branch and twig end.
 */
using UnityEngine;

public class VineTree : PixelTree {

	//Add a color for the vine
	public Color vineColor = new Color (85f / 255f, 107f / 255f, 47f / 255f);
	//Added ability to change whether or not vines are drawn
	public bool addVines = true;

	public VineTree() {}

	public override void DrawBranches () {
		Vector2 pos1 = new Vector2 (offset, treeHeight);
		Vector2 pos2 = new Vector2 (offset + treeWidth - 1, treeHeight);
		float angle1 = Random.Range (0, 2) == 0 ? 153.435f : 135f;
		float angle2 = Random.Range (0, 2) == 0 ? 26.565f : 45f;
		DrawBranch (pos1, angle1, Random.Range(12, 15),  trunkColor, true, true);
		DrawExtraBranch (0, true);
		DrawBranch (pos2, angle2, Random.Range(12, 15), trunkColor, true, true);
		DrawExtraBranch (1, false);

		// Type 1 adds one steep branch, and type 2 adds two more like the first pair; each gets
		// twigs through the next index in branches.
		int type = Random.Range (1, 3);

		if (type == 1) {
			float angle3 = 90f;
			angle3 += Random.Range (0, 2) == 0 ? 26.565f : -26.565f;

			// Angles above 90 start from the left trunk column and angles below 90 from the right.
			Vector2 pos3 = angle3 > 90f ? pos1 : pos2;
		
			// This branch is not added to the crowns, so type 1 yields 8 vine ends against 12 for
			// type 2.
			DrawBranch (pos3, angle3, Random.Range (10, 13), trunkColor, false, true);
			DrawExtraBranch (2, angle3 > 90f ? true : false);

		} else {
			DrawBranch (pos1, 116.565f, Random.Range(12, 15),  trunkColor, true, true);
			DrawExtraBranch (2, true);
			DrawBranch (pos2, 63.434998f, Random.Range(12, 15), trunkColor, true, true);
			DrawExtraBranch (3, false);
		}
	}

	void DrawExtraBranch(int branchIndex, bool left) {
		float[] angles = new float[2] {45f, 225f};
		if (!left) {
			angles [0] = 135f;
			angles [1] = 315f;
		}
		int ind = Random.Range (0, 2);
		DrawBranch (branches [branchIndex] [Random.Range (3, 6)], angles[ind], Random.Range (3, 5),trunkColor, true, false);
		ind = Random.Range (0, 2);
		DrawBranch (branches [branchIndex] [Random.Range (7, 10)], angles[ind], Random.Range (3, 5),trunkColor, true, false);
	}

	public override void DrawCrowns () {
		if (!addVines) {
			return;
		}
		Color col = vineColor;
		for (int i = 0; i < leafPoints.Count; i++ ) {
			int length = Random.Range (6, 11);
			for (int j = 0; j < length; j++) {
				// Each strip runs 6 to 10 pixels down from its end point.
				texture.SetPixel ((int)leafPoints[i].x, (int)leafPoints[i].y - j, col);
			}
		}
	}
}

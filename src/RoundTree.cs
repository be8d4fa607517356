/*
 * Places three branches near the top on alternating sides, with the first side chosen at random,
 * and gives each end and the trunk top a leaf crown.
 */
using UnityEngine;

public class RoundTree : PixelTree {

	public RoundTree() {}

	public override void DrawBranches () {
		int minLength = 4;
		int maxLength = 6;

		float[] angle1 = new float[] { 153.435f, 135f, 116.565f };
		float[] angle2 = new float[] { 26.565f, 45f, 63.434998f };

		bool firstLeft = Random.Range(0, 2) == 1 ? true : false ;

		// The first branch sits 8 to 12 rows below the top, and each next one sits 1 or 2 rows
		// higher.
		int start = treeHeight - Random.Range (8, 13);

		for (int i = 0; i < 3; i++) {
			float angle = 0;
			Vector2 pos = Vector2.zero;

			if (firstLeft) {
				angle = angle1 [Random.Range (0, angle1.Length)];
				pos = new Vector2 (offset - 1, start);
			} else {
				angle = angle2 [Random.Range (0, angle2.Length)];
				pos = new Vector2 (offset + treeWidth, start);
			}

			int length = Random.Range (minLength, maxLength + 1);

			DrawBranch (pos, angle, length, firstLeft ? trunkColor : PixelToolPG.Shade (trunkColor, 0.2f), true, false);
			firstLeft = !firstLeft;
			start += Random.Range (1, 3);
		}
	}

	public override void DrawCrowns () {
		int CAHeight = 8, CAWidth = 12;
		for (int i = 0; i < leafPoints.Count; i++) {
			// Subtracting a third rather than a half puts each end 4 columns and 2 rows in from
			// the crown's position, not at its centre.
			DrawCrown (CAWidth, CAHeight, (int)Mathf.Round (leafPoints [i].x) - CAWidth / 3, (int)Mathf.Round (leafPoints [i].y) - CAHeight / 3);
		}
		CAHeight = 10;
		CAWidth = 14;
		DrawCrown (CAWidth, CAHeight, (int)Mathf.Round(offset - CAWidth / 2), (int)Mathf.Round(treeHeight - CAHeight/2));
	}
}

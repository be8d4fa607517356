/*
 * Scatters short branches up the upper trunk, alternating sides with no more than two in a row. It
 * crowns each end and adds a larger crown at the top.
 */
using UnityEngine;

public class OpenTree : PixelTree {

	public OpenTree() {}

	public override void DrawBranches () {
		int minDiff = 3;
		int maxDiff = 5;
		int minLength = 3;
		int maxLength = 5;

		int space = 15;
		int end = treeHeight - minDiff;
		int i = space + Random.Range (-1, 2);

		int oneCount = 0;
		int zeroCount = 0;

		int prevInd = -1;
		while (i <= end) {
			float angle = 0;
			Vector2 pos = Vector2.zero;

			int ind = Random.Range (0, 2);

			if (ind == 1) {
				oneCount++;
				zeroCount = 0;
			} else {
				zeroCount++;
				oneCount = 0;
			}


			if (oneCount > 2) {
				ind = 0;
				oneCount = 0;
				zeroCount++;
			}

			if (zeroCount > 2) {
				ind = 1;
				oneCount++;
				zeroCount = 0;
			}

			if (ind == 1) {
				// Left branches take one of the first three angles and right branches one of the
				// last three.
				angle = firstOrderBranchAngles[Random.Range(0, 3)];
				pos = new Vector2 (offset - 1, i);
			} else {
				angle = firstOrderBranchAngles[Random.Range(3, 6)];
				pos = new Vector2 (offset + treeWidth, i);
			}

			int length = Random.Range (minLength, maxLength + 1);

			DrawBranch (pos, angle, length, ind == 1 ? trunkColor : PixelToolPG.Shade (trunkColor, 0.2f), true, false);

			// A branch on the same side as the last one moves up 3 to 5 rows and a switch moves up
			// 1 to 5, so same-side branches are at least 3 rows apart.
			int add = ind == prevInd ? minDiff : 1;
			i += Random.Range (add, maxDiff + 1);
			prevInd = ind;

		}
	}

	public override void DrawCrowns () {
		int CAHeight = 6, CAWidth = 8;
		for (int i = 0; i < leafPoints.Count; i++) {
			DrawCrown (CAWidth, CAHeight, (int)Mathf.Round (leafPoints [i].x) - CAWidth / 2, (int)Mathf.Round (leafPoints [i].y) - CAHeight / 2);
		}
		CAHeight = 10;
		CAWidth = 14;
		// A 14 by 10 crown is centred on column offset at the trunk's top row.
		DrawCrown (CAWidth, CAHeight, (int)Mathf.Round(offset - CAWidth / 2), (int)Mathf.Round(treeHeight - CAHeight/2));
	}
}

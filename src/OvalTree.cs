/*
 * Packs very short branches tightly up the trunk from about row 10, crowns each end with a 10 by 6
 * leaf patch and caps the top with a 10 by 8 patch.
 */
using UnityEngine;

public class OvalTree : PixelTree {

	public OvalTree() {}

	public override void DrawBranches () {
		int minLength = 1;
		int maxLength = 2;

		int space = 10;
		int end = treeHeight - 1;
		int i = space + Random.Range (-1, 2);

		int oneCount = 0;
		int zeroCount = 0;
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


			// More than two branches in a row on one side forces the next onto the other side.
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
				angle = firstOrderBranchAngles[Random.Range(0, 3)];
				pos = new Vector2 (offset - 1, i);
			} else {
				angle = firstOrderBranchAngles[Random.Range(3, 6)];
				pos = new Vector2 (offset + treeWidth, i);
			}

			// Lengths of 1 or 2 and steps of 1 or 2 rows give a branch every row or two, from row
			// 9 to 11 up to treeHeight-1.
			int length = Random.Range (minLength, maxLength + 1);
			DrawBranch (pos, angle, length, ind == 1 ? trunkColor : PixelToolPG.Shade (trunkColor, 0.2f), true, false);
			i += Random.Range (1, 3);
		}
	}

	public override void DrawCrowns () {
		int CAHeight = 6, CAWidth = 10;
		for (int i = 0; i < leafPoints.Count; i++) {
			DrawCrown (CAWidth, CAHeight, (int)Mathf.Round (leafPoints [i].x) - CAWidth / 2, (int)Mathf.Round (leafPoints [i].y) - CAHeight / 2);
		}
		CAHeight = 8;
		CAWidth = 10;
		DrawCrown (CAWidth, CAHeight, (int)Mathf.Round(offset - CAWidth / 2), (int)Mathf.Round(treeHeight - CAHeight/2));
	}
}

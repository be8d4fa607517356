/*
 * Stacks up to ten tiers of left and right branches 4 rows apart, each tier 1 or 2 pixels shorter
 * than the one below, and crowns every end.
 */
using UnityEngine;

public class PyramidTree : PixelTree {

	public PyramidTree() {}

	public override void DrawBranches () {
		// With treeHeight 33, the first tier is at row 13 to 15; tiers stop once the row passes
		// treeHeight-2, which gives five tiers here.
		int start = treeHeight / 3 + Random.Range (2, 5);
		int maxLength = 8;
		int tierSpacing = 4;
		int leftMax = Random.Range (6, maxLength);
		int rightMax = Random.Range (6, maxLength);
		for (int i = 0; i < 10; i++) {
			int leftLength = Random.Range (leftMax - 1, leftMax + 1);
			int rightLength = Random.Range (rightMax - 1, rightMax + 1);
			float angle = 0;
			Vector2 pos = Vector2.zero;

			angle = firstOrderBranchAngles[Random.Range(0, 3)];
			pos = new Vector2 (offset - 1, start);
			DrawBranch (pos, angle, leftLength,  trunkColor, true, false);

			angle = firstOrderBranchAngles[Random.Range(3, 6)];
			pos = new Vector2 (offset + treeWidth, start);
			DrawBranch (pos, angle, rightLength,  PixelToolPG.Shade (trunkColor,0.2f), true, false);
			start += tierSpacing;
			leftMax = leftLength - 1;
			rightMax = rightLength -1;
			if (start > treeHeight - 2) {
				break;
			}
		}
	}

	public override void DrawCrowns () {
		int CAHeight = 6, CAWidth = 12;
		for (int i = 0; i < leafPoints.Count; i++) {
			DrawCrown (CAWidth, CAHeight, (int)Mathf.Round (leafPoints [i].x) - CAWidth / 2, (int)Mathf.Round (leafPoints [i].y) - CAHeight / 2);
		}
		CAHeight = 8;
		CAWidth = 12;
		// Dividing by 1.2 sets the top crown lower than half-height centring would: for treeHeight
		// 33 its row argument is 26.
		DrawCrown (CAWidth, CAHeight, (int)Mathf.Round(offset - CAWidth / 2), (int)Mathf.Round(treeHeight - CAHeight/1.2f));
	}
}

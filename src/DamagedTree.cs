/*
 * Draws a bare trunk with branches on alternating sides that shorten by one pixel per branch, and
 * adds no leaves.
 */
using UnityEngine;

public class DamagedTree : PixelTree {

	public DamagedTree() {}

	public override void DrawBranches () {
		int start = 8;
		int end = treeHeight - 1;
		int leftLength = Random.Range (8, 10);
		int rightLength = Random.Range (8, 10);
		int i = start + Random.Range (-1, 2);

		int oneCount = 0;
		int zeroCount = 0;
		while (i <= end) {
			// Both bounds are equal, so the current length is simply leftLength.
			int curLeftLength = Random.Range (leftLength, leftLength);
			int curRightLength = Random.Range (rightLength, rightLength);
			int ind = Random.Range (0, 2);

			if (ind == 1) {
				oneCount++;
				zeroCount = 0;
			} else {
				zeroCount++;
				oneCount = 0;
			}


			// Three picks in a row for one side flip the side, so no more than two consecutive
			// branches share a side.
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



			Vector2 pos;
			if (ind == 1) {
				pos = new Vector2 (offset - 1, i);
				DrawBranch (pos, firstOrderBranchAngles [1], curLeftLength, ind == 1 ? trunkColor : PixelToolPG.Shade (trunkColor, 0.2f), true, false);
			} else {
				pos = new Vector2 (offset + treeWidth, i);
				DrawBranch (pos, firstOrderBranchAngles [4], curRightLength, ind == 1 ? trunkColor : PixelToolPG.Shade (trunkColor, 0.2f), true, false);
			}

			// Both lengths shrink on every pass whichever side was drawn, giving for example 9, 8,
			// 7 and so on.
			leftLength = curLeftLength - 1;
			rightLength = curRightLength - 1;
			i += Random.Range (2,4);
		}
	}

	public override void DrawCrowns () {
	}
}

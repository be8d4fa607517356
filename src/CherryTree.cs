/*
 * Grows four long branches from the trunk top, each followed by two short twigs from points along
 * it, and puts a leaf crown on every branch and twig end.
 */
using UnityEngine;

public class CherryTree : PixelTree {

	public CherryTree() {}

	public override void DrawBranches () {
		Vector2 pos1 = new Vector2 (offset, treeHeight);
		Vector2 pos2 = new Vector2 (offset + treeWidth - 1, treeHeight);
		float angle1 = Random.Range (0, 2) == 0 ? 153.435f : 135f;
		float angle2 = Random.Range (0, 2) == 0 ? 26.565f : 45f;
		DrawBranch (pos1, angle1, Random.Range(12, 15),  trunkColor, true, true);
		// The twig helper looks branches up by index, so each main branch must be drawn just
		// before its matching call.
		DrawExtraBranches (0, true);
		DrawBranch (pos2, angle2, Random.Range(12, 15), trunkColor, true, true);
		DrawExtraBranches (1, false);
		DrawBranch (pos1, 116.565f, Random.Range(12, 15),  trunkColor, true, true);
		DrawExtraBranches (2, true);
		DrawBranch (pos2, 63.434998f, Random.Range(12, 15),  trunkColor, true, true);
		DrawExtraBranches (3, false);
	}

	void DrawExtraBranches(int branchIndex, bool left) {
		float[] angles = new float[2] {45f, 225f};
		if (!left) {
			angles [0] = 135f;
			angles [1] = 315f;
		}
		int ind = Random.Range (0, 2);
		// Picks stored points 3 to 5 and 7 to 9; a main branch stores 12 to 14 points, so both
		// indices exist.
		DrawBranch (branches [branchIndex] [Random.Range (3, 6)], angles[ind], Random.Range (3, 5),trunkColor, true, false);
		ind = Random.Range (0, 2);
		DrawBranch (branches [branchIndex] [Random.Range (7, 10)], angles[ind], Random.Range (3, 5),trunkColor, true, false);
	}

	public override void DrawCrowns () {
		int CAHeight = 6, CAWidth = 10;
		for (int i = 0; i < leafPoints.Count; i++) {
			// Centres a 10 by 6 crown on each of the 12 ends: four branches plus eight twigs.
			DrawCrown (CAWidth, CAHeight, (int)Mathf.Round (leafPoints [i].x) - CAWidth / 2, (int)Mathf.Round (leafPoints [i].y) - CAHeight / 2);
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for leafy trees: the trunk is drawn first, then the subclass's branches and crowns, then an
/// optional base.
/// </summary>
public abstract class PixelTree : PixelAsset {

	//Variables used to keep track of tree dimensions
	protected int treeHeight;
	protected int treeWidth;

	//Variables used to keep track of points and branches along with 
	//their appropriate functions to calculate angles for
	protected List<Vector2> leafPoints;
	protected List<List<Vector2>> branches;
	/// <summary>
	/// Left-side angles are at indices 0 to 2 and right-side angles at 3 to 5, as the subclasses
	/// index them.
	/// </summary>
	protected float[] firstOrderBranchAngles = new float[] {180f, 153.435f, 206.565f, 0f, 26.565f, -26.565f};
	protected float[] secondOrderBranchAngles = new float[] {135f, 116.565f, 225f, 243.435f, 45f, 63.434998f, 315f, 296.565f};

	public abstract void DrawBranches();
	public abstract void DrawCrowns();

	//One way to add more custom colors
	//Diffrent parts of the tree can have different properties
	[Range(20,35)]
	public int maxHeight = 35;
	[Range(15,35)]
	public int minHeight = 30;
	[Range(2,3)]
	public int maxWidth = 3;
	[Range(2,3)]
	public int minWidth = 2;
	public Color trunkColor = new Color (120f / 255f, 84f / 255f, 30f / 255f);
	public Color leafColor = new Color (38f / 255f, 128f / 255f, 38f / 255f);

	//Custom variable that allows the tree base to be toggled on/off
	public bool addTreeBase = true;

	protected override void SetupTexture () {
		texDimensions = 50;
		base.SetupTexture ();
	}

	//Function used to set the tree's parameters
	protected virtual void SetTreeParameters() {
		// Both bounds are inclusive because one is added to the exclusive upper bound.
		treeHeight = Random.Range (minHeight, maxHeight + 1);
		treeWidth = Random.Range (minWidth, maxWidth + 1);
		// These lists are recreated on every draw so points from an earlier tree do not carry
		// over.
		leafPoints = new List<Vector2> ();
		branches = new List<List<Vector2>> ();
	}

	public override void Draw () {
		SetTreeParameters ();
		DrawTree ();
	}

	//Used to draw a tree
	//The branch and crown designs are supplied 
	//by the children classes through the abstract functions
	protected void DrawTree() {
		DrawMainBranch (treeHeight, treeWidth, 0.25f);
		// Branches must run before crowns, since they fill leafPoints and branches.
		DrawBranches ();
		DrawCrowns ();

		// The base is drawn last so it covers any leaves over the bottom rows.
		if (addTreeBase) {
			DrawBase ();
		}
	}

	//Function used to draw the trunk of the tree
	protected void DrawMainBranch(int height, int width) {
		float prob = 0f;
		if (width == 2) {
			prob = 0.2f;
		} else {
			prob = 0.1f;
		}
		for (int i = 0; i < height; i++) {
			float cur = 0f;

			for (int j = 0; j < width; j++) {
				texture.SetPixel (j + offset, i, PixelToolPG.Shade (trunkColor, cur));
				cur += prob;
			}
		}
	}

	//Function used to draw the trunk of the tree
	protected void DrawMainBranch(int height, int width, float prob) {
		// A shaded middle pixel resets the chance to zero, so two shaded middle pixels never sit
		// on consecutive rows.
		float prevProb = prob;
		for (int i = 0; i < height; i++) {
			for (int j = 0; j < width; j++) {
				Color col = trunkColor;
				if (width == 2) {
					if (j == 0) {
						col = PixelToolPG.Shade (trunkColor, 0f);
					} else {
						col = PixelToolPG.Shade (trunkColor, 0.2f);
					}
				} else {
					if (j == 0) {
						col = PixelToolPG.Shade (trunkColor, 0f);

					} else if (j == 1) {
						if (Random.Range (0f, 1f) < prevProb) {
							col = PixelToolPG.Shade (trunkColor, 0.2f);
							prevProb = 0;
						} else {
							col = PixelToolPG.Shade (trunkColor, 0.0f);
							prevProb = prob;
						}
					} else {
						col = PixelToolPG.Shade (trunkColor, 0.2f);
					}
				}
				texture.SetPixel (j + offset, i, col);
			}
		}
	}

	//Used to draw a tree branch given the position of the first point of the branch,
	//the angle of the branch, the length of the branch, who the end points of the branch should be added to,
	//and whether or not this branch can be added to be made into a branch
	protected void DrawBranch(Vector2 pos, float angle, int length, Color col, bool addToCrowns, bool addToBranches) {
		// The end point is rounded to whole pixels so crowns and the drawn line line up.
		Vector2 pos2 = new Vector2 (Mathf.Round(PixelToolPG.GetPointOnLine (pos, angle, length).x), Mathf.Round(PixelToolPG.GetPointOnLine (pos, angle, length).y));
		PixelToolPG.DrawBresenhamLine (texture, col, pos, pos2);
		if (addToCrowns) {
			leafPoints.Add (pos2);
		}
		// This records the branch's rounded points from 0 to length minus 1, so twigs can start
		// from them by index.
		if (addToBranches) {
			branches.Add (new List<Vector2> ());
			for (int i = 0; i < length; i++) {
				Vector2 point = PixelToolPG.GetPointOnLine (pos, angle, i);
				branches [branches.Count - 1].Add (new Vector2(Mathf.Round(point.x), Mathf.Round(point.y)));
			}
		}
	}

	//Used to draw a tree crown given its width, height, and position in the texture
	//Leaves are drawn with cellular automata
	protected void DrawCrown(int width, int height, int posX, int posY) {
		bool[,] leaves = CAPG.CellularAutomata (height, width, false, 90, 2, true, 4, 2);
		leaves = CAPG.PlaceInWorld (new bool[texDimensions, texDimensions], leaves, posX, posY);
		// This counts the occupied rows from the bottom, so the lower third is darker and the top
		// uses the base leaf colour.
		int leafRow = 1;
		for (int i = 0; i < texDimensions; i++) {
			bool rowHasLeaves = false;
			for (int j = 0; j < texDimensions; j++) {
				if (leaves [i, j]) {
					Color curLeafColor;
					// For a height of 6, rows 1 and 2 are shaded 0.2, row 3 is shaded 0.1, and the
					// rest mix toward unshaded.
					if (leafRow <= (height / 3) / 2) {
						curLeafColor = PixelToolPG.Shade (leafColor, 0.2f);
					} else if (leafRow > (height / 3) / 2 && leafRow <= (height / 3)) {
						if (Random.Range (1, 11) <= 7) {
							curLeafColor = PixelToolPG.Shade (leafColor, 0.2f);
						} else {
							curLeafColor = PixelToolPG.Shade (leafColor, 0.1f);
						}
					} else if (leafRow > (height / 3) && leafRow <= (height / 2)) {
						curLeafColor = PixelToolPG.Shade (leafColor, 0.1f);
					} else if (leafRow > (height / 2) && leafRow <= (height / 3) * 2) {
						if (Random.Range (1, 11) <= 7) {
							curLeafColor = PixelToolPG.Shade (leafColor, 0.1f);
						} else {
							curLeafColor = PixelToolPG.Shade (leafColor, 0f);
						}
					} else if (leafRow > (height / 3) * 2 && leafRow <= (height / 6) * 5) {
						if (Random.Range (1, 11) <= 9) {
							curLeafColor = PixelToolPG.Shade (leafColor, 0f);
						} else {
							curLeafColor = PixelToolPG.Shade (leafColor, 0.1f);
						}
					} else {
						curLeafColor = PixelToolPG.Shade (leafColor, 0f);
					}
					texture.SetPixel (j, i, curLeafColor);
					rowHasLeaves = true;
				}
			}
			if (rowHasLeaves) {
				leafRow++;
			}

		}
	}

	//Used to draw a base for the tree
	protected void DrawBase() {
		int leftMax = 3;
		int rightMax = 3;
		for (int i = 0; i < 3; i++) {
			int leftLength = Random.Range (leftMax - 1, leftMax + 1);
			for (int j = 0; j > leftLength*-1; j--) {
				texture.SetPixel (j + offset - 1, i, trunkColor);
			}
			int rightLength = Random.Range (rightMax - 1, rightMax + 1);
			for (int j = 0; j < rightLength; j++) {
				texture.SetPixel (j + offset + treeWidth, i, PixelToolPG.Shade (trunkColor, 0.2f));
			}
			leftMax = leftLength - 1;
			rightMax = rightLength - 1;
		}
	}
}

/*
 * Draws a random cactus into the inherited texture: a four-column stem of random height, zero to
 * two bent arms, then optional spines. Each arm is a three-row stub out from the stem, joined to a
 * three-column upright. Spines are picked from a snapshot of the finished body, so they have to
 * come last.
 */
using UnityEngine;

public class CactusTree : PixelAsset {

	//Variables used to keep track of tree parameters
	int treeHeight;
	int treeWidth = 4;
	[Range(15,25)]
	public int maxHeight = 25;
	[Range(15,25)]
	public int minHeight = 20;

	//Custom colors that can be used to change tree colors
	public Color trunk = new Color(71f/255f, 154f/255f, 33f/255f);
	public Color shade = new Color(29f/255f, 103f/255f, 65f/255f);
	public Color highlight = new Color(165f/255f, 203f/255f, 88f/255f);

	//Customizable variables
	public bool addSpines = true;
	public bool alwaysTwoBranches = true;

	protected override void SetupTexture () {
		texDimensions = 50;
		base.SetupTexture ();
	}

	public override void Draw () {
		// treeHeight must be set first, because arm placement and the spine scan both read it.
		SetTreeParameters ();
		DrawCactus ();
	}

	void SetTreeParameters() {
		treeHeight = Random.Range (minHeight, maxHeight+1);
	}

	void DrawCactus() {
		DrawMainBranch (treeHeight, treeWidth);
		// Integer Random.Range excludes its upper bound, so there are 0, 1 or 2 arms.
		int armCount = Random.Range (0, 3);
		// This overrides the random count, so both arms are drawn.
		if (alwaysTwoBranches) {
			armCount = 2;
		}
		switch (armCount) {
		case 1:
			AddTrunk (Random.Range (0, 2) == 1 ? true : false);
			break;
		case 2:
			AddTrunk (true);
			AddTrunk (false);
			break;
		}

		if (addSpines) {
			AddSpines ();
		}
	}

	void DrawMainBranch(int height, int width) {
		for (int i = 0; i < height; i++) {
			for (int j = 0; j < width; j++) {
				Color col = trunk;
				switch (j) {
				case 0:
					// Rolls run from 1 to 10: column 0 gets the highlight nine times in ten, and
					// column 2 gets the shade three times in ten.
					if (Random.Range(1,11) <= 9) {
						col = highlight;
					}
					break;
				case 1:
					break;
				case 2:
					if (Random.Range(1,11) <= 3) {
						col = shade;
					}
					break;
				case 3:
					col = shade;
					break;
				}
				texture.SetPixel (j + offset, i, col);
			}
		}
		// Caps the stem with two pixels on its middle columns, one row above its last row.
		texture.SetPixel (offset + 1, treeHeight, trunk);
		texture.SetPixel (offset + 2, treeHeight, shade);
	}

	void AddTrunk(bool left) {
		// With treeHeight 20, the arm leaves the stem at row 6 to 9, rises 6 to 10 rows and
		// reaches out 3 to 5 pixels.
		int startHeight = Random.Range (6, treeHeight / 2);
		int height = Random.Range (6, 11);
		int length = Random.Range (3, 6);


		DrawTrunk (left, startHeight, length, height);
	}

	void DrawTrunk(bool left, int startHeight, int length, int height) {
		if (left) {
			DrawHorizontalTrunk (true, startHeight, length);
			// The upright overlaps the stub's outer two columns: for length 4, the stub spans
			// offset-4 to offset-1 and the upright spans offset-5 to offset-3.
			DrawVerticalTrunk (offset - length - 1, height, startHeight, true);
		} else {
			DrawHorizontalTrunk (false, startHeight, length);
			DrawVerticalTrunk (offset + length - 2 + treeWidth, height, startHeight, false);
		}
	}

	void DrawHorizontalTrunk(bool left, int startHeight, int length) {
		for (int i = 0; i < 3; i++) {
			Color col = trunk;
			switch (i) {
			case 0:
				col = shade;
				break;
			case 1:
				col = trunk;
				break;
			case 2:
				col = highlight;
				break;
			}
			for (int j = 0; j < length; j++) {
				texture.SetPixel (left ? offset - j - 1 : offset + j + treeWidth, startHeight + i, col);
			}
		}

		if (left) {
			texture.SetPixel (offset, startHeight + 1, trunk);
			texture.SetPixel (offset, startHeight, shade);
			texture.SetPixel (offset, startHeight - 1, shade);
		} else {
			texture.SetPixel (offset + treeWidth, startHeight + 2, shade);
		}


	}

	/// <summary>
	/// Inside this method, offset is the upright's leftmost column and hides the inherited field.
	/// </summary>
	void DrawVerticalTrunk(int offset, int height, int startHeight, bool left) {
		for (int i = 0; i < 3; i++) {
			Color col = trunk;
			switch (i) {
			case 0:
				col = highlight;
				break;
			case 1:
				col = trunk;
				break;
			case 2:
				col = shade;
				break;
			}
			for (int j = 0; j < height; j++) {
				texture.SetPixel (i + offset, startHeight + j, col);
			}
		}

		if (left) {
			texture.SetPixel (offset, startHeight, trunk);
			texture.SetPixel (offset + 1, startHeight, shade);
			texture.SetPixel (offset + 2, startHeight + 1, trunk);
			texture.SetPixel (offset + 2, startHeight + 2, shade);
			texture.SetPixel (offset + 3, startHeight + 2, shade);
			texture.SetPixel (offset + 1, startHeight + height, shade);
		} else {
			texture.SetPixel (offset, startHeight, shade);
			texture.SetPixel (offset + 1, startHeight, shade);
			texture.SetPixel (offset, startHeight + 1, trunk);
			texture.SetPixel (offset + 1, startHeight + height, shade);
		}
	}

	void AddSpines() {
		// Reads use this copy and writes go to the texture, so spines placed in this pass are
		// never taken for cactus body.
		Color32[] cols = texture.GetPixels32();
		Texture2D tex = new Texture2D(texture.width, texture.height);
		tex.SetPixels32 (cols);

		int probability = 2;
		bool decreaseSpines = false;
		for (int i = 3; i < treeHeight; i++) {
			// A spine in one row zeroes the chance for the next row, so spines never sit on two
			// adjacent rows.
			if (decreaseSpines) {
				probability = 0;
			}
			decreaseSpines = false;
			for (int j = 0; j < texture.width; j++) {
				if (tex.GetPixel (j, i).a != 0) {
					// Each transparent side of a body pixel gets a spine with a chance of
					// probability in 10.
					if (tex.GetPixel (j + 1, i).a == 0 && (Random.Range (1, 11) <= probability)) {
						texture.SetPixel (j + 1, i, highlight);
						decreaseSpines = true;
					}
					if (tex.GetPixel (j - 1, i).a == 0 && (Random.Range (1, 11) <= probability)) {
						texture.SetPixel (j - 1, i, highlight);
						decreaseSpines = true;
					}
				}
			}
			probability = 2;

		}
		Destroy(tex);
	}


}

using UnityEngine;

/// <summary>
/// Cellular automata for generated shapes. Grids are indexed [row, column], row 0 at the bottom,
/// so a cell [i, j] is the pixel at x = j, y = i.
/// </summary>
public static class CAPG {

	/// <summary>
	/// Fills a height by width grid at random, fillPercent cells in a hundred alive, then smooths
	/// it the given number of times: a cell with more than neighbourThreshold living neighbours
	/// lives, one with fewer dies, and one with exactly that many stays as it is. Cells beyond the
	/// edge count as alive when edgesAreAlive; neighbours are the eight around a cell, or only the
	/// four beside it when countDiagonals is false. Last, living cells with fewer than
	/// minNeighbours living neighbours are removed, which clears stray pixels.
	/// </summary>
	public static bool[,] CellularAutomata (int height, int width, bool edgesAreAlive, int fillPercent, int iterations, bool countDiagonals, int neighbourThreshold, int minNeighbours) {
		bool[,] cells = new bool[height, width];
		for (int i = 0; i < height; i++) {
			for (int j = 0; j < width; j++) {
				cells [i, j] = Random.Range (0, 100) < fillPercent;
			}
		}

		for (int step = 0; step < iterations; step++) {
			// Each step reads the previous grid only, so the order of the cells does not matter.
			bool[,] next = new bool[height, width];
			for (int i = 0; i < height; i++) {
				for (int j = 0; j < width; j++) {
					int neighbours = CountNeighbours (cells, i, j, edgesAreAlive, countDiagonals);
					if (neighbours > neighbourThreshold) {
						next [i, j] = true;
					} else if (neighbours < neighbourThreshold) {
						next [i, j] = false;
					} else {
						next [i, j] = cells [i, j];
					}
				}
			}
			cells = next;
		}

		bool[,] cleaned = new bool[height, width];
		for (int i = 0; i < height; i++) {
			for (int j = 0; j < width; j++) {
				cleaned [i, j] = cells [i, j] && CountNeighbours (cells, i, j, false, countDiagonals) >= minNeighbours;
			}
		}
		return cleaned;
	}

	static int CountNeighbours (bool[,] cells, int row, int column, bool edgesAreAlive, bool countDiagonals) {
		int height = cells.GetLength (0);
		int width = cells.GetLength (1);
		int count = 0;
		for (int i = row - 1; i <= row + 1; i++) {
			for (int j = column - 1; j <= column + 1; j++) {
				if (i == row && j == column) {
					continue;
				}
				if (!countDiagonals && i != row && j != column) {
					continue;
				}
				if (i < 0 || j < 0 || i >= height || j >= width) {
					if (edgesAreAlive) {
						count++;
					}
				} else if (cells [i, j]) {
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Copies the living cells of shape into world with the shape's bottom left cell at column
	/// posX, row posY. Cells that fall outside the world are dropped. Returns world.
	/// </summary>
	public static bool[,] PlaceInWorld (bool[,] world, bool[,] shape, int posX, int posY) {
		for (int i = 0; i < shape.GetLength (0); i++) {
			for (int j = 0; j < shape.GetLength (1); j++) {
				int row = posY + i;
				int column = posX + j;
				if (shape [i, j] && row >= 0 && column >= 0 && row < world.GetLength (0) && column < world.GetLength (1)) {
					world [row, column] = true;
				}
			}
		}
		return world;
	}
}

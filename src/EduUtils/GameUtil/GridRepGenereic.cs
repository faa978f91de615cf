using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Common;

namespace EduUtils
{
	namespace GameUtil
	{
		/// <summary>
		/// A grid of cells held as rows: this[i][j] is cell j of row i, and GridPoint(i, j) names
		/// it. Row i is below row i - 1, cell j + 1 right of cell j. The rows are read from the
		/// hierarchy the first time they are needed: each child of this object is a row and each
		/// child of a row a cell (the GameObject itself, or its TCell component). Enumerating gives
		/// every cell, row by row.
		/// </summary>
		public class GridRepGenereic<TCell, TArray> : MonoBehaviour, IEnumerable<TCell>
			where TCell : UnityEngine.Object
			where TArray : MultiDimensionalArray<TCell>
		{
			[NonSerialized]
			private TArray[] cells;

			private TArray[] grid {
				get {
					if (cells == null)
						cells = readHierarchy ();
					return cells;
				}
			}

			private TArray[] readHierarchy ()
			{
				TArray[] rows = new TArray[transform.childCount];
				for (int i = 0; i < rows.Length; i++) {
					Transform row = transform.GetChild (i);
					rows [i] = (TArray)Activator.CreateInstance (typeof(TArray), row.childCount);
					for (int j = 0; j < row.childCount; j++) {
						GameObject cell = row.GetChild (j).gameObject;
						rows [i] [j] = typeof(TCell) == typeof(GameObject) ? cell as TCell : cell.GetComponent (typeof(TCell)) as TCell;
					}
				}
				return rows;
			}

			public int rows {
				get { return grid.Length; }
			}

			/// <summary>
			/// The length of the first row.
			/// </summary>
			public int cols {
				get { return grid.Length == 0 ? 0 : grid [0].Length; }
			}

			public TArray this [int row] {
				get { return grid [row]; }
			}

			private bool contains (GridPoint point)
			{
				return point.x >= 0 && point.x < rows && point.y >= 0 && point.y < grid [point.x].Length;
			}

			public bool hasAbove (GridPoint point)
			{
				return contains (new GridPoint (point.x - 1, point.y));
			}

			public bool hasBelow (GridPoint point)
			{
				return contains (new GridPoint (point.x + 1, point.y));
			}

			public bool hasToLeft (GridPoint point)
			{
				return contains (new GridPoint (point.x, point.y - 1));
			}

			public bool hasToRight (GridPoint point)
			{
				return contains (new GridPoint (point.x, point.y + 1));
			}

			/// <summary>
			/// True for cells side by side or one above the other; diagonal cells are not
			/// neighbours.
			/// </summary>
			public bool isNeighbor (GridPoint a, GridPoint b)
			{
				return Math.Abs (a.x - b.x) + Math.Abs (a.y - b.y) == 1;
			}

			/// <summary>
			/// The cells of the grid around point: above, below, left and right, and with diagonals
			/// the four corners too.
			/// </summary>
			public GridPoint[] getNeighbors (GridPoint point, bool diagonals)
			{
				List<GridPoint> neighbors = new List<GridPoint> ();
				for (int dx = -1; dx <= 1; dx++) {
					for (int dy = -1; dy <= 1; dy++) {
						if ((dx == 0 && dy == 0) || (!diagonals && dx != 0 && dy != 0))
							continue;
						GridPoint next = new GridPoint (point.x + dx, point.y + dy);
						if (contains (next))
							neighbors.Add (next);
					}
				}
				return neighbors.ToArray ();
			}

			/// <summary>
			/// Where cell sits in the grid; throws ArgumentException when it is not one of its
			/// cells.
			/// </summary>
			public GridPoint getPositionOfDirectChild (TCell cell)
			{
				for (int i = 0; i < rows; i++)
					for (int j = 0; j < grid [i].Length; j++)
						if (grid [i] [j] == cell)
							return new GridPoint (i, j);
				throw new ArgumentException (cell + " is not a cell of " + name);
			}

			public IEnumerator<TCell> GetEnumerator ()
			{
				foreach (TArray row in grid)
					foreach (TCell cell in row)
						yield return cell;
			}

			IEnumerator IEnumerable.GetEnumerator ()
			{
				return GetEnumerator ();
			}
		}
	}
}

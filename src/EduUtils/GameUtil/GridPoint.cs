namespace EduUtils
{
	namespace GameUtil
	{
		/// <summary>
		/// A cell of a grid: x is the first index (the row of a GridRep), y the second. Two points
		/// are equal when both indexes are.
		/// </summary>
		[System.Serializable]
		public struct GridPoint
		{
			public int x;
			public int y;

			public GridPoint (int x, int y)
			{
				this.x = x;
				this.y = y;
			}

			public override bool Equals (object obj)
			{
				return obj is GridPoint && this == (GridPoint)obj;
			}

			public override int GetHashCode ()
			{
				return x * 397 ^ y;
			}

			public static bool operator == (GridPoint a, GridPoint b)
			{
				return a.x == b.x && a.y == b.y;
			}

			public static bool operator != (GridPoint a, GridPoint b)
			{
				return !(a == b);
			}

			public override string ToString ()
			{
				return "(" + x + "," + y + ")";
			}
		}
	}
}

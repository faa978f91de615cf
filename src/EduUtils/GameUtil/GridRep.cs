using UnityEngine;

namespace EduUtils
{
	namespace GameUtil
	{
		/// <summary>
		/// A grid whose cells are GameObjects.
		/// </summary>
		public class GridRep : GridRepGenereic<GameObject, MultiDimensionalGameObjectArray>
		{
		}
	}
}

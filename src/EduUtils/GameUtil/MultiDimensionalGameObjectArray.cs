/*
 * Fixes the row type to GameObject for GridRep; GridRep calls the int constructor through
 * Activator when it reads each row.
 */
using UnityEngine;
using EduUtils.Common;

namespace EduUtils
{
	namespace GameUtil
	{
		/// <summary>
		/// A row of GameObjects.
		/// </summary>
		[System.Serializable]
		public class MultiDimensionalGameObjectArray : MultiDimensionalArray<GameObject>
		{
			public MultiDimensionalGameObjectArray ()
			{
			}

			public MultiDimensionalGameObjectArray (int size) : base (size)
			{
			}
		}
	}
}

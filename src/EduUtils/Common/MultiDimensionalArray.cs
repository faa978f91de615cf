using System.Collections.Generic;

namespace EduUtils
{
	namespace Common
	{
		/// <summary>
		/// One row of elements, kept in a class so that arrays of rows can be set in the scene.
		/// Enumerating gives the elements in order.
		/// </summary>
		[System.Serializable]
		public class MultiDimensionalArray<T>
		{
			public T[] elements;

			public MultiDimensionalArray () : this (0)
			{
			}

			public MultiDimensionalArray (int size)
			{
				elements = new T[size];
			}

			public int Length {
				get { return elements.Length; }
			}

			public T this [int index] {
				get { return elements [index]; }
				set { elements [index] = value; }
			}

			public IEnumerator<T> GetEnumerator ()
			{
				return ((IEnumerable<T>)elements).GetEnumerator ();
			}
		}
	}
}

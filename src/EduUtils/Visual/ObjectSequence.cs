using System;
using UnityEngine;

namespace EduUtils
{
	namespace Visual
	{
		/// <summary>
		/// Shows one of its direct children at a time: the current child is active, every other
		/// child inactive. The children are taken, in order, the first time they are needed; the
		/// shown index is kept from Awake on, so a copy shows what its original showed.
		/// </summary>
		public class ObjectSequence : MonoBehaviour
		{
			[SerializeField]
			private GameObject[] sequence;
			[SerializeField]
			private int currentChildIndex;

			public GameObject[] children {
				get {
					if (sequence == null || sequence.Length == 0) {
						sequence = new GameObject[transform.childCount];
						for (int i = 0; i < sequence.Length; i++)
							sequence [i] = transform.GetChild (i).gameObject;
					}
					return sequence;
				}
			}

			public int CurrentChildIndex {
				get { return currentChildIndex; }
			}

			/// <summary>
			/// Null when there are no children.
			/// </summary>
			public GameObject CurrentChild {
				get { return currentChildIndex < children.Length ? children [currentChildIndex] : null; }
			}

			private void Awake ()
			{
				if (children.Length > 0)
					show ();
			}

			/// <summary>
			/// Throws ArgumentOutOfRangeException for an index outside the children.
			/// </summary>
			public void setCurrentChildIndex (int index)
			{
				if (index < 0 || index >= children.Length)
					throw new ArgumentOutOfRangeException ("index", index, name + " has " + children.Length + " children");
				currentChildIndex = index;
				show ();
			}

			private void show ()
			{
				for (int i = 0; i < children.Length; i++)
					if (children [i] != null)
						children [i].SetActive (i == currentChildIndex);
			}
		}
	}
}

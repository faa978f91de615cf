using UnityEngine;
using EduUtils.Events;

namespace EduUtils
{
	namespace Interface
	{
		/// <summary>
		/// The main menu. ownsGame tells whether the full version is owned; it is false unless code
		/// sets it. Without it the locked books show demoBox, which a click closes again.
		/// </summary>
		public class MainInterface : MonoBehaviour
		{
			public static bool ownsGame;

			public GameObject demoBox;

			private void Start ()
			{
				if (demoBox != null)
					demoBox.GetOrAddComponent<MouseEventSystem> ().MouseEvent += demoBoxClick;
			}

			public void showDemoBox ()
			{
				demoBox.SetActive (true);
			}

			private void demoBoxClick (GameObject target, MouseEventType type)
			{
				if (type == MouseEventType.CLICK)
					demoBox.SetActive (false);
			}
		}
	}
}

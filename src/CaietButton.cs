/*
 * Opens a book scene named "interface_book" plus index. Without ownsGame, books above index 1 are
 * grayed and show the demo box instead.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Interface.Navigation;

public class CaietButton : MonoBehaviour
{
	public MainInterface mainInterface;
	public int index;

	void Start()
	{
		if (index > 1&&!MainInterface.ownsGame) {
				gameObject.AddComponent <_2dxFX_GrayScale> ();
				gameObject.GetOrAddComponent <CaietButtonMouseEvent> ().MouseEvent += showDemoMessageBox;
		} else {
			gameObject.GetOrAddComponent <CaietButtonMouseEvent> ().MouseEvent += doClick;
		}
	}
	
	void doClick(CaietButton target,EduUtils.Events.MouseEventType type)
	{
		if (type == EduUtils.Events.MouseEventType.CLICK) {
			// For example, index 2 loads "interface_book2".
			Navigator.getInstance().LoadLevel("interface_book"+index);
		}
	}
	
	void showDemoMessageBox(CaietButton target,EduUtils.Events.MouseEventType type)
	{
		if (type == EduUtils.Events.MouseEventType.CLICK) {
			mainInterface.showDemoBox();
		}
	}
}

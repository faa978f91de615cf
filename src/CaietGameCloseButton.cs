/*
 * Closing a game returns to the last opened book scene; canExit allows only one load.
 */
using UnityEngine;
using EduUtils.Interface.Navigation;
using EduUtils.Events;
using EduUtils.Interface;

public class CaietGameCloseButton : GameCloseButton
{
	protected override void doExit()
	{
		if (canExit) {
			canExit = false;
			Navigator.getInstance ().LoadLevel ("interface_book" + BookInterface.lastBookIndex);
		}
	}
}

/*
 * Turns an InterfaceAction into an IElement describing that action.
 */
using UnityEngine;
using EduUtils.Interface.CapitolInterface;

namespace EduUtils
{
		namespace Interface
		{
				namespace InterfacePlayList
				{
						public interface IInterfaceActionNameParser
						{

								IElement parse (InterfaceAction action);

						}
				}
		}
}

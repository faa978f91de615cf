/*
 * Maps a string token to the text to display for it.
 */
using UnityEngine;

namespace EduUtils
{
	namespace Interface
	{
		public interface ILanguageTable
		{
			string getText(string token);
		}
	}
}

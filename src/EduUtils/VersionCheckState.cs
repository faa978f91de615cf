/*
 * States of a version check: not yet checked, checking, or one of three outcomes.
 */
using UnityEngine;

namespace EduUtils
{
	namespace Interface
	{
		namespace Standalone
		{
			public enum VersionCheckState
			{
				NOT_CHECKED, 
				CHECKING, 
				ERROR, 
				OK, 
				NEWER_ON_SERVER}
			;
		}
	}
}

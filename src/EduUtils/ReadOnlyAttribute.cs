using UnityEngine;

namespace EduUtils
{
	/// <summary>
	/// Marks a field that the inspector shows but does not let anyone edit; code still writes it.
	/// </summary>
	public class ReadOnlyAttribute : PropertyAttribute
	{
	}
}

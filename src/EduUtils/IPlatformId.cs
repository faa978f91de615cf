/*
 * Supplies a platform identifier string together with the CodeAuthType kind of that ID.
 */
namespace EduUtils
{
	namespace Interface
	{
		namespace DRM
		{
			namespace Helpers
			{
				public enum CodeAuthType
				{
					NONE,
					HW_ID,
					G_ID,
					A_ID
				}

				public interface IPlatformID
				{
					string getID();
					CodeAuthType getAuthType();
				}
			}
		}
	}
}

/*
 * Lets callers sort an element into lesson or game, read its numeric ID and compare its metadata
 * with another element.
 */
namespace EduUtils
{
		namespace Interface
		{
				namespace CapitolInterface
				{
						public enum CapElementType
						{
								LESSON,
								GAME
						}

						public interface IElement 
						{
								CapElementType getElementType ();

								int getElementID ();

								bool isSameElementMetadata (IElement b);
						}
				}
		}
}

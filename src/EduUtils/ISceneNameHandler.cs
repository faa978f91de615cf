/*
 * Builds a scene name from cap and game numbers; parse turns a name back into numbers.
 */
namespace EduUtils
{
	namespace Interface
	{
		namespace Scorekeeping
		{
			public interface ISceneNameHandler
			{
				string contruct(int cap,int game);
				int[] parse(string name);
			}
		}
	}
}

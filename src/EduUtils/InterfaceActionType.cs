/*
 * Kinds of play-list actions: ActionType gives the main kind and ActionSubType refines it, each
 * with a NONE member.
 */
namespace EduUtils
{
		namespace Interface
		{
				namespace InterfacePlayList
				{
						public enum ActionType
						{
								GAME, 
								MOVIE, 
								JUMPER, 
								NONE
						}
						
						public enum ActionSubType
						{
								NONE,
								PART,
								GAME_INTRO,
								GAME_DIFICULTY,
								NON_VISUAL,
								NONE_BLOCKING_OUTRO
						}
				}
		}

}

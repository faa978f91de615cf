namespace EduUtils
{
	namespace Interface
	{
		namespace InterfacePlayList
		{
			/// <summary>
			/// One step of the interface's play list: what kind of step it is, and the scene or
			/// movie it names.
			/// </summary>
			[System.Serializable]
			public class InterfaceAction
			{
				public string name;
				public ActionType type = ActionType.NONE;
				public ActionSubType subType = ActionSubType.NONE;
			}
		}
	}
}

namespace EduUtils
{
	namespace Interface
	{
		namespace InterfacePlayList
		{
			/// <summary>
			/// One step of the interface's play list, which IInterfaceActionNameParser turns into an
			/// element.
			/// </summary>
			[System.Serializable]
			public class InterfaceAction
			{
			}
		}
	}
}

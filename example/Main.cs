using System;

/// <summary>
/// dotnet run --project example -- SCENE: loads SCENE (default Interface) and plays the commands
/// read from standard input until it ends or says quit.
/// </summary>
public static class ExampleMain
{
	public static int Main (string[] args)
	{
		Session session = new Session (true);
		try {
			session.Load (args.Length > 0 ? args [0] : "Interface");
			string line;
			while ((line = Console.ReadLine ()) != null) {
				try {
					if (!session.Run (line))
						break;
				} catch (ArgumentException e) {
					Console.WriteLine ("error: " + e.Message);
				}
			}
		} catch (ArgumentException e) {
			Console.WriteLine ("error: " + e.Message);
			return 1;
		}
		return 0;
	}
}

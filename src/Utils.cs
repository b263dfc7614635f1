using UnityEngine;

public class Utils
{
	/// <summary>
	/// Logs only in a debug build. It reads no singleton, since it runs inside GameManager's
	/// construction.
	/// </summary>
	public static void LogOnlyInDebug(string message)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log(message);
		}
	}
}

/*
 * Thin wrappers that write a message to Unity's console, as a plain log or as an error.
 */
using UnityEngine;

public static class GKLog
{
	public static void Printf(object message)
	{
		Debug.Log(message);
	}

	public static void PrintfError(object message)
	{
		Debug.LogError(message);
	}
}

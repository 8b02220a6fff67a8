/*
 * Calls the named method, with one value, on every GameObject in the scene.
 */
using UnityEngine;

public class GameHelper
{
	public static void SendMessageToAll(string methodName, object value, SendMessageOptions options)
	{
		foreach(GameObject gameObject in Object.FindObjectsOfType(typeof(GameObject)))
			gameObject.SendMessage(methodName, value, options);
	}
}

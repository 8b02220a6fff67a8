/*
 * Finds the headset's serial port and polls it, reporting each step by a message sent to every
 * GameObject. A scan queues the requested port ahead of the system's port names; QueryNextPort
 * takes the next one and schedules ReadHeadset to repeat every second. ReadHeadset stores each
 * reading and announces the connection on the first, or moves on after ten empty reads. Demo mode
 * announces a connection without polling anything.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class HeadsetData
{
	// 0 is the best contact; 200 is off the head.
	public float poorSignalValue;
}

[System.Serializable]
public class DataController : MonoBehaviour
{
	public HeadsetData headsetData = new HeadsetData();
	public bool IsHeadsetInitialized;
	public bool IsDemo;
	/// <summary>
	/// Only a value of exactly 200 counts as off the head; 199.9 does not.
	/// </summary>
	public bool IsOffHead => headsetData.poorSignalValue == 200;
	
	private Queue<string> ports = new Queue<string>();
	private string portName;
	private int ticksWithoutReading;
	
	public void OnRequestPortScan(string port)
	{
		if(port == "DemoMode") {
			IsDemo = IsHeadsetInitialized = true;
			GameHelper.SendMessageToAll("OnHeadsetConnected", port, SendMessageOptions.DontRequireReceiver);
			return;
		}
		
		GameHelper.SendMessageToAll("OnPortScanStarted", null, SendMessageOptions.DontRequireReceiver);
		// The given port goes first: SerialPort.GetPortNames() may not list it yet.
		ports = new Queue<string>(SerialPort.GetPortNames().Prepend(port));
		QueryNextPort();
	}
	
	public void OnRequestPortQueryCancel()
	{
		// Gives up on the current port for the next one; with the queue empty, this reports
		// OnPortScanFailed.
		QueryNextPort();
	}
	
	public void OnRequestHeadsetDisconnect()
	{
		CancelInvoke("ReadHeadset");
		IsHeadsetInitialized = IsDemo = false;
		GameHelper.SendMessageToAll("OnHeadsetDisconnected", null, SendMessageOptions.DontRequireReceiver);
	}
	
	private void QueryNextPort()
	{
		// Cancelling first keeps one ReadHeadset repeat alive at a time, so a skipped port is
		// never read again.
		CancelInvoke("ReadHeadset");
		if(ports.Count == 0) {
			GameHelper.SendMessageToAll("OnPortScanFailed", null, SendMessageOptions.DontRequireReceiver);
			return;
		}
		
		portName = ports.Dequeue();
		ticksWithoutReading = 0;
		GameHelper.SendMessageToAll("OnPortQueryStarted", portName, SendMessageOptions.DontRequireReceiver);
		InvokeRepeating("ReadHeadset", 0, 1.0f);
	}
	
	public void ReadHeadset()
	{
		float? reading = Headset.Read(portName);
		if(reading == null) {
			// Empty reads count only before a connection, so afterwards a gap keeps the last
			// value; the tenth empty read in a row moves on.
			if(!IsHeadsetInitialized && ++ticksWithoutReading == 10)
				QueryNextPort();
			return;
		}
		
		headsetData.poorSignalValue = reading.Value;
		if(!IsHeadsetInitialized) {
			IsHeadsetInitialized = true;
			GameHelper.SendMessageToAll("OnHeadsetConnected", portName, SendMessageOptions.DontRequireReceiver);
		}
	}
}

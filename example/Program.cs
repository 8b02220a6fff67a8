using System;
using System.Linq;
using UnityEngine;

// Does the host's part: builds the scene and runs one frame for each line read.
public static class Program
{
	public static SignalQualityMeter BuildScene()
	{
		GameObject thinkGear = new GameObject("ThinkGear");
		thinkGear.AddComponent<DataController>();
		thinkGear.AddComponent<PreserveOnReload>();
		SignalQualityMeter meter = new GameObject("SignalQualityMeter").AddComponent<SignalQualityMeter>();
		meter.signalTextures = Enumerable.Range(0, 6).Select(bars => new Texture { name = bars + "-bar" }).ToArray();
		meter.Start();
		return meter;
	}
	
	// "`" presses the backquote key, "=text" types text, any other line clicks the control with that caption.
	public static void Frame(SignalQualityMeter meter, string line)
	{
		if(line == "`") {
			Event.current = new Event { type = EventType.KeyDown, keyCode = KeyCode.BackQuote };
		} else if(line.StartsWith("=")) {
			Event.current = new Event { type = EventType.KeyDown, text = line.Substring(1) };
		} else {
			Event.current = new Event { type = EventType.MouseUp, text = line };
		}
		MonoBehaviour.Tick();
		meter.OnGUI();
		Console.WriteLine();
	}
	
	public static void Main()
	{
		SignalQualityMeter meter = BuildScene();
		string line;
		while((line = Console.ReadLine()) != null)
			Frame(meter, line);
	}
}

/*
 * Draws a row of headset-connection controls with Unity's immediate-mode GUI, right-aligned across
 * the screen, and switches its contents on a three-value State. Awake finds the DataController on
 * the "ThinkGear" object and schedules UpdateMeter once per second. UpdateMeter turns the
 * headset's poorSignalValue into an index into signalTextures. OnGUI then shows one of three sets
 * of controls: connect options, a scanning label with Skip, or the quality icon with Disconnect.
 * Buttons broadcast requests through GameHelper.SendMessageToAll, and state moves through Start
 * and the On… message handlers.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PreserveOnReload : MonoBehaviour
{
        public void Awake() {
            DontDestroyOnLoad(this);
        }
}

[System.Serializable]
public enum State
{
	Disconnected,
	Scanning,
	Connected
};

[System.Serializable]
public class SignalQualityMeter : MonoBehaviour
{
	public Texture[] signalTextures;
	
	private DataController thinkGearData;
	/// <summary>
	/// Index 5 is the best signal and 0 means no headset or off head, so signalTextures needs at
	/// least six entries.
	/// </summary>
	private int signalTextureIndex = 5;
	
	private string portName = string.Empty;
	private bool enableDemoMode = false;
	
	private int elementHeight = 25;
	
	private string initialPortName = string.Empty;
	private bool isAdvancedModeEnabled = false;
	
	private State state = State.Disconnected;
	
	public void Awake()
	{
		DontDestroyOnLoad(this);
		
		// Requires a GameObject named ThinkGear with a DataController to exist at Awake; otherwise
		// this lookup throws.
		thinkGearData = (DataController)GameObject.Find("ThinkGear").GetComponent(typeof(DataController));
		
		// Runs immediately and then every second, looked up by method name, so renaming
		// UpdateMeter silently stops the meter.
		InvokeRepeating("UpdateMeter", 0, 1.0f);
		
		// Initial port hack. For some reason the Serial.GetPortNames() 
		// isn't finding the initial port our Neurosky is connected
		// to on OSX when the game first starts.
		initialPortName = "/dev/tty.MindsetMSEM1-DevB";
	}
	
	public void Start()
	{
		// If the headset is already initialized here, the bar starts in Connected instead of
		// waiting for OnHeadsetConnected.
		if(thinkGearData.IsHeadsetInitialized)
			state = State.Connected;
	}
	
	public void UpdateMeter()
	{
		if(!thinkGearData.IsHeadsetInitialized || thinkGearData.IsOffHead) {
			signalTextureIndex = 0;
		} else {
			float poorSignalValue = thinkGearData.headsetData.poorSignalValue;
			
			// Lower poorSignalValue means a better signal; for example 60 falls in the 51–77 band
			// and selects index 3, and the bands leave no gaps between 25 and 107.
			if(poorSignalValue < 25) {
				signalTextureIndex = 5;
			} else if(poorSignalValue >= 25 && poorSignalValue < 51) {
				signalTextureIndex = 4;
			} else if(poorSignalValue >= 51 && poorSignalValue < 78) {
				signalTextureIndex = 3;
			} else if(poorSignalValue >= 78 && poorSignalValue < 107) {
				signalTextureIndex = 2;
			} else if(poorSignalValue >= 107) {
				signalTextureIndex = 1;
			}
		}
	}
	
	public void OnGUI()
	{
		GUI.depth = 5;
		
		if(Event.current != null) {
			// Backquote toggles the initial-port field shown while disconnected; it is handled
			// before layout so the change appears in the same frame.
			if(Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.BackQuote) {
				isAdvancedModeEnabled = !isAdvancedModeEnabled;
			}
		}

		
		GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
		GUILayout.FlexibleSpace();
		
		switch(state) {
		case State.Disconnected:
			if(isAdvancedModeEnabled) {
				GUILayout.BeginVertical(GUILayout.Height(elementHeight));
				GUILayout.Space(6);
				
				GUILayout.BeginHorizontal();
				GUILayout.Label("Initial port");
				GUILayout.Space(5);
				
				if(Application.platform == RuntimePlatform.WindowsPlayer) {
					GUILayout.Label("COM");
					// On Windows only the COM number is typed, capped at three characters, and the
					// Connect handler adds the \\.\COM prefix.
					initialPortName = GUILayout.TextField(initialPortName, 3, GUILayout.Width(25));
				} else {
					initialPortName = GUILayout.TextField(initialPortName, GUILayout.Width(180));
				}
				
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
			}

			GUILayout.BeginVertical(GUILayout.Height(elementHeight));
			GUILayout.FlexibleSpace();
			enableDemoMode = GUILayout.Toggle(enableDemoMode, "  Enable demo mode");
			GUILayout.Space(3);
			GUILayout.EndVertical();
			
			GUILayout.BeginVertical(GUILayout.Height(elementHeight));
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Connect", GUILayout.Width(100))) {
				string initialPortNameWithPlatformPrefix = (Application.platform == RuntimePlatform.WindowsPlayer) ? "\\\\.\\COM" + initialPortName : initialPortName;
				// In demo mode the literal "DemoMode" is sent in place of a port name.
				GameHelper.SendMessageToAll("OnRequestPortScan", enableDemoMode ? "DemoMode" : initialPortNameWithPlatformPrefix, SendMessageOptions.DontRequireReceiver);
			}
			GUILayout.EndVertical();
			break;
		case State.Scanning:
			GUILayout.BeginVertical(GUILayout.Height(elementHeight));
			GUILayout.FlexibleSpace();
			GUILayout.Label("Scanning " + portName + "...");
			GUILayout.EndVertical();
			
			GUILayout.BeginVertical(GUILayout.Height(elementHeight));
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Skip", GUILayout.Width(100))) {
				GameHelper.SendMessageToAll("OnRequestPortQueryCancel", null, SendMessageOptions.DontRequireReceiver);
			}
			GUILayout.EndVertical();
			break;
		case State.Connected:
			if(!thinkGearData.IsDemo) {
				GUILayout.BeginVertical(GUILayout.Height(elementHeight));
				GUILayout.FlexibleSpace();
				GUILayout.Label("Wave Quality");
				GUILayout.EndVertical();
				
				GUILayout.BeginVertical();
				// The negative space moves the icon up four pixels to line up with the label.
				GUILayout.Space(-4);
				
				// signalTextureIndex comes from UpdateMeter, so this throws if fewer than six
				// textures are assigned.
				GUILayout.Label(signalTextures[signalTextureIndex]);
				
				GUILayout.EndVertical();
			}
			
			GUILayout.BeginVertical(GUILayout.Height(elementHeight));
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Disconnect", GUILayout.Width(100))) {
				GameHelper.SendMessageToAll("OnRequestHeadsetDisconnect", null, SendMessageOptions.DontRequireReceiver);
			}
			GUILayout.EndVertical();
			
			break;
		}
		
		GUILayout.Space(20);
		GUILayout.EndHorizontal();
	}
	
	public void OnPortScanStarted()
	{
		state = State.Scanning;
	}
	
	public void OnPortScanFailed()
	{
		state = State.Disconnected;
	}
	
	public void OnPortQueryStarted(string queryPortName)
	{
		// Only records the name for the Scanning label; state is left unchanged.
		portName = queryPortName;
	}
	
	public void OnHeadsetConnected(string portName)
	{
		state = State.Connected;
	}
	
	public void OnHeadsetDisconnected()
	{
		state = State.Disconnected;
	}
}

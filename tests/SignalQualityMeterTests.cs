/*
 * Drives the meter frame by frame through Program.Frame, capturing the text each frame draws and
 * checking it. Ports are files holding a poor-signal value, which the headset reads once per
 * frame, so counts of frames stand for counts of reads. Connect opens the port field with the
 * backquote key, types the port and clicks Connect.
 */
using System;
using System.IO;
using System.IO.Ports;
using UnityEngine;
using Xunit;

public class SignalQualityMeterTests
{
	private SignalQualityMeter meter;
	
	public SignalQualityMeterTests()
	{
		// The scene is one static list shared by all tests, so it is emptied before a fresh one is
		// built.
		GameObject.scene.Clear();
		meter = Program.BuildScene();
	}
	
	private string Frame(string line)
	{
		StringWriter screen = new StringWriter();
		Console.SetOut(screen);
		Program.Frame(meter, line);
		return screen.ToString();
	}
	
	private void Connect(string port)
	{
		Frame("`");
		Frame("=" + port);
		Frame("Connect");
	}
	
	[Fact]
	public void WaveQualityFollowsThePortReadingUntilDisconnect()
	{
		string port = Path.GetTempFileName();
		File.WriteAllText(port, "60");
		Connect(port);
		// The file's text is the reading: 60 must draw three bars, 110 one, and 200, off the head,
		// none.
		Assert.Contains("Wave Quality 3-bar <Disconnect>", Frame(""));
		File.WriteAllText(port, "110");
		Assert.Contains("1-bar", Frame(""));
		File.WriteAllText(port, "200");
		Assert.Contains("0-bar", Frame(""));
		Frame("Disconnect");
		Assert.Contains("<Connect>", Frame(""));
	}
	
	[Fact]
	public void PortWithNoReadingIsGivenUpOnSkipAndOtherPortsAfterTenTicks()
	{
		Connect("missing");
		Assert.Contains("Scanning missing...", Frame("Skip"));
		// Skip drops the typed port, leaving the system ports, each given up after ten empty
		// reads; device files have length 0, so none gives a reading.
		for(int tick = 1; tick < 10 * SerialPort.GetPortNames().Length; tick++)
			Assert.Contains("<Skip>", Frame(""));
		Assert.Contains("<Connect>", Frame(""));
	}
	
	[Fact]
	public void DemoModeConnectsWithoutWaveQuality()
	{
		Frame("Enable demo mode");
		Frame("Connect");
		string screen = Frame("");
		Assert.Contains("<Disconnect>", screen);
		Assert.DoesNotContain("Wave Quality", screen);
	}
	
	[Fact]
	public void WindowsPlayerScansTheComPortTyped()
	{
		RuntimePlatform platform = Application.platform;
		// The platform is static and shared, so it is put back in finally even when an assertion
		// fails.
		Application.platform = RuntimePlatform.WindowsPlayer;
		try {
			Connect("3");
			Assert.Contains(@"Scanning \\.\COM3...", Frame(""));
		} finally {
			Application.platform = platform;
		}
	}
	
	[Fact]
	public void MeterThatStartsWhileConnectedStartsConnected()
	{
		Frame("Enable demo mode");
		Frame("Connect");
		// The connection was announced before this meter existed, so its Disconnect button can
		// come only from state it reads at Start.
		meter = new GameObject("SignalQualityMeter").AddComponent<SignalQualityMeter>();
		meter.Start();
		Assert.Contains("<Disconnect>", Frame(""));
	}
}

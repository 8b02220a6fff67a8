// Stand-in for the EEG headset and its serial driver, a device these machines lack. A port is read as a
// text file that holds the poor-signal value; a missing file, one with no number, or a device file
// (length 0) gives no reading, and nothing blocks.
using System.IO;

public static class Headset
{
	public static float? Read(string portName) => File.Exists(portName) && new FileInfo(portName).Length > 0 && float.TryParse(File.ReadAllText(portName), out float value) ? value : null;
}

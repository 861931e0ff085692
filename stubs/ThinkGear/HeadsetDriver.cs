// Stand-in of the headset and its driver on a serial port, which can't be had here. Port COMn is
// attached when a file named COMn is in the folder named by HEADSET_PORTS (by default the sample
// folder beside this file, copied next to the program). Each line of the file is one second of
// readings, "attention poorSignal", read in turn and wrapping at the end.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

public class HeadsetDriver
{
	public readonly int baudRate, firmwareVersion;
	private string file;
	private int next;

	private HeadsetDriver(string file, int baudRate, int firmwareVersion)
	{
		this.file = file;
		this.baudRate = baudRate;
		this.firmwareVersion = firmwareVersion;
	}

	private static string Folder { get { return Environment.GetEnvironmentVariable("HEADSET_PORTS") ?? Path.Combine(AppContext.BaseDirectory, "sample"); } }

	/// <summary>The attached ports, by number.</summary>
	public static string[] AttachedPorts()
	{
		if (!Directory.Exists(Folder)) return new string[0];
		return Directory.GetFiles(Folder).Select(Path.GetFileName).Where(n => Regex.IsMatch(n, "^COM[0-9]+$")).OrderBy(n => int.Parse(n.Substring(3))).ToArray();
	}

	/// <summary>The open port, or null when it is not attached.</summary>
	public static HeadsetDriver Open(string port, int baudRate, int firmwareVersion)
	{
		return AttachedPorts().Contains(port) ? new HeadsetDriver(Path.Combine(Folder, port), baudRate, firmwareVersion) : null;
	}

	/// <summary>The next second's readings; false when the port is closed or no longer attached.</summary>
	public bool Read(out float attention, out float poorSignal)
	{
		attention = poorSignal = 0;
		string[] lines = file != null && File.Exists(file) ? File.ReadAllLines(file).Where(l => l.Trim() != "").ToArray() : new string[0];
		if (lines.Length == 0) return false;
		string[] values = lines[next++ % lines.Length].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		attention = float.Parse(values[0], CultureInfo.InvariantCulture);
		poorSignal = float.Parse(values[1], CultureInfo.InvariantCulture);
		return true;
	}

	public void Close() { file = null; }
}

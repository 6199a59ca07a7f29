// Stands in for UnityEngine.Application, Screen, SystemInfo and the enums they answer with
// (RuntimePlatform, SystemLanguage, NetworkReachability): they describe this machine, but for the
// screen (a fixed phone-sized 1080x1920) and the graphics device (none: nothing is drawn).
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer, tvOS }

	public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, ChineseTraditional }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		/// <summary>
		/// Fixed text here; Unity gives the identifier and version set in the player settings.
		/// </summary>
		public static string bundleIdentifier { get; } = "com.company.game";
		public static string version { get; } = "1.0";

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// Only the three desktop players are ever reported, never Android, IPhonePlayer or tvOS,
		/// so code that branches on a phone platform always takes its other path.
		/// </summary>
		public static RuntimePlatform platform =>
			OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;

		public static string persistentDataPath
		{
			get
			{
				// Unlike Unity's fixed folder per app, the PERSISTENT_DATA_PATH environment
				// variable can move it, and the folder is created on each read.
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG");
				if (string.IsNullOrEmpty(lang)) lang = CultureInfo.CurrentUICulture.Name;
				lang = lang.Split('.', '@')[0].Replace('-', '_').ToLowerInvariant();
				if (lang == "zh_tw" || lang == "zh_hk" || lang == "zh_hant" || lang.StartsWith("zh_hant_")) return SystemLanguage.ChineseTraditional;
				switch (lang.Split('_')[0])
				{
					case "zh": return SystemLanguage.Chinese;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "it": return SystemLanguage.Italian;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
					default: return SystemLanguage.English;
				}
			}
		}

		public static NetworkReachability internetReachability =>
			NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("Quit");
			// A Unity player exits the application; here only a flag is set for whoever drives
			// Engine.Step to read.
			Engine.QuitRequested = true;
		}

		// a blank (white) PNG of the screen's size; a relative name lands in persistentDataPath
		public static void CaptureScreenshot(string filename)
		{
			int w = Screen.width, h = Screen.height;
			byte[] header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, w);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), h);
			header[8] = 8; // 8-bit greyscale
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[w + 1];
				Array.Fill(row, (byte)255, 1, w);
				for (int y = 0; y < h; y++) z.Write(row);
			}
			using FileStream file = File.Create(Path.Combine(persistentDataPath, filename));
			file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			WriteChunk(file, "IHDR", header);
			WriteChunk(file, "IDAT", pixels.ToArray());
			WriteChunk(file, "IEND", new byte[0]);
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
			for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
			data.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(data.Length + 8), ~crc);
			s.Write(chunk);
		}
	}

	public static class Screen
	{
		// fixed
		public static int width { get; } = 1080;
		public static int height { get; } = 1920;
	}

	public static class SystemInfo
	{
		public static string deviceModel => Environment.MachineName;
		public static string operatingSystem => RuntimeInformation.OSDescription;
		public static int processorCount => Environment.ProcessorCount;
		public static string processorType => CpuInfo("model name") ?? RuntimeInformation.ProcessArchitecture.ToString();
		public static int processorFrequency => (int)double.Parse(CpuInfo("cpu MHz") ?? "0", CultureInfo.InvariantCulture);
		public static string graphicsDeviceName => "none";
		public static string graphicsDeviceVersion => "none";
		public static int graphicsMemorySize => 0;

		// a field of /proc/cpuinfo where the system has one
		static string CpuInfo(string key)
		{
			if (!File.Exists("/proc/cpuinfo")) return null;
			string line = File.ReadLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith(key));
			return line?.Substring(line.IndexOf(':') + 1).Trim();
		}
	}
}

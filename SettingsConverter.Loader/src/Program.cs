using System;
using System.IO;
using System.Windows.Forms;
using C2Common;
using C2Common.LogFile;

namespace SettingsConverter.Loader
{
	internal static class Program
	{
		/// <summary>
		/// SettingsConverter.Loader.exe SETTINGS_FILE: checks, converts and uploads the settings
		/// of an older product; the log is written to SettingsConverter.Loader.log in the temp
		/// folder.
		/// </summary>
		[STAThread]
		private static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: SettingsConverter.Loader.exe SETTINGS_FILE");
				return 1;
			}
			IC2LogFile2 log = new CC2LogFile(Path.Combine(Path.GetTempPath(), "SettingsConverter.Loader.log"), EnumC2LogFileLevel.Info);
			Application.EnableVisualStyles();
			Application.Run(new CFormLoader(Path.GetFullPath(args[0]), log));
			return 0;
		}
	}
}

/*
 * Appends log lines to a file named after the application domain's friendly name plus
 * ".debug.log", relative to the working directory, and shows modal debug dialogs; the shared
 * Enabled flag turns both off.
 */
using System;


using System.IO;

namespace BriveNex
{
	static class DebugLog
	{
		public static bool Enabled = true;

		public static bool Write(string info)
		{
			if (!Enabled)
			{
				return false;
			}
			string pathF = AppDomain.CurrentDomain.FriendlyName;
			string debug_file_name = pathF + ".debug.log";
			try
			{
				using (StreamWriter sw = System.IO.File.AppendText(debug_file_name))
				{
					sw.WriteLine(info);
					sw.Flush();
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		public static void ShowMessage(string info)
		{
			if (Enabled == false)
			{
				return;
			}

			DebugMessageBox dmb = new DebugMessageBox(info);
			dmb.ShowDialog();
		}
	}
}

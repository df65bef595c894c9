using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// Settings and services shared by the framework, the modules and the programs.
	/// </summary>
	public static class Globals
	{
		/// <summary>
		/// Where a module's message goes.
		/// </summary>
		public enum WriteTarget { Console, Debug, Log }

		/// <summary>
		/// The targets of the debug levels.
		/// </summary>
		public static WriteTarget DebugLevel0 = WriteTarget.Console;
		public static WriteTarget DebugLevel1 = WriteTarget.Debug;
		public static WriteTarget DebugLevel2 = WriteTarget.Log;

		/// <summary>
		/// Number format with a decimal point, whatever the culture.
		/// </summary>
		public static NumberFormatInfo nfi = CultureInfo.InvariantCulture.NumberFormat;

		/// <summary>
		/// Directories searched for module libraries; the program's folder by default.
		/// </summary>
		public static string[] LibPaths = { AppDomain.CurrentDomain.BaseDirectory };

		/// <summary>
		/// The file WriteLog appends to, in the current folder.
		/// </summary>
		public static string LogFile = "mve.log";

		private static FormsHost formsHost;
		private static ManualResetEvent formsHostSet = new ManualResetEvent(false);

		/// <summary>
		/// The host of module windows; reading waits until the forms thread has set it.
		/// </summary>
		public static FormsHost FormsHost
		{
			get
			{
				formsHostSet.WaitOne();
				return formsHost;
			}
			set
			{
				formsHost = value;
				if (value != null)
					formsHostSet.Set();
				else
					formsHostSet.Reset();
			}
		}

		/// <summary>
		/// Clears FormsHost when its loop has ended, so the next reader waits for a new one.
		/// </summary>
		internal static void FormsHostEnded(FormsHost host)
		{
			if (formsHost == host)
				FormsHost = null;
		}

		/// <summary>
		/// The name a map uses for the library that holds the type.
		/// </summary>
		public static string GetLibraryName(Type type)
		{
			return type.Assembly.GetName().Name;
		}

		/// <summary>
		/// Appends a time-stamped line to the log file.
		/// </summary>
		public static void WriteLog(string text)
		{
			File.AppendAllText(LogFile, DateTime.Now.ToString("s") + " " + text + Environment.NewLine);
		}
	}
}

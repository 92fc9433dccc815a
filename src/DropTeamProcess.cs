using System;
using System.Diagnostics;
using System.IO;

namespace DropTeamEditor
{
	/// <summary>
	/// The link to the running game. The editor is installed in the game's folder, and the game
	/// takes one tab-separated command a line on its standard input.
	/// </summary>
	public class DropTeamProcess
	{
		private static DropTeamProcess mInstance = new DropTeamProcess();
		private Process mProcess;

		private DropTeamProcess()
		{
		}

		public static DropTeamProcess Instance
		{
			get { return mInstance; }
		}

		/// <summary>
		/// The folder the editor runs from, ending with a separator, so that "data" can be joined
		/// to it directly.
		/// </summary>
		public string InstallPath
		{
			get
			{
				string path = AppDomain.CurrentDomain.BaseDirectory;
				if(!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
					path += Path.DirectorySeparatorChar;
				return path;
			}
		}

		public bool IsRunning
		{
			get { return mProcess != null && !mProcess.HasExited; }
		}

		/// <summary>
		/// Starts the game on the given scenario, which it loads from its data folder.
		/// </summary>
		public void Start(string scenarioFilename)
		{
			ProcessStartInfo info = new ProcessStartInfo(InstallPath + "Game.exe", "\"" + scenarioFilename + "\"");
			info.UseShellExecute = false;
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			info.WorkingDirectory = InstallPath;
			mProcess = Process.Start(info);
		}

		/// <summary>
		/// Asks the game for a location and waits for its answer, "x,y,z". An empty answer, or a
		/// game that is not running, gives null.
		/// </summary>
		public string PickLocation(string prompt)
		{
			if(!Send("PickLocation\t" + prompt))
				return null;

			string location = mProcess.StandardOutput.ReadLine();
			if(location == null || location.Length == 0)
				return null;
			return location;
		}

		public void CreateObject(string filename, string location)
		{
			Send("CreateObject\t" + filename + "\t" + location);
		}

		public void PositionObject(string filename, string oldLocation, string newLocation)
		{
			Send("PositionObject\t" + filename + "\t" + oldLocation + "\t" + newLocation);
		}

		public void DeletePhysicalObject(string filename, string location)
		{
			Send("DeletePhysicalObject\t" + filename + "\t" + location);
		}

		/// <summary>
		/// Sends nothing and returns false when the game is not running.
		/// </summary>
		private bool Send(string command)
		{
			if(!IsRunning)
				return false;

			mProcess.StandardInput.WriteLine(command);
			mProcess.StandardInput.Flush();
			return true;
		}
	}
}

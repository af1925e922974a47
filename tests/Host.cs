using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

/// <summary>
/// Runs the README's start command (the example host) with a script on stdin, in its own process,
/// so every run starts the game afresh. Test classes that run the engine or Storage in the test
/// process itself share the collection "InProcess", so they never run at the same time.
/// </summary>
public static class Host
{
	public class Result
	{
		public string output;
		public string log;

		/// <summary>The last `screen` print of the run.</summary>
		public string lastScreen
		{
			get { int i = output.LastIndexOf("--- screen"); return i < 0 ? "" : output.Substring(i); }
		}
	}

	/// <summary>A new, empty save folder.</summary>
	public static string NewSave()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static Result Run(string script, string save = null)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add("exec");
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		start.ArgumentList.Add("--save");
		start.ArgumentList.Add(save ?? NewSave());
		start.WorkingDirectory = AppContext.BaseDirectory;
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		using (Process process = Process.Start(start))
		{
			Task<string> output = process.StandardOutput.ReadToEndAsync();
			Task<string> log = process.StandardError.ReadToEndAsync();
			process.StandardInput.Write(script.Replace("\r", ""));
			process.StandardInput.Close();
			process.WaitForExit();
			return new Result { output = output.Result, log = log.Result };
		}
	}
}

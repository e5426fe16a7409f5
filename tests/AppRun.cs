using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the built start (App.dll beside the test binaries) as a user would: typed commands on
/// standard input, a fresh data folder unless one is given, and everything it prints returned.
/// A process per run keeps the program's statics fresh.
/// </summary>
static class AppRun
{
	public static string NewFolder()
	{
		return Directory.CreateTempSubdirectory("starmap").FullName;
	}

	public static string Run(string commands, params string[] args)
	{
		return RunIn(NewFolder(), commands, args);
	}

	public static string RunIn(string data, string commands, params string[] args)
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "App.dll"));
		psi.ArgumentList.Add("--data");
		psi.ArgumentList.Add(data);
		foreach (string a in args) psi.ArgumentList.Add(a);
		using Process p = Process.Start(psi);
		var output = p.StandardOutput.ReadToEndAsync();
		var errors = p.StandardError.ReadToEndAsync();
		p.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
		p.StandardInput.Close();
		if (!p.WaitForExit(120000))
			p.Kill(true);
		return output.Result + errors.Result;
	}
}

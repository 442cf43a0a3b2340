using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start (example/) does and feeds it typed lines, capturing what it prints.
public static class Start
{
	// Steering after GameManager.Play, from a fresh start with the default seed: out of the zone, round and back in
	public static readonly string[] CaptureLoop = { "stick 0 1", "wait 1.6", "stick 1 0", "wait 0.5", "stick 0 -1", "wait 0.6", "stick -1 0", "wait 0.8" };

	public static string Game(string cohort = null, string data = null, string language = null, int seed = 1)
	{
		Host.Reset();
		// Without data each start gets a fresh temp folder, so saves never leak between tests;
		// pass the returned path back to restart with them.
		data = data ?? Path.Combine(Path.GetTempPath(), "territory-tests", Guid.NewGuid().ToString("N"));
		var args = new List<string> { "--data", data, "--seed", seed.ToString() };
		if (cohort != null)
			args.AddRange(new[] { "--cohort", cohort });
		if (language != null)
			args.AddRange(new[] { "--language", language });
		Run(() => Program.Start(args.ToArray()));
		return data;
	}

	public static string Type(params string[] lines)
	{
		return Run(() =>
		{
			foreach (var line in lines)
				Program.Execute(line);
		});
	}

	/// <summary>
	/// Console output is captured only for the action and restored even if it throws; any printed
	/// "Exception" fails the test.
	/// </summary>
	static string Run(Action action)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		Assert.DoesNotContain("Exception", output.ToString());
		return output.ToString();
	}
}

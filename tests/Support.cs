using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start (example/) does and feeds it typed lines, capturing what it prints.
public static class Start
{
	public static string Game(string cohort = null, string data = null, string language = null, int seed = 1)
	{
		Host.Reset();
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

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's engine state is static: one game runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started through the host on a fresh temporary data folder, with everything it prints captured.
/// </summary>
public class GameRun : IDisposable
{
	public readonly string dataPath = Path.Combine(Path.GetTempPath(), "snakes-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public GameRun(string scene = "GameScn")
	{
		Console.SetOut(output);
		Start(scene);
	}

	/// <summary>Starts the game again on the same data folder, as a player relaunching it.</summary>
	public void Start(string scene = "GameScn")
	{
		Commands.Start(dataPath, scene);
		Commands.Wait(0.1f);
	}

	/// <summary>Runs host command lines; fails on a command error and returns what the commands printed.</summary>
	public string Run(params string[] lines)
	{
		string result = string.Join("\n", lines.Select(Commands.Run));
		Assert.DoesNotContain("error:", result);
		Assert.DoesNotContain("is not interactable", result);
		return result;
	}

	public void Wait(float seconds) { Commands.Wait(seconds); }

	/// <summary>Everything printed so far; Take() also clears it.</summary>
	public string Output { get { return output.ToString(); } }

	public string Take()
	{
		string s = output.ToString();
		output.GetStringBuilder().Clear();
		return s;
	}

	public T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public void Dispose()
	{
		Console.SetOut(console);
		PlayerLoop.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}

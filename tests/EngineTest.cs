using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine with an empty save folder (one folder a run: the game keeps its path in statics).
public abstract class EngineTest : IDisposable
{
	protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "deadrain-test-" + Environment.ProcessId);

	protected EngineTest()
	{
		Directory.CreateDirectory(DataPath);
		foreach (string file in Directory.GetFiles(DataPath, "*", SearchOption.AllDirectories))
			File.Delete(file);
		Environment.SetEnvironmentVariable("DEADRAIN_DATA_PATH", DataPath);
		UnityHost.Reset();
		UnityHost.Exceptions.Clear();
	}

	public void Dispose()
	{
		UnityHost.Reset();
	}
}

using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine with an empty save folder (one folder a run: the game keeps its path in statics).
public abstract class EngineTest : IDisposable
{
	/// <summary>
	/// One folder per process: the game keeps the path in statics, so every test of a run must
	/// share it.
	/// </summary>
	protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "deadrain-test-" + Environment.ProcessId);

	protected EngineTest()
	{
		Directory.CreateDirectory(DataPath);
		// Only the files go and the folders stay, so a path the game already holds still exists.
		foreach (string file in Directory.GetFiles(DataPath, "*", SearchOption.AllDirectories))
			File.Delete(file);
		Environment.SetEnvironmentVariable("DEADRAIN_DATA_PATH", DataPath);
		UnityHost.Reset();
		UnityHost.Exceptions.Clear();
	}

	// the game as a player starts it: scene 0_Loading goes on to the menu (example/Scenes)
	protected static Menu StartMenu()
	{
		Scenes.Register();
		UnityHost.LoadScene("0_Loading");
		UnityHost.RunSeconds(1f);
		Assert.Equal("1_Menu", UnityHost.ActiveScene);
		return Object.FindObjectOfType<Menu>();
	}

	protected static int Base(EnumList.BASEINFOTYPE _type) { return Manager.Instance.GetBaseInfo(_type); }

	// what the save file holds
	protected static int Saved(EnumList.BASEINFOTYPE _type) { return Info.GetStringToArray(FileSaveLoad.Load_ChrBaseInfo())[(int)_type]; }

	// a sound effect played through NGUITools since the start
	protected static bool Played(Sound.SOUNDMENU _sound)
	{
		GameObject fx = GameObject.Find("NGUI Sound");
		// With nothing played yet there is no "NGUI Sound" object, and the answer is false.
		return fx != null && fx.GetComponent<AudioSource>().oneShots.Contains(Sound.Instance.AudioClip[(int)_sound]);
	}

	public void Dispose()
	{
		UnityHost.Reset();
	}
}

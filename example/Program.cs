using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// The start: registers the scenes, loads 0_Loading and runs the frame loop as the engine does, pressing what a player
// presses (the buttons' methods, TestVideoGamePlay's keys) and printing what the screen shows.
public static class Program
{
	static readonly Dictionary<string, string> Shown = new Dictionary<string, string>();

	public static void Main()
	{
		Scenes.Register();
		UnityHost.LoadScene("0_Loading");
		Show("start", 1f);

		Menu menu = Object.FindObjectOfType<Menu>();
		if (menu.sc_ct_CutsceneList.gameObject.activeSelf)
		{
			menu.btn_SceneClose();
			Show("close the cutscene", 0.5f);
		}
		StageButton(Manager.Instance.GetMaxStageNum()).OnClick();
		Show("select stage " + (Manager.Instance.GetMaxStageNum() + 1), 1f);
		menu.btn_Start();
		Show("start it", 2f);

		// run right, shooting (S) and hammering (E) on the way, until the stage ends or the player dies
		for (int i = 0; i < 40 && Manager.Instance.GetMode() == EnumList.MENU.GamePlay; i++)
		{
			Hold(KeyCode.D, 0.5f);
			Hold(i % 4 == 3 ? KeyCode.E : KeyCode.S, 0.3f);
		}
		Show(Manager.Instance.GetMode() == EnumList.MENU.StageComplete ? "stage end reached" : "play", 5f);

		if (Manager.Instance.GetMode() == EnumList.MENU.StageComplete)
			Manager.Instance.sc_StageComplete.btn_GoMenu();
		else
			Manager.Instance.sc_YouDie.btn_GoMenu();
		Show("back to the menu", 2f);

		menu = Object.FindObjectOfType<Menu>();
		menu.btn_Upgread();
		Show("open the upgrade scene", 1f);
	}

	static ui_StageBtn StageButton(int _stage)
	{
		return GameObject.Find("ngui_StageNum_" + _stage).GetComponent<ui_StageBtn>();
	}

	static void Hold(KeyCode _key, float _seconds)
	{
		UnityHost.KeyDown(_key);
		UnityHost.RunSeconds(_seconds);
		UnityHost.KeyUp(_key);
		UnityHost.Frame();
	}

	// runs _seconds of frames, then prints the scene, the open panels and the labels whose text changed
	static void Show(string _what, float _seconds)
	{
		UnityHost.RunSeconds(_seconds);
		Console.WriteLine("== " + _what + " [" + UnityHost.ActiveScene + ", " + Manager.Instance.GetMode() + "]");
		IEnumerable<string> open = Object.FindObjectsOfType<UIPanel>().Where(p => p.gameObject.activeInHierarchy).Select(p => p.name);
		Console.WriteLine("   open: " + string.Join(", ", open));
		List<string> labels = new List<string>();
		foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
		{
			string text;
			if (!label.gameObject.activeInHierarchy || string.IsNullOrEmpty(label.text) || (Shown.TryGetValue(label.name, out text) && text == label.text))
				continue;
			Shown[label.name] = label.text;
			labels.Add(label.name + "=" + label.text);
		}
		if (labels.Count > 0)
			Console.WriteLine("   " + string.Join("  ", labels));
	}
}

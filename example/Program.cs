using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// The start: registers the scenes, loads 0_Loading and runs the frame loop as the engine does, pressing what a player
// presses (the buttons' methods, TestVideoGamePlay's keys) and printing what the screen shows.
public static class Program
{
	/// <summary>
	/// Last text printed for each label name in the current scene, so Show prints only what
	/// changed. Labels that share a name share one entry.
	/// </summary>
	static readonly Dictionary<string, string> Shown = new Dictionary<string, string>();
	static string ShownScene;

	public static void Main()
	{
		Scenes.Register();
		UnityHost.LoadScene("0_Loading");
		Show("start", 1f);

		Menu menu = Object.FindObjectOfType<Menu>();
		if (menu.sc_ct_CutsceneList.gameObject.activeSelf)
		{
			UnityHost.RunSeconds(menu.sc_ct_CutsceneList.ShowTime);    // the page plays, then its close button shows
			menu.btn_SceneClose();
			Show("close the cutscene", 0.5f);
		}
		// A tutorial page named Tuto_SelectStage@… selects the stage through its own button.
		// Otherwise the button of the furthest stage is pressed directly.
		GameObject tuto = Array.Find(menu.go_TutoList, t => t.activeSelf && t.name.StartsWith("Tuto_SelectStage@"));
		if (tuto != null)
			menu.Tuto_SelectStage(tuto);    // a tutorial page points at the stage: its own button
		else
			StageButton(Manager.Instance.GetMaxStageNum()).OnClick();
		// Stage buttons are numbered from 0 (ngui_StageNum_0) but printed from 1, so max stage 4
		// prints "select stage 5".
		Show("select stage " + (Manager.Instance.GetMaxStageNum() + 1), 1f);
		menu.btn_Start();
		Show("start it", 2f);

		Fight(Console.WriteLine);
		Show(Manager.Instance.GetMode() == EnumList.MENU.StageComplete ? "stage end reached" : "play", 5f);

		// The mode after Fight decides the way back. StageComplete uses its menu button, GamePlay
		// means the 120 rounds ran out, and anything else goes through the death screen.
		if (Manager.Instance.GetMode() == EnumList.MENU.StageComplete)
			Manager.Instance.sc_StageComplete.btn_GoMenu();
		else if (Manager.Instance.GetMode() == EnumList.MENU.GamePlay)
		{
			// still on the way: the pause button, then its exit
			InGamePause pause = Manager.Instance.sc_InGamePause;
			pause.btn_Open_Game();
			Show("pause", 0.5f);
			pause.btn_Exit_Game();
		}
		else
			Manager.Instance.sc_YouDie.btn_GoMenu();
		Show("back to the menu", 2f);

		menu = Object.FindObjectOfType<Menu>();
		menu.btn_Upgread();
		Show("open the upgrade scene", 1f);
	}

	// the player's way through a stage: run right (D); a zombie near: face it and shoot (S), every third attack the
	// hammer (E); a tutorial page open: its close button; stopped at a door: the key button; until the stage ends or
	// the player dies
	public static void Fight(Action<string> _log)
	{
		UnitPlayer player = Manager.Instance.sc_Player;
		int attacks = 0;
		// There are at most 120 rounds, each 0.5 s of running or a 0.4 s attack plus frames. A
		// stage that needs longer is still in GamePlay afterwards.
		for (int i = 0; i < 120 && Manager.Instance.GetMode() == EnumList.MENU.GamePlay; i++)
		{
			float x = player.Tm.position.x;
			Vector3 eye = player.Tm.position + new Vector3(0f, 0.5f, 0f);
			// A target must be alive, active, on the player's floor and within 4 units along x. It
			// must also not be behind BG: the ray starts 0.5 above the player and is exactly as
			// long as the gap.
			UnitZombie zombie = Manager.Instance.ZombieList.FirstOrDefault(z => z.gameObject.activeSelf && z.CurrentHp > 0 && z.FloorNum == player.FloorNum && Mathf.Abs(z.Tm.position.x - x) < 4f
				&& !Physics.Raycast(eye, new Vector3(z.Tm.position.x < x ? -1f : 1f, 0f, 0f), out _, Mathf.Abs(z.Tm.position.x - x), Info.CollType_Bg));   // not behind a wall
			if (zombie == null)
			{
				CloseTuto(Manager.Instance.sc_Tuto);
				Hold(KeyCode.D, 0.5f);
				Ctl_Button key = Object.FindObjectsOfType<Ctl_Button>().FirstOrDefault(b => b.BtnType == Ctl_Button.BTNTYPE.Key);
				// If holding D moved the player less than 0.1, the player counts as stopped at a
				// door, and the key button gets one press and one release.
				if (player.Tm.position.x - x < 0.1f && key != null)
				{
					key.OnPress(true);
					UnityHost.Frame();
					key.OnPress(false);
				}
				continue;
			}
			EnumList.DIR dir = zombie.Tm.position.x < x ? EnumList.DIR.Left : EnumList.DIR.Right;
			// A 0.02 s tap of the other key only turns the player before the attack.
			if (player.Dir != dir)
				Hold(dir == EnumList.DIR.Left ? KeyCode.A : KeyCode.D, 0.02f);
			// Every third attack is the hammer: counts 0 and 1 shoot, 2 is hammer, 3 and 4 shoot,
			// 5 is hammer.
			bool hammer = attacks++ % 3 == 2;
			Hold(hammer ? KeyCode.E : KeyCode.S, 0.4f);
			_log("   " + (hammer ? "hammer" : "shoot ") + " " + dir + ": player x " + player.Tm.position.x.ToString("0.0")
				+ " hp " + player.CurrentHp + ", zombie x " + zombie.Tm.position.x.ToString("0.0") + " hp " + zombie.CurrentHp);
		}
	}

	static void CloseTuto(Tuto _tuto)
	{
		// The index is -1 when no page is open, and nothing is closed. Every page from 2 on uses
		// the third close button.
		int page = Array.FindIndex(_tuto.go_TutoList, t => t.activeSelf);
		if (page == 0)
			_tuto.btn_CloseTuto_0();
		else if (page == 1)
			_tuto.btn_CloseTuto_1();
		else if (page > 1)
			_tuto.btn_CloseTuto_2();
	}

	public static ui_StageBtn StageButton(int _stage)
	{
		return GameObject.Find("ngui_StageNum_" + _stage).GetComponent<ui_StageBtn>();
	}

	public static void Hold(KeyCode _key, float _seconds)
	{
		UnityHost.KeyDown(_key);
		UnityHost.RunSeconds(_seconds);
		UnityHost.KeyUp(_key);
		// One more frame after the release, so the key-up is seen before the next press.
		UnityHost.Frame();
	}

	// runs _seconds of frames, then prints the scene, the open panels and the labels (in the same scene: those that changed)
	static void Show(string _what, float _seconds)
	{
		UnityHost.RunSeconds(_seconds);
		// A scene change resets the record, so the first Show in a scene prints all of its labels.
		if (ShownScene != UnityHost.ActiveScene)
			Shown.Clear();
		ShownScene = UnityHost.ActiveScene;
		Console.WriteLine("== " + _what + " [" + UnityHost.ActiveScene + ", " + Manager.Instance.GetMode() + "]");
		IEnumerable<string> open = Object.FindObjectsOfType<UIPanel>().Where(p => p.gameObject.activeInHierarchy).Select(p => p.name);
		Console.WriteLine("   open: " + string.Join(", ", open));
		List<ui_StageBtn> stages = Object.FindObjectsOfType<ui_StageBtn>().Where(b => b.name.StartsWith("ngui_StageNum_")).ToList();
		if (stages.Count > 0)
			Console.WriteLine("   map: stages open " + string.Join(" ", stages.Where(b => !b.go_Lock.activeSelf)
				.Select(b => b.Label_Num.text + (b.go_Select.activeSelf ? "(selected)" : ""))) + ", " + stages.Count(b => b.go_Lock.activeSelf) + " locked");
		List<string> labels = new List<string>();
		foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
		{
			string text;
			// Stage button labels are skipped here because the map line already reports them.
			if (!label.gameObject.activeInHierarchy || string.IsNullOrEmpty(label.text) || label.GetComponentInParent<ui_StageBtn>() != null
				|| (Shown.TryGetValue(label.name, out text) && text == label.text))
				continue;
			Shown[label.name] = label.text;
			labels.Add(label.name + "=" + label.text);
		}
		if (labels.Count > 0)
			Console.WriteLine("   " + string.Join("  ", labels));
	}
}

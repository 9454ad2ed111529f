using System;
using System.Linq;
using UnityEngine;
using AssemblyCSharp;
using Xunit;
using static Program;

// Jobs 7-9 and 11-16: a stage of the start's scenes (example/Scenes) played through Manager as the stage scripts call it.
public class StageTests : EngineTest
{
	Manager mgr;
	UnitPlayer player;

	// ---- the world -------------------------------------------------------------------------

	// the game from scene 0_Loading to the menu (example/Scenes)
	void StartGame()
	{
		StartMenu();
		NoErrors();
		mgr = Manager.Instance;
		player = mgr.sc_Player;
	}

	// what the engine caught in the game's messages and coroutines
	static void NoErrors()
	{
		// The message lists every caught exception, one per line.
		Assert.True(UnityHost.Exceptions.Count == 0, string.Join("\n", UnityHost.Exceptions));
	}

	// Stage_<_n> as the menu starts it (example/Scenes)
	void EnterStage(int _n = 0)
	{
		// The current stage is saved before the load, as the menu does, so the stage scene reads
		// it on start.
		mgr.SetCurrentStageNum(_n);
		mgr.Save_BaseInfo();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Stage_" + _n);
		// Time for the scene's start and its first frames.
		UnityHost.RunSeconds(0.3f);
		NoErrors();
	}

	// a stage of the start's scenes with its zombies and their spawns put away: the player meets only its triggers
	void EnterQuietStage(int _n)
	{
		EnterStage(_n);
		// The spawners go too, so no new zombie comes. They are disabled, not destroyed, so each
		// stays in the scene.
		foreach (Type t in new[] { typeof(UnitZombie), typeof(ZombiePoint), typeof(ZS_EventSpawn), typeof(ZS_EventBoom) })
			foreach (Component c in UnityEngine.Object.FindObjectsOfType(t))
				c.gameObject.SetActive(false);
	}

	static T Find<T>(float _x) where T : Component
	{
		// Picks by x alone, to 0.01, and throws when nothing stands there.
		return UnityEngine.Object.FindObjectsOfType<T>().First(c => Mathf.Abs(c.transform.position.x - _x) < 0.01f);
	}

	// a component set up by _setup (and an area BoxCollider) before it wakes
	static T Place<T>(Vector3 _pos, Action<T> _setup, Vector3? _area = null) where T : Component
	{
		GameObject go = Scenes.Make(typeof(T).Name, null, false);
		go.transform.position = _pos;
		if (_area.HasValue)
			go.AddComponent<BoxCollider>().size = _area.Value;
		T c = go.AddComponent<T>();
		_setup(c);
		// Activation comes last, so the component wakes with _setup's values and the area collider
		// already in place.
		go.SetActive(true);
		return c;
	}

	void MovePlayer(float _x, float _y = 0f)
	{
		player.SetUnitPos(new Vector3(_x, _y, 0f));
	}

	// ---- job 7: stage start ----------------------------------------------------------------

	[Fact]
	public void StageStart_ShowsHudAndPlayerStatsFromSavedEquipment()
	{
		StartGame();
		mgr.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0, 1234);
		mgr.SetBaseInfo(EnumList.BASEINFOTYPE.CashCount, 7);

		EnterStage();

		ui_InGameInfo hud = mgr.sc_Ui_InGameInfo;
		Assert.Equal(EnumList.MENU.GamePlay, mgr.GetMode());
		Assert.True(mgr.isGamePlay());
		Assert.True(mgr.go_UiRoot_Play.activeSelf);
		Assert.True(player.gameObject.activeSelf);
		// Stage 0 puts the player at x 2.
		Assert.Equal(2f, player.transform.position.x, 3);
		Assert.Equal("1,234", hud.Label_MoneyCount.text);
		Assert.Equal("7", hud.Label_CashCount.text);
		Assert.Equal("1", hud.Label_StageNum.text);
		Assert.Equal("Easy", hud.Label_StageLevel.text);
		// saved equipment: gun 0, armor 0, hammer 0; no second gun and no item
		Assert.True(player.Hp > 0);
		Assert.Equal(player.Hp + " / " + player.Hp, hud.Label_HpAmount.text);
		// Slots are gun, second gun, armour, hammer, item, and -1 is empty.
		Assert.Equal(new[] { 0, -1, 0, 0, -1 }, mgr.GetItemEquipInfo(0));
		Assert.False(hud.BtnGunAttack2_Active);
		Assert.False(hud.go_BtnItem.activeSelf);
	}

	// ---- job 11: npcs ------------------------------------------------------------------------

	[Fact]
	public void NpcEvents_NpcWorksItsShowForTheKey_ThenJoins_AllyFollowsToItsKeyArea()
	{
		StartGame();
		EnterQuietStage(18);	// Trigger_NpcEvent's stage: the npc shows up as the player comes, works, gives the key
		Trigger_NpcEvent ev = UnityEngine.Object.FindObjectOfType<Trigger_NpcEvent>();
		GameObject npcImg = mgr.sc_Ui_InGameInfo.go_Img_Npc02;
		Assert.False(ev.go_Npc.activeSelf);
		MovePlayer(8);
		UnityHost.RunSeconds(0.5f);
		Assert.True(ev.go_Npc.activeSelf);
		Assert.False(npcImg.activeSelf);
		Assert.NotNull(GameObject.Find("fx_Work"));	// the show's spawn, 1 s long
		UnityHost.RunSeconds(3f);
		Assert.Null(GameObject.Find("fx_Work"));
		Assert.True(mgr.sc_IconList.sc_ui_IngameTimer.gameObject.activeSelf);
		// The work timer's 10 s, then the key.
		UnityHost.RunSeconds(10f);
		Assert.Equal(1, mgr.GetItemKey(EnumList.TRIGGERITEMKEY.Key));
		MovePlayer(9);	// past the npc: it joins
		UnityHost.RunFrames(3);
		// The event's npc goes away as it joins, and the HUD shows its picture.
		Assert.False(ev.go_Npc.activeSelf);
		Assert.True(npcImg.activeSelf);
		NoErrors();

		// A second stage in the same test, loaded as the menu would.
		EnterQuietStage(25);	// an ally (UnitNpc) that the event by the start turns on; at its key area its show gives the key
		UnitNpc ally = mgr.GetNpc(EnumList.NPCTYPE.Human, 0);
		MovePlayer(4);
		UnityHost.RunSeconds(0.5f);
		Assert.True(mgr.GetNpcActive());
		MovePlayer(14);
		UnityHost.RunSeconds(9f);
		// The ally stops at its key area, short of the player at 14.
		Assert.InRange(ally.transform.position.x, 11.5f, 13.5f);
		Assert.True(mgr.sc_IconList.sc_ui_IngameTimer.gameObject.activeSelf);	// its 10 s of work
		UnityHost.RunSeconds(10f);
		Assert.Equal(1, mgr.GetItemKey(EnumList.TRIGGERITEMKEY.Key));
		NoErrors();
	}

	// ---- job 12: stage triggers and objects --------------------------------------------------

	[Fact]
	public void StageTriggers_BubbleKeyDoorAndStageEnd_AsThePlayerWalksIn()
	{
		StartGame();
		mgr.SetBaseInfo(EnumList.BASEINFOTYPE.Max_0_Stage, 1);
		EnterQuietStage(1);
		Trigger_SpeechBubble bubble = Find<Trigger_SpeechBubble>(3);
		MovePlayer(3);
		UnityHost.RunFrames(3);
		// The bubble trigger turns itself off once used.
		Assert.False(bubble.gameObject.activeSelf);
		SpeechBubble shown = mgr.sc_IconList.sc_SpeechBubble_Think[0];
		Assert.True(shown.gameObject.activeSelf);
		Assert.True(shown.go_Img[(int)EnumList.TALK.Smile].activeSelf);
		Assert.True(shown.tm_Dir[0].gameObject.activeSelf);	// above the player, on its own floor

		MovePlayer(8);
		UnityHost.RunSeconds(0.3f);
		Assert.Equal(1, mgr.GetItemKey(EnumList.TRIGGERITEMKEY.Key));
		Assert.True(mgr.sc_Ui_InGameInfo.go_btn_Key.activeSelf);

		// the locked door stops the player until the key button, by it, opens it
		MovePlayer(19);
		Hold(KeyCode.D, 1f);
		// Held for 1 s, the player stays before the door.
		Assert.InRange(player.transform.position.x, 19.2f, 19.8f);
		mgr.btn_Key();
		UnityHost.RunSeconds(0.3f);
		Hold(KeyCode.D, 1f);
		// With the door open, it walks past 20.2.
		Assert.True(player.transform.position.x > 20.2f);

		MovePlayer(33);	// the stage end, past the cash-box tutorial's box at 30.8
		UnityHost.RunFrames(3);
		Assert.Equal(EnumList.MENU.StageComplete, mgr.GetMode());
		Assert.True(mgr.sc_StageComplete.gameObject.activeSelf);
		// Finishing stage 1 raises the top stage from 1 to 2.
		Assert.Equal(2, mgr.GetMaxStageNum());
	}

	[Fact]
	public void Tutorial_ShownOnceAStage_NotOnceStage4IsReached()
	{
		StartGame();
		EnterQuietStage(1);
		Tuto tuto = mgr.sc_Tuto;
		MovePlayer(4);
		UnityHost.RunFrames(3);
		Assert.True(tuto.go_TutoList[2].activeSelf);
		// The tutorial slows time to a tenth while shown.
		Assert.Equal(0.1f, Time.timeScale);
		tuto.btn_CloseTuto_2();
		MovePlayer(2);
		UnityHost.RunFrames(3);
		MovePlayer(4);
		UnityHost.RunFrames(3);
		// After leaving and entering again, the same stage does not show it twice.
		Assert.False(tuto.go_TutoList[2].activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// Top stage 4 turns stage tutorials off, even on stage 1.
		mgr.SetBaseInfo(EnumList.BASEINFOTYPE.Max_0_Stage, 4);
		EnterQuietStage(1);
		MovePlayer(4);
		UnityHost.RunFrames(3);
		Assert.DoesNotContain(tuto.go_TutoList, g => g.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Crate_PushedByThePlayer_UntilTheWall()
	{
		StartGame();
		EnterQuietStage(1);
		MovePlayer(5.3f, 1.5f);
		UnityHost.RunFrames(2);
		PushObj crate = Find<PushObj>(6);
		// The push icon shows once the player stands by the crate.
		Assert.True(mgr.sc_IconList.go_Icon_PushList[0].activeSelf);
		Hold(KeyCode.D, 2f);
		Assert.InRange(crate.transform.position.x, 6.4f, 6.8f);
		Assert.True(player.transform.position.x > 5.6f);
		Hold(KeyCode.D, 10f);	// the wall 3 ahead: the crate's right side stops at it
		float x = crate.transform.position.x;
		Assert.InRange(x, 8.5f, 8.65f);
		Hold(KeyCode.D, 1f);
		// Further pushing leaves it exactly there.
		Assert.Equal(x, crate.transform.position.x);
	}

	[Fact]
	public void WaterAndShock_SplashWhereThePlayerWalksAndStands_ShockHurts()
	{
		StartGame();
		EnterQuietStage(1);
		MovePlayer(3, 1.5f);
		// A few frames for the block to show and the footstep sound to switch.
		UnityHost.RunFrames(8);
		Trigger_Fx water = Find<Trigger_Fx>(3);	// its map block shown as the player comes
		Assert.Equal(Sound.SOUNDMENU.run_Pc_Water, mgr.GetFootSound());
		Assert.NotNull(GameObject.Find("fx_WaterIn"));
		Assert.True(water.FxMoveList[0].gameObject.activeSelf);
		UnityHost.RunSeconds(1.2f);	// standing: the idle ripple
		Assert.True(water.FxIdleList[0].gameObject.activeSelf);
		MovePlayer(5, 1.5f);
		UnityHost.RunFrames(8);
		Assert.Equal(Sound.SOUNDMENU.run_Pc, mgr.GetFootSound());

		int hp = player.CurrentHp;
		MovePlayer(17, 3);
		UnityHost.RunFrames(2);
		// The shock area at x 17, y 3 hurts on arrival.
		Assert.True(player.CurrentHp < hp);
		Assert.NotNull(GameObject.Find("fx_ElectricDamage"));
		NoErrors();
	}

	[Fact]
	public void LifeObjs_CashBoxPays_SwitchGivesTheElectricKey_WaterAndShockGoOff()
	{
		StartGame();
		EnterQuietStage(1);
		int cashBefore = mgr.GetBaseInfo(EnumList.BASEINFOTYPE.CashCount);
		// of the hidden cash boxes, the cash-box tutorial's is shown, put by the stage end
		Trigger_CashBox hidden = Assert.Single(mgr.sc_MapCombineCheck.CashBoxList, c => c.Show);
		Assert.Equal(30.8f, hidden.transform.position.x, 2);
		LifeObj cash = hidden.GetComponentInChildren<LifeObj>();
		// The cash box opens even far from the camera.
		cash.Damage(1000);	// far from the camera: no icon shown for it (IconNum -1)
		MovePlayer(4, 3);
		UnityHost.RunFrames(2);
		LifeObj sw = Find<LifeObj>(4);
		GameObject hammerIcon = mgr.sc_IconList.go_Icon_HammerList[0];
		Assert.True(hammerIcon.activeSelf);	// by the camera: the hammer icon shows
		sw.Damage(1000);
		UnityHost.RunSeconds(1f);
		NoErrors();
		Assert.True(cash.isOpen() && sw.isOpen());
		Assert.False(hammerIcon.activeSelf);
		// The box pays CashBoxValue into the saved count, and GetObtatinCash counts the same.
		Assert.Equal(cashBefore + Info.CashBoxValue, mgr.GetBaseInfo(EnumList.BASEINFOTYPE.CashCount));
		Assert.Equal(Info.CashBoxValue, mgr.GetObtatinCash());
		Assert.Equal(1, mgr.GetItemKey(EnumList.TRIGGERITEMKEY.Electric));
		// The switch turns off every water and shock object of the stage.
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<Trigger_Fx>());
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<Trigger_Damage>());
	}

	[Fact]
	public void TriggerWall_BubblesAboveThePlayerOnAnUpperFloor_KeyOpensIt()
	{
		StartGame();
		EnterQuietStage(1);
		// the player stops at the wall (floor 2, block 3); a first stop may pan the camera to the target and back
		MovePlayer(26, 3);
		// 6 s covers the camera's pan to the target and back.
		UnityHost.RunSeconds(6f);
		Trigger_Wall wall = UnityEngine.Object.FindObjectOfType<Trigger_Wall>();
		Assert.True(mgr.isGamePlay());
		// Time runs at full speed again once the pan ends.
		Assert.Equal(1f, Time.timeScale);
		// then a bubble above the player, though its block number is past its floor number
		SpeechBubble b = mgr.sc_IconList.sc_SpeechBubble_Talk[0];
		Assert.True(b.gameObject.activeSelf);
		Assert.True(b.tm_Dir[0].gameObject.activeSelf);
		Assert.True(wall.Coll_WallBox.enabled);

		MovePlayer(23, 3);	// its key's area
		UnityHost.RunSeconds(0.3f);
		Assert.Equal(1, mgr.GetItemKey(EnumList.TRIGGERITEMKEY.Heal));
		Assert.False(wall.Coll_WallBox.enabled);
	}

	[Fact]
	public void Zombies_ShockedInTheElectricArea_WaitBehindTheLockedDoor()
	{
		StartGame();
		// Top stage 4 keeps stage tutorials from showing.
		mgr.SetBaseInfo(EnumList.BASEINFOTYPE.Max_0_Stage, 4);
		// Not quiet: the stage's zombies are live.
		EnterStage(2);
		UnitZombie behind = Find<UnitZombie>(22);
		MovePlayer(10, 3);	// floor 2: its zombie comes out in the shock area
		UnityHost.RunSeconds(1f);
		UnitZombie shocked = Assert.Single(mgr.ZombieList, z => z.FloorNum == 2);
		Assert.Equal(EnumList.UNITACTION.stop, shocked.MainState);
		Assert.NotNull(GameObject.Find("fx_ElectricDamage_01"));

		MovePlayer(19.4f);	// at the locked door: the zombie past it, in the next block, stays
		UnityHost.RunSeconds(2f);
		// A block apart from the player, this zombie does not move toward it.
		Assert.NotEqual(player.BlockNum, behind.BlockNum);
		Assert.Equal(22f, behind.transform.position.x, 2);
		NoErrors();
	}

	// ---- job 13: stars, stage complete and death ---------------------------------------------

	[Fact]
	public void Stars_StageComplete_AndDeath_BackToTheMenu()
	{
		StartGame();
		EnterQuietStage(0);
		Star star = Find<Star>(15);
		MovePlayer(15);
		UnityHost.RunFrames(3);
		Assert.False(star.gameObject.activeSelf);
		Assert.True(mgr.GetStageTmpStar(1));
		Assert.True(mgr.sc_Ui_InGameInfo.go_img_StarList[1].activeSelf);

		MovePlayer(30);
		UnityHost.RunSeconds(2f);
		// One bit per star: star 1 alone is 1 << 1 = 2, and stars 0 and 2 would be 1 + 4 = 5.
		Assert.Equal(2, mgr.GetCurrentStageStar());	// star 1 of 3 saved as bits
		Assert.True(mgr.sc_StageComplete.go_btn_GoMenu.activeSelf);
		mgr.sc_StageComplete.btn_GoMenu();
		UnityHost.Frame();
		Assert.Equal("1_Menu", UnityHost.ActiveScene);
		Assert.Equal(EnumList.MENU.Map, mgr.GetMode());

		// next try: the player dies
		EnterStage();
		mgr.YouDie();
		YouDie die = mgr.sc_YouDie;
		Assert.Equal(EnumList.MENU.YouDie, mgr.GetMode());
		Assert.True(die.gameObject.activeSelf);
		Assert.False(die.go_btn_GoMenu.activeSelf);
		// The menu button shows within 1.2 s of the death.
		UnityHost.RunSeconds(1.2f);
		Assert.True(die.go_btn_GoMenu.activeSelf);
		Assert.False(mgr.isGamePlay());
		die.btn_GoMenu();
		UnityHost.Frame();
		Assert.Equal("1_Menu", UnityHost.ActiveScene);
		Assert.False(die.gameObject.activeSelf);
	}

	// ---- job 14: pause and HUD -------------------------------------------------------------

	[Fact]
	public void PauseAndHud_PauseStopsTime_HudFollowsHpBulletsAndTimers()
	{
		StartGame();
		EnterStage();
		ui_InGameInfo hud = mgr.sc_Ui_InGameInfo;

		Assert.False(hud.go_BtnAttack_2[0].activeSelf || hud.go_BtnItem.activeSelf);	// no second gun, no item: their buttons hidden
		mgr.ShowDamageBg();
		UnityHost.RunSeconds(1f);
		Assert.False(hud.go_img_DamageBg.activeSelf);

		mgr.sc_InGamePause.btn_Open_Game();	// the HUD's pause button: the pause menu in the HUD's place
		// Pause stops time fully.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(mgr.sc_InGamePause.go_UiRoot[1].activeInHierarchy);
		Assert.False(hud.gameObject.activeSelf);
		mgr.sc_InGamePause.btn_Play();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(hud.gameObject.activeSelf);

		mgr.Hp_Init(200);
		mgr.Hp_Update(50);
		Assert.Equal("50 / 200", hud.Label_HpAmount.text);
		// 50 of 200 is a quarter.
		Assert.Equal(0.25f, hud.img_Hp.fillAmount, 3);

		mgr.Bullet_Init(0, 10);
		mgr.Bullet_Update(0, 4);
		Assert.Equal("4 / 10", hud.Label_BulletAmount[0].text);
		mgr.Magazine_Update(3, 1);
		// Three magazines: images 0 to 2 are on and 3 is off.
		Assert.True(hud.img_MagazineList[2].gameObject.activeSelf);
		Assert.False(hud.img_MagazineList[3].gameObject.activeSelf);

		mgr.ui_OnItemTimer_Init(1f);
		mgr.ui_OnItemTimer();
		Assert.Equal(0f, hud.img_ItemAmount.fillAmount);
		UnityHost.RunSeconds(0.5f);
		// Half of the 1 s timer has passed, so it is about half filled.
		Assert.InRange(hud.img_ItemAmount.fillAmount, 0.4f, 0.6f);

		mgr.ShowIconDamage(new Vector3(3, 1, 0), 42);
		FollowText dmg = Array.Find(mgr.sc_IconList.GetComponentsInChildren<FollowText>(), t => t.name.StartsWith("go_ui_Damage"));
		Assert.Equal("42", dmg.transform.GetChild(0).GetComponent<UILabel>().text);
		// The label's spot through the UI camera is set against the hit's spot through the game
		// camera, both in viewport units.
		Vector3 over = mgr.go_Camera[1].WorldToViewportPoint(dmg.transform.position) - mgr.go_Camera[0].WorldToViewportPoint(new Vector3(3, 1, 0));
		Assert.InRange(over.x * Screen.width, -1f, 1f);	// over its spot, to the pixel
		Assert.InRange(over.y * Screen.height, -1f, 1f);
	}

	// ---- job 18: sound ---------------------------------------------------------------------


	[Fact]
	public void Sound_OnAtAFreshStart_MusicBackOnInThePause_FootstepsOnFloorAndWater()
	{
		StartGame();
		// A fresh start plays music at full volume.
		Assert.Equal(1f, GameObject.Find("NGUI Bgm").GetComponent<AudioSource>().volume);
		EnterQuietStage(1);
		Hold(KeyCode.D, 0.5f);
		Assert.True(Played(Sound.SOUNDMENU.run_Pc));
		MovePlayer(3, 1.5f);
		UnityHost.RunFrames(8);
		Hold(KeyCode.D, 0.3f);
		Assert.True(Played(Sound.SOUNDMENU.run_Pc_Water));
		mgr.sc_InGamePause.btn_Open_Game();
		mgr.sc_InGamePause.btn_Bgm();
		Assert.Equal(0f, GameObject.Find("NGUI Bgm").GetComponent<AudioSource>().volume);

		// started again with music off, then turned on in the pause: the stage's music plays
		UnityHost.Reset();
		StartGame();
		EnterStage();
		mgr.sc_InGamePause.btn_Open_Game();
		mgr.sc_InGamePause.btn_Bgm();
		AudioSource bgm = GameObject.Find("NGUI Bgm").GetComponent<AudioSource>();
		Assert.Equal(1f, bgm.volume);
		// Turned on in a stage, the music is the stage's clip.
		Assert.Same(Sound.Instance.BGMClip[(int)Sound.BGMLIST.GamePlay], bgm.clip);
		NoErrors();
	}

	// ---- job 15: cameras ----------------------------------------------------------------------

	[Fact]
	public void Cameras_FollowThePlayer_ShakeAndSettle_UiPlacedOnScreen()
	{
		StartGame();
		EnterQuietStage(0);
		// A Stop camera area at x 15, 1 wide and 2 high.
		Place<CameraCtl>(new Vector3(15, 0.5f, 0), c => c.Type = EnumList.CAMERACTL.Stop, new Vector3(1, 2, 1));
		ZS_Camera cam = mgr.sc_Camera;
		MovePlayer(6);
		UnityHost.RunFrames(2);
		// Outside the area, the camera follows the player's x.
		Assert.Equal(6f, mgr.GetCamaraPosX(), 3);

		mgr.OnCameraShake(EnumList.CAMERASHAKE.verystrong, true);
		UnityHost.Frame();
		Assert.NotEqual(Vector3.zero, cam.tm_ShakeCamera.localPosition);
		UnityHost.RunSeconds(0.6f);
		Assert.Equal(Vector3.zero, cam.tm_ShakeCamera.localPosition);

		// AutoMove is static and outlives the test, so finally puts it back even when an assertion
		// fails.
		Info.AutoMove = true;
		try
		{
			MovePlayer(15);
			UnityHost.Frame();
			Assert.True(mgr.isCameraMoveStop());
		}
		finally { Info.AutoMove = false; }

		// At 1000×500, the UI corner (1, 1) is pixel (1000, 500).
		UnityHost.SetScreenSize(1000, 500);
		ui_NguiPos pos = Place<ui_NguiPos>(Vector3.zero, p => { p.Cam = mgr.go_Camera[1]; p.Pos = new Vector2(1, 1); });
		ui_NguiScreenScale scale = Place<ui_NguiScreenScale>(Vector3.zero, s => { s.Cam = mgr.go_Camera[1]; s.Scale = new Vector2(1, 2); });
		UnityHost.Frame();
		Vector3 corner = mgr.go_Camera[1].ScreenToWorldPoint(new Vector3(1000, 500, 0));
		Assert.Equal(corner.x, pos.transform.position.x, 3);
		Assert.Equal(corner.y, pos.transform.position.y, 3);
		Assert.Equal(1f, scale.transform.localScale.y, 3);
	}

	// ---- job 16: map pieces ------------------------------------------------------------------

	[Fact]
	public void MapPieces_BlocksShownAroundThePlayer_CombinedMeshesAndLights()
	{
		StartGame();
		EnterQuietStage(0);
		MapCombineCheck map = mgr.sc_MapCombineCheck;
		MapCombine combine = Place<MapCombine>(Vector3.zero, c =>
		{
			c.gameObject.name = "Combine_Wall@0";
			for (int i = 0; i < 2; i++)
				Scenes.Make("piece" + i, c.transform).AddComponent<MeshFilter>().sharedMesh = new Mesh();
		});
		LightValue light = Place<LightValue>(Vector3.zero, l => l.gameObject.AddComponent<MeshRenderer>());
		IngameLightFx lamp = Place<IngameLightFx>(new Vector3(3, 1, 0), f => { f.LightNum = 2; f.tm_AttachPoint = f.transform; });

		// blocks 1..3 around the player's block 0 (+2 ahead)
		UnityHost.Frame();
		Assert.False(map.Bg_Coll_List[0].activeSelf);
		Assert.True(map.Bg_Coll_List[1].activeSelf);
		Assert.True(map.Bg_Coll_List[3].activeSelf);
		Assert.False(map.Bg_Coll_List[4].activeSelf);
		MovePlayer(17);
		UnityHost.RunFrames(2);
		Assert.True(map.Bg_Coll_List[5].activeSelf);
		Assert.False(map.Bg_Coll_List[1].activeSelf);

		// x 28 on floor 2 lies in block 1 before the combine.
		Assert.Equal(1, mgr.GetBlockNum(2, 28f));	// past the Heal wall
		mgr.OnBlockCombine(2, 0, 1);
		Assert.Equal(0, mgr.GetBlockNum(2, 28f));
		// Blocks 0 and 1 now form one range, from the first's start 0 to the second's end 100.2.
		Assert.Equal(new Vector2(0f, 100.2f), Assert.Single(map.FloorBlockList_2));	// one block, from the first's start to the second's end

		// the wall pieces became one mesh under the combine object
		Assert.Equal(1, combine.transform.childCount);
		Assert.NotNull(combine.transform.GetChild(0).GetComponent<MeshFilter>());
		Assert.NotNull(combine.Mtl);

		Material m0 = light.GetMtl();
		// The light material follows the player's x, 17.
		Assert.Equal(17f, m0.GetFloat("_PosX"), 3);

		// a lamp's light comes from the pool at its attach point and goes back when the lamp hides
		GameObject shine = GameObject.Find("fx_Light_2");
		Assert.Equal(new Vector3(3, 1, 0), shine.transform.position);
		lamp.gameObject.SetActive(false);
		// Hiding the lamp hides its pooled light with it.
		Assert.False(shine.activeSelf);
	}

	[Fact]
	public void MapSelect_PlaysStartThenIdle_HideEndsIt()
	{
		// No game is needed: the component stands alone on a new object.
		MapSelect sel = Place<MapSelect>(Vector3.zero, s => s.Ani = s.gameObject.AddComponent<Animation>());
		Assert.True(sel.Ani.IsPlaying("Start"));
		UnityHost.RunSeconds(0.8f);
		Assert.True(sel.Ani.IsPlaying("Idle"));
		sel.Hide();
		UnityHost.RunSeconds(0.3f);
		Assert.True(sel.gameObject.activeSelf && sel.Ani.IsPlaying("End"));    // its end plays out
		UnityHost.RunSeconds(0.3f);
		Assert.False(sel.gameObject.activeSelf);
	}

	[Fact]
	public void IngameBgColor_SetsItsOwnMaterialsColours()
	{
		IngameBgColor bg = Place<IngameBgColor>(Vector3.zero, b =>
		{
			b.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("FBX/Materials/Color_bg_Obj");
			b.Set = true;
			b.MainColor = Color.red;
			b.FogColor = Color.blue;
		});
		Material m = bg.GetMtl();
		// A copy of the material, so the shared asset keeps its colours.
		Assert.NotSame(bg.GetBaseMtl(), m);
		Assert.Equal(Color.red, m.GetColor("_Color"));
		Assert.Equal(Color.blue, m.GetColor("_FogColor"));
	}

	// ---- rules: the pool, controls, mends ----------------------------------------------------

	[Fact]
	public void Pool_ReusesHiddenCopies_GrowsWhenAllAreShown_LoadsUnknownNames()
	{
		StartGame();    // 0_Loading's pool: PoolCount copies of each prefab
		PoolManager pool = mgr.sc_PoolManager;
		Assert.True(pool.CreateEnd());

		// One more than the pool holds, so the last request makes the pool grow.
		GameObject[] a = new GameObject[pool.PoolCount + 1];
		for (int i = 0; i < a.Length; i++)
			a[i] = pool.Show_ObjectPool_Go("Item_Mine", new Vector3(i, 2, 0));
		Assert.Equal(new Vector3(1, 2, 0), a[1].transform.position);
		Assert.True(Array.TrueForAll(a, g => g.activeSelf));
		// No copy is handed out twice while shown.
		Assert.Equal(a.Length, a.Distinct().Count());
		a[1].SetActive(false);
		// A hidden copy is handed out again before any new one.
		Assert.Same(a[1], pool.Show_ObjectPool_Go("Item_Mine", Vector3.zero));

		Transform target = new GameObject("target").transform;
		// A name not in the pool is loaded and hung under the target.
		pool.Show_ObjectPool_Link("fx_unknown", target);
		Assert.Equal(1, target.childCount);
		Assert.Equal("fx_unknown", target.GetChild(0).name);

		pool.HideAll();
		Assert.False(a[0].activeSelf);
		// HideAll also takes linked copies off their target.
		Assert.Equal(0, target.childCount);
	}

	[Fact]
	public void Money_FliesToTheCounterAndPays_DoubleWhenAllLevelsOpen()
	{
		StartGame();
		EnterStage();
		mgr.tm_MoneyPos.position = new Vector3(5, 5, 0);
		mgr.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0, 10);

		mgr.Spawn_Money(new Vector3(2, 0, 0));
		UnityHost.RunSeconds(1f);
		// One coin is worth 1, so 10 becomes 11.
		Assert.Equal(11, mgr.GetBaseInfo(EnumList.BASEINFOTYPE.Money_0));
		Assert.Equal("11", mgr.sc_Ui_InGameInfo.Label_MoneyCount.text);

		mgr.SetBaseInfo(EnumList.BASEINFOTYPE.AllStageLv, 1);
		mgr.Spawn_Money(new Vector3(2, 0, 0));
		UnityHost.RunSeconds(1f);
		// With every level open a coin pays 2: 11 becomes 13, and GetObtatinMoney counts 1 + 2 =
		// 3.
		Assert.Equal(13, mgr.GetBaseInfo(EnumList.BASEINFOTYPE.Money_0));
		Assert.Equal(3, mgr.GetObtatinMoney(EnumList.BASEINFOTYPE.Money_0));
	}

	[Fact]
	public void Controls_KeyHeldFiresAgain_ReleaseStops_NothingWhileStopped()
	{
		StartGame();
		EnterStage();
		TestVideoGamePlay keys = mgr.go_Ui[0].GetComponent<TestVideoGamePlay>();
		UILabel bullets = mgr.sc_Ui_InGameInfo.Label_BulletAmount[0];

		UnityHost.KeyDown(KeyCode.K);
		UnityHost.RunSeconds(1f);
		Assert.True(player.bBtnAttack);
		string held = bullets.text;
		// 99 of 100 would be the single shot at the press.
		Assert.NotEqual("99 / 100", held);    // not only the shot at the press: again each time the gun's delay is over
		UnityHost.KeyUp(KeyCode.K);
		UnityHost.RunSeconds(1f);
		Assert.False(player.bBtnAttack);
		// Once released, the count stays where it was.
		Assert.Equal(held, bullets.text);

		// not playing: presses do nothing
		mgr.GameStop();
		keys.sc_btn_Gun0.OnPress(true);
		Assert.False(player.bBtnAttack);
	}
}

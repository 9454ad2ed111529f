using System;
using System.Reflection;
using UnityEngine;
using AssemblyCSharp;
using Xunit;

// Jobs 7, 12-16: a stage played through Manager as the stage scripts call it.
public class StageTests : EngineTest
{
	Manager mgr;
	UnitPlayer player;
	GameObject root;

	// ---- the world -------------------------------------------------------------------------

	// Plain widgets the inspector wires (GameObject, Transform, UILabel, UISprite, UIButton, TweenScale, arrays of 5):
	// each unset one gets a fresh child; an unset FollowText is the object's own.
	static T Wire<T>(T c) where T : Component
	{
		Type[] plain = { typeof(GameObject), typeof(Transform), typeof(UILabel), typeof(UISprite), typeof(UIButton), typeof(TweenScale) };
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null) continue;
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (t == typeof(FollowText) && !f.FieldType.IsArray)
				f.SetValue(c, c.GetComponent<FollowText>() ?? c.gameObject.AddComponent<FollowText>());
			if (Array.IndexOf(plain, t) < 0) continue;
			if (!f.FieldType.IsArray) { f.SetValue(c, Make(t, c.transform, f.Name)); continue; }
			Array a = Array.CreateInstance(t, 5);
			for (int i = 0; i < 5; i++) a.SetValue(Make(t, c.transform, f.Name + i), i);
			f.SetValue(c, a);
		}
		return c;
	}

	static object Make(Type t, Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		if (t == typeof(GameObject)) return go;
		if (t == typeof(Transform)) return go.transform;
		return go.AddComponent(t);
	}

	static T Add<T>(Transform parent, string name, bool active = true) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	// an inactive prefab (kept out of play) carrying the components a pool or icon list copies
	static GameObject Prefab(string name, params Type[] comps)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in comps) Wire((Component)go.AddComponent(t));
		return go;
	}

	// icon prefab: FollowText with a child that flies (MoveMoney) or shows text (UILabel)
	static GameObject IconPrefab(string name, Type child)
	{
		GameObject go = Prefab(name, typeof(FollowText));
		GameObject c = new GameObject("child");
		c.transform.parent = go.transform;
		Component m = c.AddComponent(child);
		if (m is MoveMoney) ((MoveMoney)m).MoveSpeedRange = new Vector2(0.2f, 0.2f);
		return go;
	}

	// What scene 0_Loading holds for the whole game: the Manager and its inspector references, the player, the HUD.
	void BuildGame()
	{
		root = new GameObject("0_Manager");
		Transform r = root.transform;
		root.AddComponent<InGameInfo>();

		Camera gameCam = Add<Camera>(r, "GameCamera");
		Camera uiCam = Add<Camera>(r, "UiCamera");
		uiCam.transform.position = new Vector3(100, 0, 0);

		player = Add<UnitPlayer>(r, "Chr01");
		Wire(player);

		PoolManager pool = Add<PoolManager>(r, "PoolManager");
		pool.go_PoolList = new GameObject[] { Prefab("money0", typeof(Money)), Prefab("fx_money_Hit02") };
		pool.PoolCount = 3;
		pool.go_SpawnStar = Prefab("Star", typeof(Star));
		pool.tm_Unit = Add<Transform>(r, "Unit");

		ZS_Camera cam = Add<ZS_Camera>(r, "CameraRoot");
		cam.Link = player.transform;
		cam.tm_ShakeCamera = gameCam.transform;
		gameCam.transform.parent = cam.transform;
		cam.AttachCurve = AnimationCurve.Linear(0, 0, 1, 1);

		IconList icons = Wire(Add<IconList>(r, "IconList"));
		icons.go_ui_Money = IconPrefab("ui_Money", typeof(MoveMoney));
		icons.go_ui_Cash = IconPrefab("ui_Cash", typeof(MoveMoney));
		icons.go_ui_Bullet = IconPrefab("ui_Bullet", typeof(MoveMoney));
		icons.go_ui_Damage = IconPrefab("ui_Damage", typeof(UILabel));
		icons.go_ui_FinishIcon = IconPrefab("ui_Finish", typeof(UILabel));
		icons.go_ui_FinishHintIcon = IconPrefab("ui_FinishHint", typeof(UILabel));
		icons.go_ui_MineCount = Prefab("ui_MineCount", typeof(FollowText), typeof(UILabel));
		icons.FollowText_GunLoad = new FollowText[0];
		icons.FollowText_BulletZero = Add<FollowText>(icons.transform, "BulletZero", false);
		icons.sc_SpeechBubble_Think = new[] { Bubble(icons.transform) };
		icons.sc_SpeechBubble_Talk = new[] { Bubble(icons.transform) };
		icons.sc_SpeechBubble_Angry = new[] { Bubble(icons.transform) };
		icons.sc_Icon_ItemKey = Wire(Add<Icon_ItemKey>(icons.transform, "ItemKey", false));
		icons.sc_MoveMoney = Add<MoveMoneyCtl>(icons.transform, "MoveMoney");
		icons.sc_MoveMoney.sc_ui_MoveMoneyList = new MoveMoney[0];
		icons.sc_BulletCount = Wire(Add<ui_IngameBulletCount>(icons.transform, "BulletCount", false));
		icons.sc_ui_IngameTimer = Wire(Add<ui_IngameTimer>(icons.transform, "Timer", false));

		ChrList chrs = Add<ChrList>(r, "ChrList");
		chrs.sc_UnitPlayerList = new[] { player };

		GameObject uiPlay = new GameObject("UiRoot_Play");
		uiPlay.transform.parent = r;
		ui_InGameInfo hud = Wire(Add<ui_InGameInfo>(uiPlay.transform, "InGameInfo"));
		hud.sc_ft_FadeOut = Add<FollowText>(hud.transform, "FadeOut");

		mgr = root.AddComponent<Manager>();
		mgr.go_Camera = new[] { gameCam, uiCam };
		mgr.go_EffectCamera = new GameObject[0];
		mgr.sc_Player = player;
		mgr.sc_PoolManager = pool;
		mgr.sc_Camera = cam;
		mgr.sc_IconList = icons;
		mgr.tm_MoneyPos = Add<Transform>(r, "MoneyPos");
		mgr.go_UiRoot_Play = uiPlay;
		mgr.go_Ui = new[] { hud.gameObject };
		mgr.sc_ChrList = chrs;
		mgr.sc_Ui_InGameInfo = hud;
		mgr.sc_InGameInfo = root.GetComponent<InGameInfo>();
		mgr.sc_StageComplete = Wire(Add<StageComplete>(r, "StageComplete", false));
		mgr.sc_YouDie = Wire(Add<YouDie>(r, "YouDie", false));
		mgr.sc_ItemAttach = new[] { player.gameObject.AddComponent<ItemAttach>() };
		InGamePause pause = Add<InGamePause>(r, "Pause", false);
		pause.sc_Blur = pause.gameObject.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
		mgr.sc_InGamePause = Wire(pause);
		mgr.Label_TestPlayTime = Add<UILabel>(r, "TestPlayTime");

		// scene 0_Loading's script: first-run saves, then 1_Menu once the pool is made
		root.AddComponent<Loading>();
	}

	static SpeechBubble Bubble(Transform parent)
	{
		SpeechBubble b = Wire(Add<SpeechBubble>(parent, "Bubble", false));
		return b;
	}

	// the game from its start to the menu (1_Menu's Menu.Start calls Manager.Menu_Init)
	void StartGame()
	{
		UnityHost.RegisterScene("1_Menu", () => Manager.Instance.Menu_Init());
		BuildGame();
		UnityHost.Frame();
		Assert.Equal("1_Menu", UnityHost.ActiveScene);
	}

	static BoxCollider Floor(float x, float y, float width)
	{
		GameObject go = new GameObject("BG_Floor");
		go.layer = LayerMask.NameToLayer("BG");
		go.tag = "BG_COLL";
		go.transform.position = new Vector3(x, y - 0.5f, 0);
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(width, 1, 1);
		return b;
	}

	// a component on an inactive object: set it up in _setup, then it is enabled (OnEnable sees the set fields)
	static T Place<T>(Vector3 pos, Action<T> _setup = null, Vector3? area = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		go.transform.position = pos;
		if (area.HasValue)
			go.AddComponent<BoxCollider>().size = area.Value;
		T c = go.AddComponent<T>();
		if (_setup != null) _setup(c);
		go.SetActive(true);
		return c;
	}

	// Stage_0: a floor and the start point; _more adds the stage's objects
	void EnterStage(Vector3 start, Action _more = null)
	{
		UnityHost.RegisterScene("Stage_0", () =>
		{
			Floor(10, 0, 40);
			Place<PlayerStartPoint>(start);
			if (_more != null) _more();
		});
		mgr.SetCurrentStageNum(0);
		mgr.Save_BaseInfo();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Stage_0");
		UnityHost.RunSeconds(0.3f);
	}

	void MovePlayer(float x)
	{
		player.SetUnitPos(new Vector3(x, 0, 0));
	}

	// ---- job 7: stage start ----------------------------------------------------------------

	[Fact]
	public void StageStart_ShowsHudAndPlayerStatsFromSavedEquipment()
	{
		StartGame();
		mgr.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0, 1234);
		mgr.SetBaseInfo(EnumList.BASEINFOTYPE.CashCount, 7);

		EnterStage(new Vector3(2, 0, 0));

		ui_InGameInfo hud = mgr.sc_Ui_InGameInfo;
		Assert.Equal(EnumList.MENU.GamePlay, mgr.GetMode());
		Assert.True(mgr.isGamePlay());
		Assert.True(mgr.go_UiRoot_Play.activeSelf);
		Assert.True(player.gameObject.activeSelf);
		Assert.Equal(2f, player.transform.position.x, 3);
		Assert.Equal("1,234", hud.Label_MoneyCount.text);
		Assert.Equal("7", hud.Label_CashCount.text);
		Assert.Equal("1", hud.Label_StageNum.text);
		Assert.Equal("Easy", hud.Label_StageLevel.text);
		// saved equipment: gun 0, armor 0, hammer 0; no second gun and no item
		Assert.True(player.Hp > 0);
		Assert.Equal(player.Hp + " / " + player.Hp, hud.Label_HpAmount.text);
		Assert.Equal(new[] { 0, -1, 0, 0, -1 }, mgr.GetItemEquipInfo(0));
		Assert.False(hud.BtnGunAttack2_Active);
		Assert.False(hud.go_BtnItem.activeSelf);
	}

	// ---- job 12: stage triggers and objects --------------------------------------------------

	[Fact]
	public void StageTriggers_BubbleKeyAndStageEnd_AsThePlayerWalksIn()
	{
		StartGame();
		IngameEventList keyEvent = ScriptableObject.CreateInstance<IngameEventList>();
		keyEvent.EventList = new[] { EnumList.EVENTLIST.ItemKey_Key };
		keyEvent.HitTime = new[] { 0.1f };
		Trigger_SpeechBubble bubble = null;
		Trigger_IngameEventKey key = null;
		Trigger_CashBox hidden = null;
		EnterStage(new Vector3(1, 0, 0), () =>
		{
			bubble = Place<Trigger_SpeechBubble>(new Vector3(4, 0.5f, 0), b => b.Talk_Type = EnumList.TALK.Smile, new Vector3(1, 2, 1));
			key = Place<Trigger_IngameEventKey>(new Vector3(7, 0.5f, 0), k => { k.Coll_TriggerArea = k.GetComponent<BoxCollider>(); k.info_Evenet = keyEvent; }, new Vector3(1, 2, 1));
			hidden = Place<Trigger_CashBox>(new Vector3(8, 0, 0));
			Place<StageEnd>(new Vector3(12, 0.5f, 0), null, new Vector3(1, 2, 1));
		});
		Assert.False(hidden.gameObject.activeSelf);

		MovePlayer(4);
		UnityHost.RunFrames(3);
		Assert.False(bubble.gameObject.activeSelf);
		SpeechBubble shown = mgr.sc_IconList.sc_SpeechBubble_Think[0];
		Assert.True(shown.gameObject.activeSelf);
		Assert.True(shown.go_Img[(int)EnumList.TALK.Smile].activeSelf);
		Assert.True(shown.tm_Dir[0].gameObject.activeSelf);	// above the player, on its own floor

		MovePlayer(7);
		UnityHost.RunSeconds(0.3f);
		Assert.Equal(1, mgr.GetItemKey(EnumList.TRIGGERITEMKEY.Key));
		Assert.True(mgr.sc_Ui_InGameInfo.go_btn_Key.activeSelf);

		MovePlayer(12);
		UnityHost.RunFrames(3);
		Assert.Equal(EnumList.MENU.StageComplete, mgr.GetMode());
		Assert.True(mgr.sc_StageComplete.gameObject.activeSelf);
		Assert.Equal(1, mgr.GetMaxStageNum());
	}

	[Fact]
	public void LifeObj_OpenedWhileNoIconShown_OpensAndRunsItsEvent()
	{
		StartGame();
		IngameEventList cash = ScriptableObject.CreateInstance<IngameEventList>();
		cash.EventList = new[] { EnumList.EVENTLIST.CashBox };
		cash.HitTime = new[] { 0f };
		LifeObj box = null;
		EnterStage(new Vector3(1, 0, 0), () =>
		{
			box = Place<LifeObj>(new Vector3(9, 0, 0), l =>
			{
				Wire(l);
				l.sc_Animation = l.gameObject.AddComponent<Animation>();
				l.go_WallBlack = new GameObject[0];
				l.coll_HideBox = new BoxCollider[0];
				l.fx_Damage_name = "fx_damage";
				l.fx_Open_name = "fx_open";
				l.Info_EventList = cash;
			});
		});
		// the camera is far from the box: no icon, IconNum -1
		box.Damage(1000);
		UnityHost.RunSeconds(0.2f);
		Assert.True(box.isOpen());
		Assert.Equal(0, box.CurrentHp);
		int shownCash = 0;
		foreach (FollowText t in mgr.sc_IconList.GetComponentsInChildren<FollowText>())
			if (t.name.StartsWith("ui_Cash")) shownCash++;
		Assert.Equal(Info.CashBoxValue, shownCash);
	}

	[Fact]
	public void TriggerWall_WithoutKey_BubbleAboveThePlayerOnAnUpperFloor_KeyOpensIt()
	{
		StartGame();
		Trigger_Wall wall = null;
		EnterStage(new Vector3(1, 0, 0), () =>
		{
			Floor(10, 3, 40);
			wall = Place<Trigger_Wall>(new Vector3(20, 3, 0), w =>
			{
				w.SpeechArea = w.gameObject.AddComponent<BoxCollider>();
				w.SpeechArea.size = new Vector3(2, 2, 1);
				w.Coll_WallBox = w.gameObject.AddComponent<BoxCollider>();
				w.SpeechBubble_Type = EnumList.SPEECHBUBBLETYPE.Talk;
			});
		});
		// floor 2, block 2 (x 20): the bubble still goes above the player
		player.SetUnitPos(new Vector3(20, 3, 0));
		UnityHost.RunFrames(3);
		SpeechBubble b = mgr.sc_IconList.sc_SpeechBubble_Talk[0];
		Assert.True(b.gameObject.activeSelf);
		Assert.True(b.tm_Dir[0].gameObject.activeSelf);
		Assert.True(wall.Coll_WallBox.enabled);

		mgr.AddItemKey(EnumList.TRIGGERITEMKEY.Heal, 1);
		UnityHost.RunFrames(2);
		Assert.False(wall.Coll_WallBox.enabled);
	}

	// ---- job 13: stars, stage complete and death ---------------------------------------------

	[Fact]
	public void Stars_StageComplete_AndDeath_BackToTheMenu()
	{
		StartGame();
		Star star = null;
		EnterStage(new Vector3(1, 0, 0), () =>
		{
			star = Place<Star>(new Vector3(5, 0.5f, 0), s => { Wire(s); s.tm_Center = s.transform; s.StarNum = 1; });
			Place<StageEnd>(new Vector3(12, 0.5f, 0), null, new Vector3(1, 2, 1));
		});
		MovePlayer(5);
		UnityHost.RunFrames(3);
		Assert.False(star.gameObject.activeSelf);
		Assert.True(mgr.GetStageTmpStar(1));
		Assert.True(mgr.sc_Ui_InGameInfo.go_img_StarList[1].activeSelf);

		MovePlayer(12);
		UnityHost.RunSeconds(2f);
		Assert.Equal(2, mgr.GetCurrentStageStar());	// star 1 of 3 saved as bits
		Assert.True(mgr.sc_StageComplete.go_btn_GoMenu.activeSelf);
		mgr.sc_StageComplete.btn_GoMenu();
		UnityHost.Frame();
		Assert.Equal("1_Menu", UnityHost.ActiveScene);
		Assert.Equal(EnumList.MENU.Map, mgr.GetMode());

		// next try: the player dies
		EnterStage(new Vector3(1, 0, 0));
		mgr.YouDie();
		YouDie die = mgr.sc_YouDie;
		Assert.Equal(EnumList.MENU.YouDie, mgr.GetMode());
		Assert.True(die.gameObject.activeSelf);
		Assert.False(die.go_btn_GoMenu.activeSelf);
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
		EnterStage(new Vector3(1, 0, 0));
		ui_InGameInfo hud = mgr.sc_Ui_InGameInfo;

		mgr.sc_InGamePause.gameObject.SetActive(true);
		mgr.sc_InGamePause.btn_Open_Game();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(mgr.sc_InGamePause.go_UiRoot[1].activeSelf);
		mgr.sc_InGamePause.btn_Play();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(mgr.sc_InGamePause.gameObject.activeSelf);

		mgr.Hp_Init(200);
		mgr.Hp_Update(50);
		Assert.Equal("50 / 200", hud.Label_HpAmount.text);
		Assert.Equal(0.25f, hud.img_Hp.fillAmount, 3);

		mgr.Bullet_Init(0, 10);
		mgr.Bullet_Update(0, 4);
		Assert.Equal("4 / 10", hud.Label_BulletAmount[0].text);
		mgr.Magazine_Update(3, 1);
		Assert.True(hud.img_MagazineList[2].gameObject.activeSelf);
		Assert.False(hud.img_MagazineList[3].gameObject.activeSelf);

		mgr.ui_OnItemTimer_Init(1f);
		mgr.ui_OnItemTimer();
		Assert.Equal(0f, hud.img_ItemAmount.fillAmount);
		UnityHost.RunSeconds(0.5f);
		Assert.InRange(hud.img_ItemAmount.fillAmount, 0.4f, 0.6f);

		mgr.ShowIconDamage(new Vector3(3, 1, 0), 42);
		FollowText dmg = Array.Find(mgr.sc_IconList.GetComponentsInChildren<FollowText>(), t => t.name.StartsWith("ui_Damage"));
		Assert.Equal("42", dmg.transform.GetChild(0).GetComponent<UILabel>().text);
	}

	// ---- job 15: cameras ----------------------------------------------------------------------

	[Fact]
	public void Cameras_FollowThePlayer_ShakeAndSettle_UiPlacedOnScreen()
	{
		StartGame();
		CameraCtl stop = null;
		EnterStage(new Vector3(1, 0, 0), () =>
		{
			stop = Place<CameraCtl>(new Vector3(15, 0.5f, 0), c => c.Type = EnumList.CAMERACTL.Stop, new Vector3(1, 2, 1));
		});
		ZS_Camera cam = mgr.sc_Camera;
		MovePlayer(6);
		UnityHost.RunFrames(2);
		Assert.Equal(6f, mgr.GetCamaraPosX(), 3);

		mgr.OnCameraShake(EnumList.CAMERASHAKE.verystrong, true);
		UnityHost.Frame();
		Assert.NotEqual(Vector3.zero, cam.tm_ShakeCamera.localPosition);
		UnityHost.RunSeconds(0.6f);
		Assert.Equal(Vector3.zero, cam.tm_ShakeCamera.localPosition);

		Info.AutoMove = true;
		try
		{
			MovePlayer(15);
			UnityHost.Frame();
			Assert.True(mgr.isCameraMoveStop());
		}
		finally { Info.AutoMove = false; }

		UnityHost.SetScreenSize(1000, 500);
		ui_NguiPos pos = Place<ui_NguiPos>(Vector3.zero, p => { p.Cam = mgr.go_Camera[1]; p.Pos = new Vector2(1, 1); });
		ui_NguiScreenScale scale = Place<ui_NguiScreenScale>(Vector3.zero, s => { s.Cam = mgr.go_Camera[1]; s.Scale = new Vector2(1, 2); });
		UnityHost.Frame();
		Vector3 corner = mgr.go_Camera[1].ScreenToWorldPoint(new Vector3(1000, 500, 0));
		Assert.Equal(corner.x, pos.transform.position.x, 3);
		Assert.Equal(corner.y, pos.transform.position.y, 3);
		Assert.Equal(1f, scale.transform.localScale.y, 3);
	}

	[Fact]
	public void ObjectShake_MovesItsTransformThenPutsItBack()
	{
		Transform tm = new GameObject("shaken").transform;
		ObjectShake shake = new ObjectShake();
		shake.OnCameraShake_UI(EnumList.CAMERASHAKE.strong, true, tm);
		UnityHost.Frame();
		shake.run_CameraShake();
		Assert.NotEqual(Vector3.zero, tm.localPosition);
		UnityHost.RunSeconds(0.6f);
		shake.run_CameraShake();
		Assert.Equal(Vector3.zero, tm.localPosition);
	}

	// ---- job 16: map pieces ------------------------------------------------------------------

	[Fact]
	public void MapPieces_BlocksShownAroundThePlayer_CombinedMeshesAndLights()
	{
		StartGame();
		FileSaveLoad.SetTuto(EnumList.TUTOLIST.CashBox, true);
		MapCombineCheck map = null;
		MapCombine combine = null;
		LightValue light = null;
		EnterStage(new Vector3(1, 0, 0), () =>
		{
			map = Place<MapCombineCheck>(Vector3.zero, m =>
			{
				for (int i = 0; i < 6; i++)
				{
					GameObject block = new GameObject("Combine_Back@" + i);
					m.Combine_Back_List.Add(block);
				}
				for (int i = 0; i < 3; i++)
					m.StarList[i] = Place<Star>(new Vector3(30 + i, 0.5f, 0), s => { Wire(s); s.tm_Center = s.transform; s.Hide = true; });
				m.FloorBlockList_0.Add(new Vector2(0, 8));
				m.FloorBlockList_0.Add(new Vector2(8, 16));
				m.FloorBlockList_0.Add(new Vector2(16, 24));
			});
			combine = Place<MapCombine>(Vector3.zero, c =>
			{
				c.gameObject.name = "Combine_Wall@0";
				for (int i = 0; i < 2; i++)
				{
					GameObject piece = new GameObject("piece" + i);
					piece.transform.parent = c.transform;
					piece.AddComponent<MeshFilter>().sharedMesh = new Mesh();
				}
			});
			light = Place<LightValue>(Vector3.zero, l => l.gameObject.AddComponent<MeshRenderer>());
		});
		Assert.Same(map, mgr.sc_MapCombineCheck);

		// blocks 1..3 around the player's block 0 (+2 ahead)
		UnityHost.Frame();
		Assert.False(map.Combine_Back_List[0].activeSelf);
		Assert.True(map.Combine_Back_List[1].activeSelf);
		Assert.True(map.Combine_Back_List[3].activeSelf);
		Assert.False(map.Combine_Back_List[4].activeSelf);
		MovePlayer(17);
		UnityHost.RunFrames(2);
		Assert.True(map.Combine_Back_List[5].activeSelf);
		Assert.False(map.Combine_Back_List[1].activeSelf);

		Assert.Equal(1, mgr.GetBlockNum(0, 9f));
		mgr.OnBlockCombine(0, 1, 2);
		Assert.Equal(1, mgr.GetBlockNum(0, 17f));

		// the wall pieces became one mesh under the combine object
		Assert.Equal(1, combine.transform.childCount);
		Assert.NotNull(combine.transform.GetChild(0).GetComponent<MeshFilter>());
		Assert.NotNull(combine.Mtl);

		Material m0 = light.GetMtl();
		Assert.Equal(17f, m0.GetFloat("_PosX"), 3);
	}

	[Fact]
	public void MapSelect_PlaysStartThenIdle_HideEndsIt()
	{
		MapSelect sel = Place<MapSelect>(Vector3.zero, s => s.Ani = s.gameObject.AddComponent<Animation>());
		Assert.True(sel.Ani.IsPlaying("Start"));
		UnityHost.RunSeconds(0.8f);
		Assert.True(sel.Ani.IsPlaying("Idle"));
		sel.Hide();
		UnityHost.RunSeconds(0.6f);
		Assert.False(sel.gameObject.activeSelf);
	}

	[Fact]
	public void IngameBgColor_SetsItsOwnMaterialsColours()
	{
		IngameBgColor bg = Place<IngameBgColor>(Vector3.zero, b =>
		{
			b.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			b.Set = true;
			b.MainColor = Color.red;
			b.FogColor = Color.blue;
		});
		Material m = bg.GetMtl();
		Assert.NotSame(bg.GetBaseMtl(), m);
		Assert.Equal(Color.red, m.GetColor("_Color"));
		Assert.Equal(Color.blue, m.GetColor("_FogColor"));
	}

	// ---- rules: the pool, controls, mends ----------------------------------------------------

	[Fact]
	public void Pool_ReusesHiddenCopies_GrowsWhenAllAreShown_LoadsUnknownNames()
	{
		PoolManager pool = new GameObject("Pool").AddComponent<PoolManager>();
		pool.go_PoolList = new[] { Prefab("fx_a") };
		pool.PoolCount = 2;
		Assert.False(pool.CreateEnd());
		pool.Init_Pool();
		Assert.True(pool.CreateEnd());

		GameObject a0 = pool.Show_ObjectPool_Go("fx_a", new Vector3(1, 2, 0));
		GameObject a1 = pool.Show_ObjectPool_Go("fx_a", Vector3.zero);
		GameObject a2 = pool.Show_ObjectPool_Go("fx_a", Vector3.zero);
		Assert.Equal(new Vector3(1, 2, 0), a0.transform.position);
		Assert.True(a0.activeSelf && a1.activeSelf && a2.activeSelf);
		Assert.NotSame(a0, a2);
		a1.SetActive(false);
		Assert.Same(a1, pool.Show_ObjectPool_Go("fx_a", Vector3.zero));

		Transform target = new GameObject("target").transform;
		pool.Show_ObjectPool_Link("fx_unknown", target);
		Assert.Equal(1, target.childCount);
		Assert.Equal("fx_unknown", target.GetChild(0).name);

		pool.HideAll();
		Assert.False(a0.activeSelf);
		Assert.Equal(0, target.childCount);
		Assert.Same(PoolManager.Instance, pool);
	}

	[Fact]
	public void Money_FliesToTheCounterAndPays_DoubleWhenAllLevelsOpen()
	{
		StartGame();
		EnterStage(new Vector3(1, 0, 0));
		mgr.tm_MoneyPos.position = new Vector3(5, 5, 0);
		mgr.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0, 10);

		mgr.Spawn_Money(new Vector3(2, 0, 0));
		UnityHost.RunSeconds(1f);
		Assert.Equal(11, mgr.GetBaseInfo(EnumList.BASEINFOTYPE.Money_0));
		Assert.Equal("11", mgr.sc_Ui_InGameInfo.Label_MoneyCount.text);

		mgr.SetBaseInfo(EnumList.BASEINFOTYPE.AllStageLv, 1);
		mgr.Spawn_Money(new Vector3(2, 0, 0));
		UnityHost.RunSeconds(1f);
		Assert.Equal(13, mgr.GetBaseInfo(EnumList.BASEINFOTYPE.Money_0));
		Assert.Equal(3, mgr.GetObtatinMoney(EnumList.BASEINFOTYPE.Money_0));
	}

	[Fact]
	public void Controls_KeyboardPressesButtonsAndStick_OnlyWhilePlaying()
	{
		StartGame();
		Ctl_Button jump = null, gun = null;
		UIJoystick stick = null;
		EnterStage(new Vector3(1, 0, 0), () =>
		{
			TestVideoGamePlay keys = Place<TestVideoGamePlay>(Vector3.zero, k =>
			{
				k.sc_btn_Gun0 = gun = Place<Ctl_Button>(Vector3.zero, b => b.BtnType = Ctl_Button.BTNTYPE.Gun0);
				k.sc_btn_Gun1 = k.sc_btn_Hammer = k.sc_btn_Item = Place<Ctl_Button>(Vector3.zero);
				k.sc_btn_Jump = jump = Place<Ctl_Button>(Vector3.zero, b => b.BtnType = Ctl_Button.BTNTYPE.Jump);
				k.sc_btn_Move = stick = Place<UIJoystick>(Vector3.zero);
				k.tm_btn_Move = stick.transform;
			});
		});

		UnityHost.KeyDown(KeyCode.K);
		UnityHost.Frame();
		Assert.True(player.bBtnAttack);
		UnityHost.KeyUp(KeyCode.K);
		UnityHost.Frame();
		Assert.False(player.bBtnAttack);

		float x = player.transform.position.x;
		stick.OnPress(true);
		stick.OnDrag(new Vector2(50, 0));
		UnityHost.RunFrames(20);
		Assert.True(player.transform.position.x > x);
		Assert.Equal(EnumList.DIR.Right, mgr.MoveJoystickDir);
		stick.Stop();
		UnityHost.Frame();
		Assert.NotEqual(EnumList.UNITACTION.run, player.MainState);

		// not playing: presses do nothing
		mgr.GameStop();
		gun.OnPress(true);
		Assert.False(player.bBtnAttack);
	}

	[Fact]
	public void IconList_FinishIcons_OneIconPerCall()
	{
		StartGame();
		EnterStage(new Vector3(1, 0, 0));
		Transform zombie = new GameObject("zombie").transform;
		mgr.ShowFinishIcon(zombie, 1f, 1f);
		mgr.ShowFinishHintIcon(zombie, 1f, 1f);
		mgr.ShowFinishHintIcon(zombie, 1f, 1f);
		int finish = 0, hint = 0;
		foreach (FollowText t in mgr.sc_IconList.GetComponentsInChildren<FollowText>())
		{
			if (t.name.StartsWith("ui_FinishHint")) hint++;
			else if (t.name.StartsWith("ui_Finish")) finish++;
		}
		Assert.Equal(1, finish);
		Assert.Equal(2, hint);
	}

	[Fact]
	public void EventBoom_ShowsItsReadyFxUntilThePlayerComes()
	{
		StartGame();
		ZS_EventBoom boom = null;
		GameObject readyFx = Prefab("fx_ready");
		EnterStage(new Vector3(1, 0, 0), () =>
		{
			boom = Place<ZS_EventBoom>(new Vector3(20, 0.5f, 0), b =>
			{
				b.CollCheckBox = b.gameObject.AddComponent<BoxCollider>();
				b.BoxCollderList = new BoxCollider[0];
				b.sc_DeathCollBox = new DeathCollBox[0];
				b.CT_CollderHideTime = ScriptableObject.CreateInstance<CheckTimer>();
				b.sc_Ani = b.gameObject.AddComponent<Animation>();
				b.tm_FxPos = b.transform;
				b.ShowReadyFx = true;
				b.ReadyFxSpawnDelay = 0.2f;
				b.go_ReadFx = readyFx;
			});
		});
		int before = UnityEngine.Object.FindObjectsOfType<Transform>().Length;
		UnityHost.RunSeconds(1f);
		int after = UnityEngine.Object.FindObjectsOfType<Transform>().Length;
		Assert.InRange(after - before, 3, 6);
	}

	[Fact]
	public void Mine_RunsOutAfterItsLifeTime()
	{
		StartGame();
		Item_Mine mine = null;
		EnterStage(new Vector3(1, 0, 0), () =>
		{
			mine = Place<Item_Mine>(new Vector3(30, 0, 0), m =>
			{
				m.Coll_TriggerArea = m.gameObject.AddComponent<BoxCollider>();
				m.tm_UiPos = m.transform;
			});
		});
		mine.ShowMine(1, 2, 1, new Vector3(30, 0, 0));
		UnityHost.RunSeconds(29f);
		Assert.True(mine.gameObject.activeSelf);
		UnityHost.RunSeconds(2f);
		Assert.False(mine.gameObject.activeSelf);
	}
}

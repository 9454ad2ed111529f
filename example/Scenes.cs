using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using AssemblyCSharp;

// What Unity's scene files held: one builder a scene the game loads by name, making the objects and inspector
// references the scene's scripts use, blank where art would be. A builder makes its objects under an inactive root and
// wakes them together, as a scene load does (Awake/OnEnable once every reference is set).
public static class Scenes
{
	const int StageCount = 41;                               // the map's stage buttons (Info.StageMaxCount)
	public static readonly int[] CutsceneStages = { 0, 10, 20, 30, 40 };   // stage each cutscene unlocks with
	const float StageLength = 30f;                           // a stage runs from x 0 to the StageEnd here

	public static void Register()
	{
		UnityHost.RegisterScene("0_Loading", Loading);
		UnityHost.RegisterScene("1_Menu", Menu);
		UnityHost.RegisterScene("2_Upgread", Upgread);
		for (int i = 0; i < StageCount; i++)
		{
			int n = i;
			UnityHost.RegisterScene("Stage_" + n, () => Stage(n));
		}
		UnityHost.RegisterScene("TestStage_", () => Stage(0));
	}

	// scene 0_Loading: the root that stays (Manager, its cameras, UI, player, pool, sound), then the Loading script
	static void Loading()
	{
		Transform root = Root("0_Root");
		Manager m = Add<Manager>("0_Manager", root);
		m.sc_InGameInfo = Add<InGameInfo>("InGameInfo", root);
		Sound sound = Add<Sound>("5_Sound", root);
		sound.AudioClip = Clips("Sound/fx", 50);      // one a Sound.SOUNDMENU number
		sound.KeyClip = Clips("Sound/key", 4);
		sound.BGMClip = Clips("Sound/bgm", 4);        // one a Sound.BGMLIST
		sound.WeaponClip = Clips("Sound/weapon", 7);

		m.sc_Camera = Add<ZS_Camera>("ZS_Camera", root);
		m.sc_Camera.tm_ShakeCamera = Make("tm_ShakeCamera", m.sc_Camera.transform).transform;
		m.sc_Camera.AttachCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		m.go_Camera = new[] { Cam("GameCamera", m.sc_Camera.tm_ShakeCamera, -10f), Cam("UiCamera", root, 0f) };
		m.go_Camera[1].orthographicSize = Screen.height * 0.5f;    // NGUI's UIRoot: a UI unit a pixel
		m.go_EffectCamera = new[] { Make("EffectCamera", root) };

		m.sc_ChrList = Add<ChrList>("ChrList", root);
		UnitPlayer player = Chr<UnitPlayer>("Chr_0", m.sc_ChrList.transform);
		m.sc_ChrList.sc_UnitPlayerList = new[] { player };
		// the run clip's two footsteps call Sound_Foot on the model, as the animation's events do
		player.sc_UnitAnimation.AnimationList[Array.IndexOf(ClipNames, "run0")] = new AnimationClip { name = "run0", length = 0.5f, events = new[] {
			new AnimationEvent { functionName = "OnSoundFoot", time = 0.1f }, new AnimationEvent { functionName = "OnSoundFoot", time = 0.35f } } };
		player.sc_UnitAnimation.gameObject.AddComponent<Sound_Foot>().SoundActive = true;
		m.sc_ItemAttach = new[] { player.GetComponent<ItemAttach>() };
		m.sc_Camera.Link = player.transform;

		m.sc_PoolManager = Pool(root);
		HpList hp = Add<HpList>("1_HpBarList", root);
		hp.go_SpawnHpbar = new[] { HpBar("ui_HpBar", hp.transform), HpBar("ui_NpcHpBar", hp.transform) };

		// the play UI: HUD, icons, on-screen controls (go_Ui[0]), stage end screens
		m.go_UiRoot_Play = Panel("ui_Play", root);
		Transform play = m.go_UiRoot_Play.transform;
		m.sc_Ui_InGameInfo = Wire(Add<ui_InGameInfo>("ui_InGameInfo", play), 1, "img_BulletEnergy", 2, "Label_BulletAmount", 2,
			"img_MagazineList", 5, "go_img_StarList", 3, "tm_BulletFxPos", 4, "Label_FadeOut_Lv", 2, "Label_FadeOut_Stage", 2,
			"img_Btn_GunImg", Info.EquipCount, "img_Btn_Color", Info.EquipCount, "tm_fx_BulletList", 4);
		m.tm_MoneyPos = m.sc_Ui_InGameInfo.Label_MoneyCount.transform;
		Fade(m.sc_Ui_InGameInfo.go_img_DamageBg, 0.5f, true);
		m.sc_IconList = Icons(play);
		m.sc_StageComplete = EndScreen(play);
		m.sc_YouDie = Wire(Panel("YouDie", play, false).AddComponent<YouDie>());
		m.go_Ui = new[] { Controls(play), m.sc_StageComplete.gameObject, m.sc_YouDie.gameObject };
		m.sc_Ui_InGameInfo.go_BtnAttack_2 = new[] { m.go_Ui[0].transform.Find("btn_Gun1").gameObject };
		m.sc_Ui_InGameInfo.go_BtnItem = m.go_Ui[0].transform.Find("btn_Item").gameObject;
		m.sc_InGamePause = Add<InGamePause>("InGamePause", play);    // go_UiRoot: the HUD, or the pause menu
		m.sc_InGamePause.go_UiRoot = new[] { m.sc_Ui_InGameInfo.gameObject, Panel("PauseMenu", play, false) };
		Wire(m.sc_InGamePause, 2);
		m.sc_Tuto = Wire(Add<Tuto>("Tuto", play), 3);    // the stages' tutorials (Trigger_Tuto) and the prologue
		foreach (GameObject go in m.sc_Tuto.go_TutoList)
			go.SetActive(false);
		m.Label_TestPlayTime = Add<UILabel>("Label_TestPlayTime", root, false);
		Wake(root);

		Transform scene = Root("0_Loading");
		Add<global::Loading>("Loading", scene);
		Wake(scene);
	}

	// scene 1_Menu: the stage map with its buttons, level box, money/star/cash labels, cutscenes, gacha, store
	static void Menu()
	{
		Transform root = Root("1_Menu");
		global::Menu menu = Add<global::Menu>("Menu", root);
		menu.go_ui_Menu = Panel("ui_Menu", root);
		Transform ui = menu.go_ui_Menu.transform;

		// the map board: the touch camera slides over it, the ray camera inside it sees the stage marks
		menu.sc_TouchCamera = Add<TouchCamera>("TouchCamera", root);
		menu.sc_TouchCamera.transform.position = new Vector3(4f, 0f, -10f);
		menu.MenuRay_Camera = Cam("MenuRay_Camera", menu.sc_TouchCamera.transform, 0f);
		menu.MenuRay_Camera.transform.localPosition = new Vector3(0f, 10f, 0f);    // above the board, looking down
		menu.MenuRay_Camera.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		menu.sc_TouchCamera.sc_Camera = menu.MenuRay_Camera;
		menu.go_Camera = menu.sc_TouchCamera.gameObject;
		menu.MenuUi_Camera = Cam("MenuUi_Camera", root, 0f);
		menu.tm_MenuCamera = menu.MenuUi_Camera.transform;

		GameObject btn = Prefab("ui_StageBtn", root);
		btn.AddComponent<FollowText>();
		Wire(btn.AddComponent<ui_StageBtn>(), Info.StageLvCount);
		// the board (the drag's MENU_MAP) under the marks, within the camera's x 4..65 and z -14..-8
		Transform board = Box("Map", root, new Vector3(34.5f, -0.5f, -11f), new Vector3(80f, 0.2f, 20f), "Default").transform;
		board.tag = "MENU_MAP";
		menu.MeshStageNum = new Menu_MeshStageNum[StageCount];
		for (int i = 0; i < StageCount; i++)
			menu.MeshStageNum[i] = Mark("MeshStage@" + i, board, new Vector3(4f + i * 1.5f, 0f, -10f), Menu_MeshStageNum.TYPE.Stage, btn, ui);
		menu.MeshCutsceneNum = new Menu_MeshStageNum[CutsceneStages.Length];
		for (int i = 0; i < CutsceneStages.Length; i++)
		{
			menu.MeshCutsceneNum[i] = Mark("MeshCutscene@" + i, board, new Vector3(3.25f + CutsceneStages[i] * 1.5f, 0f, -9f), Menu_MeshStageNum.TYPE.Cutscene, btn, ui);
			menu.MeshCutsceneNum[i].Cutscene_StageUnLockNum = CutsceneStages[i];
			menu.MeshCutsceneNum[i].gameObject.AddComponent<ui_StageBtn>().StageUnLockNum = CutsceneStages[i];    // btn_SelectCutscene reads it
		}

		menu.sc_ui_MapInfo = Wire(Panel("ui_MapInfo", ui).AddComponent<ui_MapInfo>(), 3, "go_ui_Level", Info.StageLvCount,
			"go_img_Select", Info.StageLvCount, "Label_CM", Info.StageLvCount, "img_Bg", Info.StageLvCount);
		foreach (GameObject go in menu.sc_ui_MapInfo.go_ui_Level)
			go.AddComponent<UIButton>();
		At(menu.sc_ui_MapInfo.go_ui_Level, "Level@");
		At(menu.sc_ui_MapInfo.go_img_LockOff, "LockOff@");
		menu.sc_ct_CutsceneList = Wire(Panel("ct_CutsceneList", root, false).AddComponent<ct_CutsceneList>(), CutsceneStages.Length);
		menu.sc_gacha_Menu = Wire(Panel("gacha_Menu", root, false).AddComponent<gacha_Menu>());
		menu.sc_gacha_Menu.sc_gacha_ShowItemBar = Wire(Add<gacha_ShowItemBar>("gacha_ShowItemBar", menu.sc_gacha_Menu.transform), 2);
		menu.sc_Store_Main = Wire(Panel("Store_Main", root, false).AddComponent<Store_Main>());
		menu.sc_Store_Main.go_Loading.SetActive(false);
		Make("btn_Buy@4", menu.sc_Store_Main.go_BuyList[0].transform);    // the unlock, sold once
		for (int i = 0; i < 4; i++)
			Make("btn_Buy@" + i, menu.sc_Store_Main.go_BuyList[3].transform);    // money and cash, always on sale
		menu.sc_Menu_Review = Wire(Panel("Menu_Review", root, false).AddComponent<Menu_Review>());
		menu.sc_MoveMoneyCtl = Wire(Add<MoveMoneyCtl>("MoveMoneyCtl", ui), 10);    // the unlock's BonusMoney * 10, one BonusMoney a coin
		menu.StageScrollView = Add<UIPanel>("StageScrollView", ui);
		menu.tm_ct_Ui = Make("tm_ct_Ui", root).transform;
		Wire(menu, 1, "go_btn_Cutscene", 3, "go_TutoList", 6, "BlurList", 2);
		foreach (GameObject go in menu.go_TutoList)
		{
			go.AddComponent<UIPanel>();
			go.SetActive(false);
		}
		menu.go_TutoList[3].name = "Tuto_LockOff@0";    // the unlock tutorial's page unlocks level 0's next
		menu.go_TutoList[4].name = "Tuto_SelectStage@0";
		menu.go_TutoList[5].name = "Tuto_SelectStage@1";
		menu.go_alram_Gacha.SetActive(false);
		// the panels that slide away while the map is dragged: the level box down, the item box right
		menu.sc_TouchCamera.sc_Menu_TweenPos = new[] { Slide(menu.sc_ui_MapInfo.gameObject, new Vector3(0f, -300f, 0f)),
			Slide(menu.go_GetItemBox, new Vector3(300f, 0f, 0f)) };
		Wake(root);
	}

	// scene 2_Upgread: the item upgrade screen, its inventory, bars, reset popup and the dummy weapon test
	static void Upgread()
	{
		Transform root = Root("2_Upgread");
		up_Manager up = Add<up_Manager>("up_Manager", Panel("ui_Upgread", root).transform);
		Transform ui = up.transform;

		up.sc_up_Inventroy = Add<up_Inventory>("up_Inventory", ui);
		up.sc_up_Inventroy.sc_up_Manager = up;
		up.sc_up_Inventroy.sc_up_ItemLvInfo = Wire(Add<up_ItemLvInfo>("up_ItemLvInfo", ui), 4);
		for (int i = 0; i < 7; i++)
			up.sc_up_Inventroy.ItemList.Add(Wire(Add<up_Item>("up_Item@" + i, up.sc_up_Inventroy.transform)));
		Wire(up.sc_up_Inventroy);

		up.go_UpgreadBarList = new GameObject[Info.InvenTypeCount];
		up_UpgreadBar[][] bars = new up_UpgreadBar[Info.InvenTypeCount][];
		for (int type = 0; type < Info.InvenTypeCount; type++)
		{
			up.go_UpgreadBarList[type] = Make("UpgreadBar" + type, ui);
			bars[type] = new up_UpgreadBar[2];
			for (int k = 0; k < 2; k++)
			{
				bars[type][k] = Wire(Add<up_UpgreadBar>("up_UpgreadBar" + type + "_" + k, up.go_UpgreadBarList[type].transform), 2);
				bars[type][k].sc_up_Manager = up;
				bars[type][k].UpgreadTypeNum = k;
			}
		}
		up.sc_UpgreadBar_Gun = bars[0];
		up.sc_UpgreadBar_Chr = bars[1];
		up.sc_UpgreadBar_Armor = bars[2];
		up.sc_UpgreadBar_Hammer = bars[3];
		up.sc_UpgreadBar_Item = bars[4];

		up.tm_UpgreadTypeBtnList = new Transform[Info.EquipCount];
		for (int i = 0; i < Info.EquipCount; i++)
		{
			up.tm_UpgreadTypeBtnList[i] = Add<UISprite>("btn_UpgreadType@" + i, ui).transform;
			Box("btn", up.tm_UpgreadTypeBtnList[i], Vector3.zero, Vector3.one, "UI").AddComponent<UIButton>();
		}
		up.sc_IconList = Icons(ui);
		up.sc_up_Reset = Wire(Panel("up_Reset", ui, false).AddComponent<up_Reset>(), Info.InvenTypeCount - 1, "img_Btn_Bg", 2);   // the types past the guns
		At(up.sc_up_Reset.img_CheckList, "Check@");
		At(up.sc_up_Reset.img_Btn_Bg, "Reset@");    // 0 the video, 1 cash
		At(up.sc_up_Reset.go_TutoList, "Tuto_Check@");
		foreach (GameObject go in up.sc_up_Reset.go_TutoList)
			go.SetActive(false);
		up.sc_up_DamagePlotter = Wire(Add<up_DamagePlotter>("up_DamagePlotter", ui), 3);
		up.sc_Up_Dummy = Add<up_Dummy>("up_Dummy", root);
		up.sc_Up_Dummy.sc_Up_Manager = up;
		up.sc_Up_Dummy.go_DummyZombie = new GameObject[5];
		up.sc_Up_Dummy.sc_DummyZombie = new DummyZombie[5];
		Wire(up.sc_Up_Dummy, 5);
		Make("ZombiePos", up.sc_Up_Dummy.tm_ZombiePosList[0]).transform.position = new Vector3(2f, 0f, 0f);     // the dummy zombie's spot in the gun test
		Make("ZombiePos", up.sc_Up_Dummy.tm_ZombiePosList[1]).transform.position = new Vector3(0.5f, 0f, 0f);   // and in the hammer test
		Wire(up, Info.EquipCount, "tm_ChrPosList", Info.ChrCount, "sc_MoveStar", 3, "Tuto_Upgread", 3);
		Add<UnityAdsHelper>("6_Ads", root);
		Wake(root);
	}

	// scene Stage_<n>: three floors 1.5 units apart, the player's start, the three stars, zombies, the stage end
	static void Stage(int _n)
	{
		Transform root = Root("Stage_" + _n);
		for (int f = 0; f < 3; f++)
			Box("Floor" + f, root, new Vector3(StageLength * 0.5f, f * Info.FloorHeight - 0.1f, 0f), new Vector3(StageLength + 10f, 0.2f, 2f), "BG");
		Add<PlayerStartPoint>("PlayerStartPoint", root).transform.position = new Vector3(2f, 0f, 0f);
		for (int i = 0; i < 3; i++)
		{
			Star star = Wire(Add<Star>("Star" + i, root), 2);
			star.transform.position = new Vector3(6f + i * 9f, 0f, 0f);
			star.tm_Center.localPosition = new Vector3(0f, 0.5f, 0f);
			star.StarNum = i;
		}
		for (int i = 0; i < 1 + _n % 3; i++)
			Zombie<UnitZombie>("Zombie_001", root, new Vector3(i < 2 ? 10f + i * 5f : 22f, 0f, 0f));    // the third behind the door
		// stage 2 runs on past the cash box its first easy play puts at x 30.8 (MapCombineCheck's cash-box tutorial)
		Box("StageEnd", root, new Vector3(_n == 1 ? StageLength + 3f : StageLength, 0.5f, 0f), new Vector3(2f, 2f, 2f), "Ignore Raycast").AddComponent<StageEnd>();
		Add<UnityAdsHelper>("6_Ads", root);
		Spawns(root, _n);
		Triggers(root, _n);
		Wake(root);
	}

	// a stage's zombie spawns and events. Like the map's colliders they sit in blocks of 8 units (BG_Coll@k holds x 8(k-2)
	// to 8(k-1)) that MapCombineCheck shows around the player: a ZombiePoint spawns its zombie as its block comes into view.
	// ZombiePoints: x, ZombieNum (the pool's "Zombie_00<n>"); stage n has the first n of them (the first stage: the door only)
	static readonly int[,] ZombiePoints = { { 17, 2 }, { 24, 3 }, { 28, 4 } };

	static void Spawns(Transform _root, int _n)
	{
		MapCombineCheck map = Map(_root);
		for (int i = 0; i < Math.Min(_n, ZombiePoints.GetLength(0)); i++)
		{
			ZombiePoint point = Wire(Add<ZombiePoint>("ZombiePoint", Block(map, ZombiePoints[i, 0])));
			point.transform.position = new Vector3(ZombiePoints[i, 0], 0f, 0f);
			point.ZombieNum = ZombiePoints[i, 1];
		}

		// a door zombies come out of once the player is near: SpawnCount + the stage level of them, one every EventStartTime
		ZS_EventSpawn door = Add<ZS_EventSpawn>("LifeObj_Spawn_0", Block(map, 14f));
		door.transform.position = new Vector3(14f, 0f, 0f);
		door.Trigger = EnumList.EVENTTRIGGER.Relative;
		door.CompareFloor = true;
		door.CollCheckBox = Area(door.gameObject, new Vector3(-2f, 0.5f, 0f), new Vector3(2f, 1f, 1f));
		door.EventDelayTime = 0.3f;
		door.EventStartTime = 0.8f;
		door.SpawnCount = 1;
		door.ZombieSpawnAni = new[] { EnumList.ANIMATIONLIST.event0 };
		door.AnimationPlay = door.ShowSpawnFx = true;
		door.sc_Ani = Anim(door.gameObject, "idle01", "action0");
		door.SpawnFx_Name = "fx_spawn01";
		door.SpawnStartSound = Sound.SOUNDMENU.ZombieSpawn_Door;
		Wire(door);

		if (_n % 3 != 2)
			return;
		// on every third stage a gas leak at a barricade: the player comes, it blows, the barricade goes and the zombies by it die
		ZS_EventBoom boom = Add<ZS_EventBoom>("ZS_EventBoom", Block(map, 25f));
		boom.transform.position = new Vector3(25f, 0f, 0f);
		boom.CollCheckBox = Area(boom.gameObject, new Vector3(0f, 0.5f, 0f), new Vector3(4f, 1f, 1f));
		boom.BoxCollderList = new[] { Box("Barricade", boom.transform, new Vector3(26f, 0.75f, 0f), new Vector3(0.4f, 1.5f, 2f), "BG").GetComponent<BoxCollider>() };
		boom.sc_DeathCollBox = new[] { Box("DeathCollBox", boom.transform, new Vector3(27f, 0.5f, 0f), new Vector3(3f, 1f, 1f), "Ignore Raycast").AddComponent<DeathCollBox>() };
		boom.CT_CollderHideTime = ScriptableObject.CreateInstance<CheckTimer>();
		boom.CT_CollderHideTime.CameraShakeTimeList = new[] { 0f };
		boom.CT_CollderHideTime.CameraShakePower = new[] { EnumList.CAMERASHAKE.strong };
		boom.AnimationPlay = boom.ShowReadyFx = boom.ShowHitFx = true;
		boom.sc_Ani = Anim(boom.gameObject, "ready", "boom");
		boom.ReadyFxSpawnDelay = 0.5f;
		boom.go_ReadFx = Fx("fx_gas", boom.transform);
		boom.go_HitFx = Fx("fx_boom", boom.transform);
		Wire(boom);
	}

	// the stage's MapCombineCheck: its collider blocks BG_Coll@0.. and the stage's stars
	static MapCombineCheck Map(Transform _root)
	{
		MapCombineCheck map = _root.GetComponentInChildren<MapCombineCheck>(true);
		if (map != null)
			return map;
		map = Add<MapCombineCheck>("MapCombineCheck", _root);
		for (int k = 0; k < StageLength / 8 + 4; k++)
			map.Bg_Coll_List.Add(Make("BG_Coll@" + k, map.transform));
		for (int i = 0; i < 3; i++)
			map.StarList[i] = _root.Find("Star" + i).GetComponent<Star>();
		return map;
	}

	static Transform Block(MapCombineCheck _map, float _x)
	{
		return _map.Bg_Coll_List[(int)(_x / 8f) + 2].transform;
	}

	// the player's trigger area of an event (the object's own BoxCollider, out of the rays)
	static BoxCollider Area(GameObject _go, Vector3 _center, Vector3 _size)
	{
		_go.layer = LayerMask.NameToLayer("Ignore Raycast");
		BoxCollider box = _go.AddComponent<BoxCollider>();
		box.center = _center;
		box.size = _size;
		return box;
	}

	static Animation Anim(GameObject _go, params string[] _clips)
	{
		Animation ani = _go.AddComponent<Animation>();
		foreach (string name in _clips)
			ani.AddClip(Clip(name), name);
		return ani;
	}

	// an effect prefab that goes by itself
	static GameObject Fx(string _name, Transform _holder)
	{
		Hide hide = Fade(Prefab(_name, _holder), 1f);
		hide.bDestroy = true;
		return hide.gameObject;
	}

	// the pool's zombies "Zombie_00<n>" (ZombiePoint.ZombieNum n) by their attack, and the Boom zombie's blasts
	// "SkillMesh_ZombieBoom_0<1 unarmed, 2 armed>": a DamageCollBox that hurts the player once
	static readonly EnumList.ZOMBIEATTACK[] ZombieKinds = { EnumList.ZOMBIEATTACK.Hand, EnumList.ZOMBIEATTACK.Boom,
		EnumList.ZOMBIEATTACK.Jump, EnumList.ZOMBIEATTACK.JumpCutter };

	static IEnumerable<GameObject> ZombiePrefabs(Transform _prefabs)
	{
		for (int i = 0; i < ZombieKinds.Length; i++)
		{
			UnitZombie z = Zombie<UnitZombie>("Zombie_00" + (i + 1), _prefabs, Vector3.zero);
			z.AttackType = ZombieKinds[i];
			if (ZombieKinds[i] == EnumList.ZOMBIEATTACK.Jump)
			{
				z.MoveSpeed_Walk = 3f;      // its leap: 2 to 3 a second
				z.ZombieStrong = new List<EnumList.ZOMBIETYPE> { EnumList.ZOMBIETYPE.Hp_1_0, EnumList.ZOMBIETYPE.FinshMode_0 };   // double hp; the hammer finishes it
			}
			yield return z.gameObject;
		}
		for (int i = 1; i <= 2; i++)
			yield return Box("SkillMesh_ZombieBoom_0" + i, _prefabs, Vector3.zero, new Vector3(2f + i, 1.5f, 1f), "Ignore Raycast").AddComponent<DamageCollBox>().gameObject;
	}

	// a stage's trigger areas and objects, placed along it as Layout says: a part, its x, its floor, the stages it is on.
	// Floor 0 is the player's way: the first stage (the start's, walked straight through) has nothing there that stops
	// the player; later stages a tutorial and a locked door (the Key is by the way, or an npc's). A ladder left of the
	// start climbs to the upper floors (btn_Down lets go of it at floor 1), which hold what would stop the player: water
	// and a crate to push up to a wall; the switch of an electric area a zombie comes out in, the Heal key, its wall.
	static readonly int[] NpcStages = { 15, 18, 24, 25, 32, 33, 39 };
	static bool Plain(int _n) { return Array.IndexOf(NpcStages, _n) < 0; }
	static bool All(int _n) { return true; }
	static readonly (string part, float x, int floor, Func<int, bool> on)[] Layout = {
		("Bubble", 3f, 0, Plain), ("Tuto", 4f, 0, n => n >= 1 && n <= 3), ("KeyArea", 8f, 0, Plain), ("CashBox", 13f, 0, All),
		("HiddenCash", 16f, 0, All), ("HiddenCash", 8f, 2, All), ("Door", 20f, 0, n => n > 0),
		("NpcJoin", 8f, 0, n => n == 15 || n == 33), ("NpcHelp", 8f, 0, n => n == 18 || n == 24 || n == 39),
		("NpcFollow", 3f, 0, n => n == 25 || n == 32), ("NpcKeyArea", 12f, 0, n => n == 25 || n == 32), ("NpcEnemy", 8f, 0, n => n == 32),
		("Climb", -0.3f, 0, All), ("Water", 3f, 1, All), ("Crate", 6f, 1, All), ("Switch", 4f, 2, All), ("Shock", 17f, 2, All),
		("Zombie", 17f, 2, All), ("HealKey", 23f, 2, All), ("Wall", 26f, 2, All) };

	// each under the map block of its x (MapCombineCheck wakes a block as the player nears it), but the npcs that walk
	static void Triggers(Transform _root, int _n)
	{
		MapCombineCheck map = Map(_root);
		foreach (var p in Layout)
			if (p.on(_n))
				Part(p.part == "NpcFollow" || p.part == "NpcEnemy" ? _root : Block(map, p.x), p.part, new Vector3(p.x, p.floor * Info.FloorHeight, 0f));
		// what the editor bakes: the hidden cash boxes (CashBox_Check), each floor's stretches between its walls (OnBlockCheck)
		map.CashBoxList.AddRange(_root.GetComponentsInChildren<Trigger_CashBox>(true));
		map.FloorBlockList_0 = _n == 0 ? Blocks() : _n % 3 == 2 ? Blocks(19.75f, 25.8f) : Blocks(19.75f);   // the door, the barricade
		map.FloorBlockList_1 = Blocks(8.9f);    // the crate's wall
		map.FloorBlockList_2 = Blocks(26.9f);   // the Heal wall
	}

	// OnBlockCheck's list: from x 0 to each wall's near face (+0.2), on from just past it (+0.1)
	static List<Vector2> Blocks(params float[] _faces)
	{
		List<Vector2> list = new List<Vector2>();
		float start = 0f;
		foreach (float face in _faces)
		{
			list.Add(new Vector2(start, face + 0.2f));
			start = face + 0.1f;
		}
		list.Add(new Vector2(start, 100.2f));
		return list;
	}

	static void Part(Transform _root, string _part, Vector3 _pos)
	{
		switch (_part)
		{
			case "Bubble": Bubble(_root, _pos, EnumList.TALK.Smile); break;
			case "Tuto": Tuto(_root, _pos, 2); break;    // shown until stage 4 is reached
			case "KeyArea": KeyArea(_root, _pos, Events(EnumList.EVENTLIST.ItemKey_Key)); break;
			case "CashBox": LifeBox(_root, _pos, Events(EnumList.EVENTLIST.CashBox)); break;
			case "HiddenCash":    // a cash box MapCombineCheck shows or hides
				Trigger_CashBox hidden = Make("Trigger_CashBox", _root).AddComponent<Trigger_CashBox>();
				hidden.transform.position = _pos;
				LifeBox(hidden.transform, _pos, Events(EnumList.EVENTLIST.CashBox));
				break;
			case "Door": Door(_root, _pos); break;
			case "NpcJoin": NpcEvent(_root, _pos, null); break;
			case "NpcHelp": NpcEvent(_root, _pos, Show(10f, "event0", 0f)); break;
			case "NpcFollow":
				Npc(_root, _pos, false);
				KeyArea(_root, _pos + Vector3.right, Events(EnumList.EVENTLIST.NpcOn));
				break;
			case "NpcKeyArea": Area<Trigger_NpcEventKey>(_root, _pos, new Vector3(1f, 2f, 1f)).info_Show = Show(10.5f, "event0", 10f); break;
			case "NpcEnemy": Npc(_root, _pos, true); break;
			case "Crate": Crate(_root, _pos, 3f); break;
			case "Water": Puddle(_root, _pos); break;
			case "Shock": Shock(_root, _pos); break;
			case "Switch": LifeBox(_root, _pos, Events(EnumList.EVENTLIST.ItemKey_Electric)); break;
			case "Wall": Wall(_root, _pos, _pos + new Vector3(6f, 0f, 0f)); break;
			case "Climb": Box("Climb", _root, _pos + new Vector3(0f, Info.FloorHeight, 0f), new Vector3(0.4f, 2f * Info.FloorHeight, 1f), "BG").tag = "CLIMB"; break;
			case "HealKey": KeyArea(_root, _pos, Events(EnumList.EVENTLIST.ItemKey_Heal)); break;
			case "Zombie":
				ZombiePoint point = Wire(Add<ZombiePoint>("ZombiePoint", _root));
				point.transform.position = _pos;
				point.ZombieNum = 1;
				break;
		}
	}

	// ---- trigger parts

	// a trigger area: a box of _size about the unit's middle, half a unit above the floor (on the Ignore Raycast layer:
	// rays pass it), that the trigger reads its bounds from
	static T Area<T>(Transform _parent, Vector3 _pos, Vector3 _size) where T : Component
	{
		GameObject go = Box(typeof(T).Name, _parent, _pos + new Vector3(0f, 0.5f, 0f), _size, "Ignore Raycast");
		TriggerBase tb = go.AddComponent<T>() as TriggerBase;
		if (tb != null)
			tb.Coll_TriggerArea = go.GetComponent<BoxCollider>();
		return go.GetComponent<T>();
	}

	// an event list asset: its events one after another, 0.1 s apart
	public static IngameEventList Events(params EnumList.EVENTLIST[] _events)
	{
		IngameEventList info = ScriptableObject.CreateInstance<IngameEventList>();
		info.EventList = _events;
		info.HitTime = Array.ConvertAll(_events, e => 0.1f);
		return info;
	}

	// a show timeline: _ani plays from the start for _length seconds, the key comes at _keyTime (0: none)
	static Info_ShowInfo Show(float _length, string _ani, float _keyTime)
	{
		Info_ShowInfo show = ScriptableObject.CreateInstance<Info_ShowInfo>();
		show.Length = _length;
		show.AnimationList.Add(new ShowInfo_Animation { Ani_Name = _ani, EndTime = _length });
		show.SpawnObjetPoolList.Add(new ShowInfo_SpawnObject { SpawnName = "fx_Work", SpawnPos = new Vector3(0f, 1f, 0f), EndTime = 1f });
		show.Sound.Add(new ShowInfo_Sound { SoundFx = Sound.SOUNDMENU.SpeechBubbleOpen });
		if (_keyTime > 0f)
			show.EventKey.Add(new ShowInfo_EventKey { EventKey = EnumList.TRIGGERITEMKEY.Key, StartTime = _keyTime, EndTime = _keyTime + 0.1f });
		return show;
	}

	// a speech bubble for the player
	static void Bubble(Transform _parent, Vector3 _pos, EnumList.TALK _talk)
	{
		Area<Trigger_SpeechBubble>(_parent, _pos, new Vector3(1f, 2f, 1f)).Talk_Type = _talk;
	}

	static Trigger_Tuto Tuto(Transform _parent, Vector3 _pos, int _tuto)
	{
		Trigger_Tuto t = Area<Trigger_Tuto>(_parent, _pos, new Vector3(1f, 2f, 1f));
		t.CollCheckBox = t.GetComponent<BoxCollider>();
		t.Trigger = EnumList.EVENTTRIGGER.Relative;
		t.ShowTutoNum = _tuto;
		return t;
	}

	static Trigger_IngameEventKey KeyArea(Transform _parent, Vector3 _pos, IngameEventList _event)
	{
		Trigger_IngameEventKey k = Area<Trigger_IngameEventKey>(_parent, _pos, new Vector3(1f, 2f, 1f));
		k.info_Evenet = _event;
		return k;
	}

	// a box the hammer opens; its event list runs when it opens
	static LifeObj LifeBox(Transform _parent, Vector3 _pos, IngameEventList _event)
	{
		LifeObj l = Make("LifeObj", _parent).AddComponent<LifeObj>();
		l.transform.position = _pos;
		l.sc_Animation = l.gameObject.AddComponent<Animation>();
		l.go_WallBlack = new GameObject[0];
		l.coll_HideBox = new BoxCollider[0];
		l.fx_Damage_name = "fx_damage";
		l.fx_Open_name = "fx_open";
		l.Info_EventList = _event;
		return Wire(l);
	}

	// a locked door: its wall stops the player until the key button opens it with the Key
	static LifeObj Door(Transform _parent, Vector3 _pos)
	{
		LifeObj door = LifeBox(_parent, _pos, null);
		door.ShowTriggerItem = true;
		door.ItemType = EnumList.TRIGGERITEMKEY.Key;
		door.IconType = EnumList.BTNLIST.TriggetItem_Key;
		door.coll_HideBox = new[] { Box("coll_HideBox", door.transform, _pos + new Vector3(0f, 0.75f, 0f), new Vector3(0.5f, 1.5f, 1f), "BG").GetComponent<BoxCollider>() };
		return door;
	}

	static Trigger_Damage Shock(Transform _parent, Vector3 _pos)
	{
		Trigger_Damage d = Area<Trigger_Damage>(_parent, _pos, new Vector3(2f, 1.5f, 1f));
		d.Coll_DamageArea = d.GetComponent<BoxCollider>();
		d.Fx_DamageName = "fx_ElectricDamage";
		return d;
	}

	// water: splashes where the player and the zombies walk in it (list 0 the player's, 1..5 the zombies')
	static Trigger_Fx Puddle(Transform _parent, Vector3 _pos)
	{
		Trigger_Fx fx = Area<Trigger_Fx>(_parent, _pos, new Vector3(2f, 1.5f, 1f));
		fx.Coll_DamageArea = fx.GetComponent<BoxCollider>();
		fx.Fx_InName = "fx_WaterIn";
		fx.Fx_AreaIn = true;
		fx.FxMoveList = Splashes("fx_WaterMove", fx.transform);
		fx.FxIdleList = Splashes("fx_WaterIdle", fx.transform);
		return fx;
	}

	static Hide[] Splashes(string _name, Transform _parent)
	{
		Hide[] list = new Hide[6];
		for (int i = 0; i < list.Length; i++)
			list[i] = Fade(Make(_name + i, _parent), 0.5f, true);
		return list;
	}

	// a crate the player pushes (BG layer: the player's front ray meets it) up to a BG_COLL wall _toWall ahead
	static PushObj Crate(Transform _parent, Vector3 _pos, float _toWall)
	{
		GameObject go = Box("PushObj", _parent, _pos, new Vector3(0.6f, 0.8f, 1f), "BG");
		BoxCollider box = go.GetComponent<BoxCollider>();
		box.center = new Vector3(0f, 0.4f, 0f);
		PushObj p = go.AddComponent<PushObj>();
		p.CollBox = box;
		p.tm_Ui_IconPos = Make("tm_Ui_IconPos", go.transform).transform;
		Box("Wall", _parent, _pos + new Vector3(_toWall, 0.75f, 0f), new Vector3(0.2f, 1.5f, 2f), "BG").tag = "BG_COLL";
		return p;
	}

	// a wall that stops the player until its key (Heal); the first stop pans the camera to _target and back
	static Trigger_Wall Wall(Transform _parent, Vector3 _pos, Vector3 _target)
	{
		Trigger_Wall w = Make("Trigger_Wall", _parent).AddComponent<Trigger_Wall>();
		w.transform.position = _pos;
		w.SpeechArea = w.gameObject.AddComponent<BoxCollider>();
		w.SpeechArea.size = new Vector3(2f, 2f, 1f);
		w.Coll_WallBox = Box("Coll_WallBox", w.transform, _pos + new Vector3(1f, 0.75f, 0f), new Vector3(0.2f, 1.5f, 1f), "BG").GetComponent<BoxCollider>();
		w.SpeechBubble_Type = EnumList.SPEECHBUBBLETYPE.Talk;
		w.tm_ShowTarget = Make("tm_ShowTarget", _parent).transform;
		w.tm_ShowTarget.position = _target;
		return w;
	}

	// an npc of the stage's story (Trigger_NpcEvent's stage rules): its model (animation, show) under the trigger
	static Trigger_NpcEvent NpcEvent(Transform _parent, Vector3 _pos, Info_ShowInfo _show)
	{
		Trigger_NpcEvent e = Area<Trigger_NpcEvent>(_parent, _pos, new Vector3(1f, 2f, 1f));
		e.go_Npc = Make("Npc", e.transform);
		e.tm_NpcHead = Make("tm_NpcHead", e.go_Npc.transform).transform;
		e.tm_NpcHead.localPosition = new Vector3(0f, 1.2f, 0f);
		e.sc_NpcAnimation = Model(e.go_Npc.transform);
		e.sc_ShowPlay = e.go_Npc.AddComponent<ShowPlay>();
		e.sc_ShowPlay.AnimationType = ShowPlay.ANITYPE.Humanoid;
		e.sc_ShowPlay.Ani_Humanoid = e.sc_NpcAnimation;
		e.info_Show = _show;
		return e;
	}

	// a UnitNpc: an ally follows the player once an event turns the npcs on, an enemy goes for the player
	public static UnitNpc Npc(Transform _parent, Vector3 _pos, bool _enemy)
	{
		UnitNpc npc = Chr<UnitNpc>(_enemy ? "NpcEnemy" : "Npc", _parent);
		npc.transform.position = _pos;
		npc.tag = _enemy ? "Enemy" : "Human";
		npc.bEnemy = _enemy;
		npc.MoveType = _enemy ? EnumList.DIR.None : EnumList.DIR.Follow;
		UnitNpcInfo info = npc.gameObject.AddComponent<UnitNpcInfo>();
		info.Attack = info.Hammer = info.Jump = info.Climb = true;
		info.EquipItem = new[] { 2, 0, 0 };
		ShowPlay show = npc.gameObject.AddComponent<ShowPlay>();
		show.AnimationType = ShowPlay.ANITYPE.Humanoid;
		show.Ani_Humanoid = npc.sc_UnitAnimation;
		return npc;
	}

	// ---- parts

	// the player's character, an npc (UnitNpc) or the upgrade scene's dummy: ItemAttach finds the hand and weapon mounts by name
	public static T Chr<T>(string _name, Transform _parent) where T : UnitPlayer
	{
		GameObject go = Make(_name, _parent);
		go.layer = LayerMask.NameToLayer("Ignore Raycast");    // the body UnitNpc's rays find people by
		go.tag = "Human";
		BoxCollider body = go.AddComponent<BoxCollider>();
		body.center = new Vector3(0f, 0.5f, 0f);
		body.size = new Vector3(0.4f, 1f, 1f);
		foreach (string name in new[] { "tm_GunAttach", "tm_HammerAttach", "Bip001 R Hand" })
			Make(name, go.transform);
		go.AddComponent<ItemAttach>().Type = typeof(T) == typeof(DummyPlayer) ? ItemAttach.TYPE.Dummy : ItemAttach.TYPE.Chr;
		T chr = go.AddComponent<T>();
		chr.sc_UnitAnimation = Model(go.transform);
		return Wire(chr, 2);
	}

	public static T Zombie<T>(string _name, Transform _parent, Vector3 _pos) where T : UnitZombie
	{
		GameObject go = Make(_name, _parent);
		go.transform.position = _pos;
		go.layer = LayerMask.NameToLayer("Zombie");
		go.tag = "Enemy";
		BoxCollider body = go.AddComponent<BoxCollider>();    // the body that the attack and npc rays hit
		body.center = new Vector3(0f, 0.5f, 0f);
		body.size = new Vector3(0.4f, 1f, 1f);
		Make("tm_StumPos", go.transform).transform.localPosition = new Vector3(0f, 1f, 0f);
		T zombie = go.AddComponent<T>();
		zombie.sc_UnitAnimation = Model(go.transform);
		zombie.tm_AttackPoint = Box("tm_AttackPoint", go.transform, _pos + new Vector3(0.5f, 0.5f, 0f), new Vector3(0.6f, 0.6f, 1f), "Ignore Raycast").transform;
		return Wire(zombie, 2);
	}

	// the unit's model: an Animator and the clips UnitAnimation plays by name (layer 1: the upper body's attacks)
	static readonly string[] ClipNames = { "idle0", "run0", "damage0", "attack01", "spawn01", "baseAni", "death01", "event0",
		"climb_start01", "climb_up01", "climb_ing01", "hammer01", "hammer02", "hammer03", "hammer01_idle", "idle_hammer01",
		"idle_attack01", "finish01_start", "finish01_ing" };
	static readonly string[] LoopNames = { "idle0", "run0", "climb_ing01", "hammer01_idle", "finish01_ing" };

	static UnitAnimation Model(Transform _unit)
	{
		UnitAnimation ani = Add<UnitAnimation>("model", _unit);
		ani.sc_Ani = ani.gameObject.AddComponent<Animator>();
		foreach (string name in ClipNames)
		{
			ani.AnimationList.Add(Clip(name));
			ani.AnimationLoop.Add(Array.IndexOf(LoopNames, name) >= 0);
		}
		foreach (string name in new[] { "attack01", "attackback01" })
		{
			ani.AnimationLayerList.Add(Clip(name));
			ani.AnimationLayerLoop.Add(false);
		}
		return ani;
	}

	static AnimationClip Clip(string _name)
	{
		AnimationClip clip = Resources.Load<AnimationClip>("Ani/" + _name);
		clip.length = 0.5f;
		return clip;
	}

	// the object pool: its prefabs are kept inactive under it, as inspector references to prefab assets
	static PoolManager Pool(Transform _parent)
	{
		PoolManager pool = Add<PoolManager>("2_PoolManager", _parent);
		Transform prefabs = Make("Prefabs", pool.transform, false).transform;
		pool.tm_Unit = Make("tm_Unit", pool.transform).transform;
		GameObject money = Make("money0", prefabs);
		money.AddComponent<Money>();
		GameObject dummyChr = Chr<DummyPlayer>("Dummy_Chr01", prefabs).gameObject;
		GameObject dummyZombie = Zombie<DummyZombie>("Dummy_Zombie", prefabs, Vector3.zero).gameObject;
		pool.go_SpawnStar = Make("Star", prefabs);
		pool.go_SpawnStar.AddComponent<Star>();
		GameObject boom = Make("Item_Boom", prefabs);
		boom.AddComponent<Item_Boom>().fx_Boom = "fx_Boom";
		Item_Mine mine = Wire(Area<Item_Mine>(prefabs, Vector3.zero, Vector3.one));    // its area: where zombies set it off
		mine.Fx_Boom = "fx_Boom";
		List<GameObject> list = new List<GameObject> { money, dummyChr, dummyZombie, boom, mine.gameObject };
		list.AddRange(ZombiePrefabs(prefabs));
		// the effects: blanks that hide themselves after a second, as the game's effect prefabs do
		foreach (string name in new[] { "fx_damage01", "fx_GetChr", "fx_money_Hit02", "fx_Cash_Hit01", "fx_FireDamage_01",
			"fx_ElectricDamage_01", "fx_ElectricDamage_02", "fx_stun01", "fx_Heal01", "fx_Boom", "fx_death01", "fx_death02",
			"fx_spawn01", "fx_damage", "fx_open", "fx_Work", "fx_ElectricDamage", "fx_WaterIn" })
			list.Add(Fade(Make(name, prefabs), 1f).gameObject);
		for (int i = 0; i < 7; i++)    // a gun's shot, "fx_gun<gun>" (an npc's standing shot "_idle")
			foreach (string name in new[] { "fx_gun" + i, "fx_gun" + i + "_idle" })
				list.Add(Fade(Make(name, prefabs), 1f).gameObject);
		pool.go_PoolList = list.ToArray();
		pool.PoolCount = 5;
		return pool;
	}

	// IconList with its icon prefabs (a FollowText, the flying coin/cash/bullet or the label as first child)
	static IconList Icons(Transform _parent)
	{
		IconList icons = Add<IconList>("IconList", _parent);
		Transform prefabs = Make("Prefabs", icons.transform, false).transform;
		icons.go_ui_Money = Follow("go_ui_Money", prefabs, typeof(MoveMoney));
		icons.go_ui_Cash = Follow("go_ui_Cash", prefabs, typeof(MoveMoney));
		icons.go_ui_Cash.GetComponentInChildren<MoveMoney>(true).Type = MoveMoney.TYPE.Cash;
		icons.go_ui_Bullet = Follow("go_ui_Bullet", prefabs, typeof(MoveMoney));
		icons.go_ui_Bullet.GetComponentInChildren<MoveMoney>(true).Type = MoveMoney.TYPE.Bullet;
		icons.go_ui_Damage = Follow("go_ui_Damage", prefabs, typeof(UILabel));
		Fade(icons.go_ui_Damage, 1f, true);    // a damage number goes by itself (IconList only shows it)
		icons.go_ui_MineCount = Follow("go_ui_MineCount", prefabs, null);
		icons.go_ui_MineCount.AddComponent<UILabel>();
		icons.go_ui_FinishIcon = Follow("go_ui_FinishIcon", prefabs, null);
		icons.go_ui_FinishHintIcon = Follow("go_ui_FinishHintIcon", prefabs, null);
		Wire(icons, 3);
		icons.sc_ui_IngameTimer.gameObject.AddComponent<FollowText>();    // an npc's work timer follows its head
		foreach (FollowText ft in icons.FollowText_GunLoad)
			Wire(ft.gameObject.AddComponent<Icon_GunLoad>());
		return icons;
	}

	static GameObject HpBar(string _name, Transform _parent)
	{
		GameObject go = Prefab(_name, _parent);
		go.AddComponent<TweenScale>();
		go.AddComponent<ui_HpBar>().sc_Hide = go.AddComponent<Hide>();
		Wire(go.GetComponent<ui_HpBar>());
		return go;
	}

	// go_Ui[0]: the on-screen buttons and stick, and TestVideoGamePlay driving them from the keyboard
	static GameObject Controls(Transform _parent)
	{
		GameObject go = Panel("ui_Controls", _parent);
		TestVideoGamePlay keys = go.AddComponent<TestVideoGamePlay>();
		keys.sc_btn_Gun0 = CtlButton("btn_Gun0", go.transform, Ctl_Button.BTNTYPE.Gun0);
		keys.sc_btn_Gun1 = CtlButton("btn_Gun1", go.transform, Ctl_Button.BTNTYPE.Gun1);
		keys.sc_btn_Jump = CtlButton("btn_Jump", go.transform, Ctl_Button.BTNTYPE.Jump);
		keys.sc_btn_Hammer = CtlButton("btn_Hammer", go.transform, Ctl_Button.BTNTYPE.Hammer);
		keys.sc_btn_Item = CtlButton("btn_Item", go.transform, Ctl_Button.BTNTYPE.Item);
		CtlButton("btn_Key", go.transform, Ctl_Button.BTNTYPE.Key);
		keys.sc_btn_Move = Wire(Add<UIJoystick>("btn_Move", go.transform));
		keys.tm_btn_Move = keys.sc_btn_Move.transform;
		return go;
	}

	static StageComplete EndScreen(Transform _parent)
	{
		StageComplete sc = Panel("StageComplete", _parent, false).AddComponent<StageComplete>();
		sc.go_Star = new GameObject[3];
		for (int i = 0; i < 3; i++)
			sc.go_Star[i] = Make("img_Star", Make("Star" + i, sc.transform).transform);
		Wire(sc, 2);
		for (int i = 0; i < 2; i++)
			Make("btn_MoneyMul@" + i, sc.go_MoneyMul.transform);    // 0 the video, 1 ten cash
		return sc;
	}

	static Ctl_Button CtlButton(string _name, Transform _parent, Ctl_Button.BTNTYPE _type)
	{
		Ctl_Button b = Add<Ctl_Button>(_name, _parent);
		b.BtnType = _type;
		return b;
	}

	// a panel that Menu_TweenPos slides from where it is to _end and back
	static Menu_TweenPos Slide(GameObject _go, Vector3 _end)
	{
		Menu_TweenPos tween = _go.AddComponent<Menu_TweenPos>();
		tween.StartPos = _go.transform.localPosition;
		tween.EndPos = _end;
		return tween;
	}

	static Menu_MeshStageNum Mark(string _name, Transform _parent, Vector3 _pos, Menu_MeshStageNum.TYPE _type, GameObject _btn, Transform _ui)
	{
		GameObject go = Make(_name, _parent);
		go.transform.position = _pos;
		go.tag = _type == Menu_MeshStageNum.TYPE.Stage ? "MENU_STAGENUM" : "MENU_CUTSCENENUM";
		go.AddComponent<BoxCollider>().size = new Vector3(1f, 0.2f, 0.8f);    // what the mouse ray hits
		Menu_MeshStageNum mark = go.AddComponent<Menu_MeshStageNum>();
		mark.Type = _type;
		mark.go_Spawn_StageNum = _btn;
		mark.tm_StageNumParent = _ui;
		mark.TextMesh_StageNum = Add<TextMesh>("TextMesh_StageNum", go.transform);
		return mark;
	}

	// ---- helpers

	public static GameObject Make(string _name, Transform _parent, bool _active = true)
	{
		GameObject go = new GameObject(_name);
		if (_parent != null)
			go.transform.SetParent(_parent, false);
		go.SetActive(_active);
		return go;
	}

	public static T Add<T>(string _name, Transform _parent, bool _active = true) where T : Component
	{
		return Make(_name, _parent, _active).AddComponent<T>();
	}

	// a UI panel (NGUI's UIPanel marks it; the transcript lists the open ones)
	static GameObject Panel(string _name, Transform _parent, bool _active = true)
	{
		GameObject go = Make(_name, _parent, _active);
		go.AddComponent<UIPanel>();
		return go;
	}

	// names a list's objects "<_name><index>", as the buttons that read the number after '@'
	static void At(UnityEngine.Object[] _list, string _name)
	{
		for (int i = 0; i < _list.Length; i++)
			_list[i].name = _name + i;
	}

	static Transform Root(string _name)
	{
		return Make(_name, null, false).transform;
	}

	static void Wake(Transform _root)
	{
		_root.gameObject.SetActive(true);
	}

	static Camera Cam(string _name, Transform _parent, float _z)
	{
		Camera cam = Add<Camera>(_name, _parent);
		cam.transform.localPosition = new Vector3(0f, 0f, _z);
		return cam;
	}

	static AudioClip[] Clips(string _path, int _n)
	{
		AudioClip[] clips = new AudioClip[_n];
		for (int i = 0; i < _n; i++)
			clips[i] = Resources.Load<AudioClip>(_path + i);
		return clips;
	}

	public static GameObject Box(string _name, Transform _parent, Vector3 _pos, Vector3 _size, string _layer)
	{
		GameObject go = Make(_name, _parent);
		go.transform.position = _pos;
		go.layer = LayerMask.NameToLayer(_layer);
		go.AddComponent<BoxCollider>().size = _size;
		return go;
	}

	// a prefab asset: kept under an inactive holder, so it wakes only in its copies
	static GameObject Prefab(string _name, Transform _holder)
	{
		Transform holder = _holder.Find("Prefabs") ?? Make("Prefabs", _holder, false).transform;
		return Make(_name, holder);
	}

	// _go hides _time seconds after it shows (_start: and when it wakes)
	static Hide Fade(GameObject _go, float _time, bool _start = false)
	{
		Hide hide = _go.AddComponent<Hide>();
		hide.bStart = _start;
		hide.bTime = true;
		hide.HideTime = _time;
		return hide;
	}

	static GameObject Follow(string _name, Transform _prefabs, Type _child)
	{
		GameObject go = Make(_name, _prefabs);
		go.AddComponent<FollowText>();
		if (_child != null)
			Wire((Component)Make("child", go.transform).AddComponent(_child));
		return go;
	}

	static readonly Assembly Game = typeof(Manager).Assembly;
	static readonly Vector2 CoinFlight = new Vector2(0.6f, 0.9f);     // MoveMoney: seconds a flying coin takes
	// small game widgets with no links to managers, made blank like the engine's and NGUI's parts
	static readonly HashSet<Type> Widgets = new HashSet<Type> { typeof(FollowText), typeof(MoveMoney), typeof(MoveStar),
		typeof(SpeechBubble), typeof(Icon_ItemKey), typeof(ui_IngameTimer), typeof(ui_IngameBulletCount), typeof(MoveMoneyCtl),
		typeof(up_ItemLvInfo), typeof(gacha_CashExp) };

	// fills the component's unset inspector fields of engine, NGUI and widget types with blank children named after the
	// field (a widget's or hp bar's FollowText field gets its object's own FollowText; a manager's, as IconList's
	// FollowText_BulletZero, is an icon of its own that it hides); arrays get _n elements, or the size given by name
	public static T Wire<T>(T _c, int _n = 4, params object[] _sizes) where T : Component
	{
		MoveMoney coin = _c as MoveMoney;
		if (coin != null)
			coin.MoveSpeedRange = CoinFlight;
		foreach (FieldInfo f in _c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (!Blank(t) || f.IsDefined(typeof(HideInInspector), true))
				continue;
			if (f.FieldType.IsArray)
			{
				Array a = (Array)f.GetValue(_c);
				if (a != null && a.Length > 0)
					continue;
				int n = _n;
				for (int i = 0; i + 1 < _sizes.Length; i += 2)
					if ((string)_sizes[i] == f.Name)
						n = (int)_sizes[i + 1];
				a = Array.CreateInstance(t, n);
				for (int i = 0; i < n; i++)
					a.SetValue(Blank(_c, f.Name + i, t), i);
				f.SetValue(_c, a);
			}
			else if ((f.GetValue(_c) as UnityEngine.Object) == null)
			{
				bool own = t == typeof(FollowText) && (_c is ui_HpBar || Widgets.Contains(_c.GetType()));
				f.SetValue(_c, own ? (_c.GetComponent<FollowText>() ?? _c.gameObject.AddComponent<FollowText>()) : Blank(_c, f.Name, t));
				if (own && (_c is SpeechBubble || _c is ui_IngameBulletCount))    // shown over a unit
					((FollowText)f.GetValue(_c)).Type = EnumList.FOLLOWTYPE.Target;
			}
		}
		return _c;
	}

	static bool Blank(Type _t)
	{
		if (_t == typeof(GameObject) || _t == typeof(Transform))
			return true;
		return typeof(Component).IsAssignableFrom(_t) && !_t.IsAbstract && _t != typeof(Camera) && !typeof(Collider).IsAssignableFrom(_t)
			&& (_t.Assembly != Game || Widgets.Contains(_t));
	}

	static object Blank(Component _owner, string _name, Type _t)
	{
		GameObject go = Make(_name, _owner.transform);
		if (_t == typeof(GameObject))
			return go;
		if (_t == typeof(Transform))
			return go.transform;
		Component c = go.AddComponent(_t);
		if (Widgets.Contains(_t))
			Wire(c);
		go.SetActive(_t != typeof(MoveMoney));    // flying coins wake when shown
		return c;
	}
}

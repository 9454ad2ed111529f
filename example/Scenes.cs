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
	public const int StageCount = 41;                        // the map's stage buttons (Info.StageMaxCount)
	public static readonly int[] CutsceneStages = { 0, 10, 20, 30, 40 };   // stage each cutscene unlocks with
	public const float StageLength = 30f;                    // a stage runs from x 0 to the StageEnd here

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
	public static void Loading()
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
		m.go_EffectCamera = new[] { Make("EffectCamera", root) };

		m.sc_ChrList = Add<ChrList>("ChrList", root);
		UnitPlayer player = Chr<UnitPlayer>("Chr_0", m.sc_ChrList.transform);
		m.sc_ChrList.sc_UnitPlayerList = new[] { player };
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
		m.sc_IconList = Icons(play);
		m.go_Ui = new[] { Controls(play) };
		m.sc_StageComplete = EndScreen(play);
		m.sc_YouDie = Wire(Panel("YouDie", play, false).AddComponent<YouDie>());
		m.sc_InGamePause = Wire(Panel("InGamePause", play, false).AddComponent<InGamePause>(), 2);
		m.Label_TestPlayTime = Add<UILabel>("Label_TestPlayTime", root, false);
		m.tm_PosList = new Transform[0];
		Wake(root);

		Transform scene = Root("0_Loading");
		Add<global::Loading>("Loading", scene);
		Wake(scene);
	}

	// scene 1_Menu: the stage map with its buttons, level box, money/star/cash labels, cutscenes, gacha, store
	public static void Menu()
	{
		Transform root = Root("1_Menu");
		global::Menu menu = Add<global::Menu>("Menu", root);
		menu.go_ui_Menu = Panel("ui_Menu", root);
		Transform ui = menu.go_ui_Menu.transform;

		// the map board: the touch camera slides over it, the ray camera inside it sees the stage marks
		menu.sc_TouchCamera = Add<TouchCamera>("TouchCamera", root);
		menu.sc_TouchCamera.transform.position = new Vector3(4f, 0f, -10f);
		menu.MenuRay_Camera = Cam("MenuRay_Camera", menu.sc_TouchCamera.transform, 0f);
		menu.sc_TouchCamera.sc_Camera = menu.MenuRay_Camera;
		menu.sc_TouchCamera.sc_Menu_TweenPos = new Menu_TweenPos[0];
		menu.go_Camera = menu.sc_TouchCamera.gameObject;
		menu.tm_MenuCamera = menu.sc_TouchCamera.transform;
		menu.MenuUi_Camera = Cam("MenuUi_Camera", root, 0f);

		GameObject btn = Prefab("ui_StageBtn", root);
		btn.AddComponent<FollowText>();
		Wire(btn.AddComponent<ui_StageBtn>(), Info.StageLvCount);
		Transform board = Make("Map", root).transform;
		menu.MeshStageNum = new Menu_MeshStageNum[StageCount];
		for (int i = 0; i < StageCount; i++)
			menu.MeshStageNum[i] = Mark("MeshStage@" + i, board, new Vector3(4f + i * 1.5f, 0f, 0f), Menu_MeshStageNum.TYPE.Stage, btn, ui);
		menu.MeshCutsceneNum = new Menu_MeshStageNum[CutsceneStages.Length];
		for (int i = 0; i < CutsceneStages.Length; i++)
		{
			menu.MeshCutsceneNum[i] = Mark("MeshCutscene@" + i, board, new Vector3(3.25f + CutsceneStages[i] * 1.5f, 0f, 1f), Menu_MeshStageNum.TYPE.Cutscene, btn, ui);
			menu.MeshCutsceneNum[i].Cutscene_StageUnLockNum = CutsceneStages[i];
		}

		menu.sc_ui_MapInfo = Wire(Panel("ui_MapInfo", ui).AddComponent<ui_MapInfo>(), 3, "go_ui_Level", Info.StageLvCount,
			"go_img_Select", Info.StageLvCount, "Label_CM", Info.StageLvCount, "img_Bg", Info.StageLvCount);
		foreach (GameObject go in menu.sc_ui_MapInfo.go_ui_Level)
			go.AddComponent<UIButton>();
		menu.sc_ct_CutsceneList = Wire(Panel("ct_CutsceneList", root, false).AddComponent<ct_CutsceneList>(), CutsceneStages.Length);
		menu.sc_gacha_Menu = Wire(Panel("gacha_Menu", root, false).AddComponent<gacha_Menu>());
		menu.sc_gacha_Menu.sc_gacha_ShowItemBar = Wire(Add<gacha_ShowItemBar>("gacha_ShowItemBar", menu.sc_gacha_Menu.transform), 2);
		menu.sc_Store_Main = Wire(Panel("Store_Main", root, false).AddComponent<Store_Main>());
		menu.sc_Menu_Review = Wire(Panel("Menu_Review", root, false).AddComponent<Menu_Review>());
		menu.sc_MoveMoneyCtl = Wire(Add<MoveMoneyCtl>("MoveMoneyCtl", ui), 3);
		menu.StageScrollView = Add<UIPanel>("StageScrollView", ui);
		menu.tm_ct_Ui = Make("tm_ct_Ui", root).transform;
		Wire(menu, 1, "go_btn_Cutscene", 3, "go_TutoList", 6, "BlurList", 2);
		foreach (GameObject go in menu.go_TutoList)
		{
			go.AddComponent<UIPanel>();
			go.SetActive(false);
		}
		Wake(root);
	}

	// scene 2_Upgread: the item upgrade screen, its inventory, bars, reset popup and the dummy weapon test
	public static void Upgread()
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
		up.sc_up_Reset = Wire(Panel("up_Reset", ui, false).AddComponent<up_Reset>(), Info.InvenTypeCount - 1);   // the types past the guns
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
	public static void Stage(int _n)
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
			Zombie<UnitZombie>("Zombie_001", root, new Vector3(10f + i * 5f, 0f, 0f));
		Box("StageEnd", root, new Vector3(StageLength, 0.5f, 0f), new Vector3(2f, 2f, 2f), "Ignore Raycast").AddComponent<StageEnd>();
		Add<UnityAdsHelper>("6_Ads", root);
		Wake(root);
	}

	// ---- parts

	// the player's character, an npc (UnitNpc) or the upgrade scene's dummy: ItemAttach finds the hand and weapon mounts by name
	public static T Chr<T>(string _name, Transform _parent) where T : UnitPlayer
	{
		GameObject go = Make(_name, _parent);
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
	public static PoolManager Pool(Transform _parent)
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
		GameObject mine = Make("Item_Mine", prefabs);
		Wire(mine.AddComponent<Item_Mine>()).Fx_Boom = "fx_Boom";
		pool.go_PoolList = new[] { money, dummyChr, dummyZombie, boom, mine };
		pool.PoolCount = 5;
		return pool;
	}

	// IconList with its icon prefabs (a FollowText, the flying coin/cash/bullet or the label as first child)
	public static IconList Icons(Transform _parent)
	{
		IconList icons = Add<IconList>("IconList", _parent);
		Transform prefabs = Make("Prefabs", icons.transform, false).transform;
		icons.go_ui_Money = Follow("go_ui_Money", prefabs, typeof(MoveMoney));
		icons.go_ui_Cash = Follow("go_ui_Cash", prefabs, typeof(MoveMoney));
		icons.go_ui_Cash.GetComponentInChildren<MoveMoney>(true).Type = MoveMoney.TYPE.Cash;
		icons.go_ui_Bullet = Follow("go_ui_Bullet", prefabs, typeof(MoveMoney));
		icons.go_ui_Bullet.GetComponentInChildren<MoveMoney>(true).Type = MoveMoney.TYPE.Bullet;
		icons.go_ui_Damage = Follow("go_ui_Damage", prefabs, typeof(UILabel));
		Hide fade = icons.go_ui_Damage.AddComponent<Hide>();    // a damage number goes by itself (IconList only shows it)
		fade.bTime = true;
		fade.HideTime = 1f;
		icons.go_ui_MineCount = Follow("go_ui_MineCount", prefabs, null);
		icons.go_ui_MineCount.AddComponent<UILabel>();
		icons.go_ui_FinishIcon = Follow("go_ui_FinishIcon", prefabs, null);
		icons.go_ui_FinishHintIcon = Follow("go_ui_FinishHintIcon", prefabs, null);
		Wire(icons, 3);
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
		return Wire(sc, 2);
	}

	static Ctl_Button CtlButton(string _name, Transform _parent, Ctl_Button.BTNTYPE _type)
	{
		Ctl_Button b = Add<Ctl_Button>(_name, _parent);
		b.BtnType = _type;
		return b;
	}

	static Menu_MeshStageNum Mark(string _name, Transform _parent, Vector3 _pos, Menu_MeshStageNum.TYPE _type, GameObject _btn, Transform _ui)
	{
		GameObject go = Make(_name, _parent);
		go.transform.position = _pos;
		go.tag = _type == Menu_MeshStageNum.TYPE.Stage ? "MENU_STAGENUM" : "MENU_CUTSCENENUM";
		Menu_MeshStageNum mark = go.AddComponent<Menu_MeshStageNum>();
		mark.Type = _type;
		mark.go_Spawn_StageNum = _btn;
		mark.tm_StageNumParent = _ui;
		mark.TextMesh_StageNum = Add<TextMesh>("TextMesh_StageNum", go.transform);
		mark.MtlList = new Material[0];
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
	public static GameObject Panel(string _name, Transform _parent, bool _active = true)
	{
		GameObject go = Make(_name, _parent, _active);
		go.AddComponent<UIPanel>();
		return go;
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

	static GameObject Box(string _name, Transform _parent, Vector3 _pos, Vector3 _size, string _layer)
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

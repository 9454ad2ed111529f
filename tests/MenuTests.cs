using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 1 (menu map), 2 (gacha), 5 (upgrade scene) on a small hand-built menu world.
public class MenuTests : EngineTest
{
	// ---- the saves 0_Loading leaves behind ----
	readonly int[] BaseInfo = new int[Enum.GetValues(typeof(EnumList.BASEINFOTYPE)).Length];
	readonly int[] EquipInfo = { 0, -1, 0, 0, -1 };
	readonly int[] TutoInfo = Enumerable.Repeat(1, 10).ToArray();
	readonly Dictionary<string, string> Inventory = new Dictionary<string, string>();
	readonly int[,] Stars = new int[Info.StageLvCount, Info.StageBlockCount * 10];

	void SetBase(EnumList.BASEINFOTYPE _type, int _value) { BaseInfo[(int)_type] = _value; }
	int GetBase(EnumList.BASEINFOTYPE _type) { return Manager.Instance.GetBaseInfo(_type); }

	static string InvenKey(int _type, int _item) { return _type + "_" + _item; }

	void WriteSaves()
	{
		FileSaveLoad.SavePath = DataPath + "/ZStory/";
		FileSaveLoad.CreateSaveDir();
		FileSaveLoad.Save_ChrBaseInfo(string.Join("/", BaseInfo));
		FileSaveLoad.Save_EquipInfo(0, string.Join("/", EquipInfo));
		FileSaveLoad.Save_TutoInfo(0, string.Join("/", TutoInfo));
		for (int type = 0; type < Info.InvenTypeCount; type++)
		{
			for (int item = 0; item < Info.GetInvenItemCount(type); item++)
			{
				string data;
				if (!Inventory.TryGetValue(InvenKey(type, item), out data))
					data = (item == 0 && type != 4) ? "0/0/0/0/0" : "-1/0/0/0/0";
				FileSaveLoad.Save_Inventory(0, type, item, data);
			}
		}
		for (int lv = 0; lv < Info.StageLvCount; lv++)
		{
			for (int block = 0; block < Info.StageBlockCount; block++)
			{
				var values = Enumerable.Range(block * 10, 10).Select(s => Stars[lv, s]);
				FileSaveLoad.Save_StageStar(0, lv, block, string.Join("/", values));
			}
		}
	}

	// ---- builder helpers: Unity's serializer gives empty arrays/lists, never null ----
	static void Serialized(Component _c)
	{
		foreach (var f in _c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (f.GetValue(_c) != null || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
				continue;
			if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1)
				f.SetValue(_c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
				f.SetValue(_c, Activator.CreateInstance(f.FieldType));
			else if (f.FieldType == typeof(string))
				f.SetValue(_c, string.Empty);
		}
	}

	static GameObject Go(string _name, Transform _parent)
	{
		var go = new GameObject(_name);
		if (_parent != null)
			go.transform.parent = _parent;
		return go;
	}

	static T Add<T>(GameObject _go) where T : Component
	{
		var c = _go.AddComponent<T>();
		Serialized(c);
		return c;
	}

	static T Add<T>(string _name, Transform _parent) where T : Component { return Add<T>(Go(_name, _parent)); }

	static GameObject[] Gos(string _prefix, int _n, Transform _parent)
	{
		return Enumerable.Range(0, _n).Select(i => Go(_prefix + "@" + i, _parent)).ToArray();
	}

	static T[] Adds<T>(string _prefix, int _n, Transform _parent) where T : Component
	{
		return Enumerable.Range(0, _n).Select(i => Add<T>(_prefix + "@" + i, _parent)).ToArray();
	}

	// objects copied by Instantiate: kept under an inactive holder, like prefabs outside the scene
	static GameObject Prefab(string _name, Transform _holder) { return Go(_name, _holder); }

	static IconList Icons(Transform _parent, Transform _holder)
	{
		var icons = Add<IconList>("IconList", _parent);
		icons.go_ui_Money = Prefab("ui_Money", _holder);
		Add<FollowText>(icons.go_ui_Money);
		Add<MoveMoney>("MoveMoney", icons.go_ui_Money.transform);
		icons.go_ui_Damage = Prefab("ui_Damage", _holder);
		Add<FollowText>(icons.go_ui_Damage);
		Add<UILabel>("Label", icons.go_ui_Damage.transform);
		icons.FollowText_BulletZero = Add<FollowText>("BulletZero", icons.transform);
		return icons;
	}

	// ---- the Manager (made in 0_Loading, kept across scenes) ----
	Manager BuildManager()
	{
		var root = Go("0_Manager", null);
		root.SetActive(false);
		var t = root.transform;
		var holder = Go("Prefabs", t);
		holder.SetActive(false);

		var mgr = Add<Manager>(root);
		mgr.sc_InGameInfo = Add<InGameInfo>("InGameInfo", t);
		mgr.go_Camera = new[] { Add<Camera>("GameCamera", t), Add<Camera>("UiCamera", t) };
		mgr.go_UiRoot_Play = Go("UiRoot_Play", t);

		var ui = Add<ui_InGameInfo>("ui_InGameInfo", t);
		ui.Label_StageNum = Add<UILabel>("Label_StageNum", ui.transform);
		ui.Label_StageLevel = Add<UILabel>("Label_StageLevel", ui.transform);
		ui.Label_MoneyCount = Add<UILabel>("Label_MoneyCount", ui.transform);
		ui.img_Hp = Add<UISprite>("img_Hp", ui.transform);
		ui.Label_HpAmount = Add<UILabel>("Label_HpAmount", ui.transform);
		ui.go_img_StarList = Gos("Star", 3, ui.transform);
		ui.go_BtnItem = Go("btn_Item", ui.transform);
		mgr.sc_Ui_InGameInfo = ui;

		var icons = Icons(t, holder.transform);
		mgr.sc_IconList = icons;

		var attach = Add<ItemAttach>("ItemAttach", t);
		mgr.sc_ItemAttach = new[] { attach };
		mgr.sc_PoolManager = Add<PoolManager>("PoolManager", t);

		var chrList = Add<ChrList>("ChrList", t);
		var player = Unit<UnitPlayer>(Go("Chr01", chrList.transform));
		player.go_fx_Move = Go("fx_Move", player.transform);
		chrList.sc_UnitPlayerList = new[] { player };
		mgr.sc_ChrList = chrList;

		var sound = Add<Sound>("5_Sound", null);
		sound.BGMClip = new AudioClip[4];
		sound.AudioClip = new AudioClip[50];

		root.SetActive(true);
		return mgr;
	}

	// ---- scene 1_Menu ----
	Menu M;
	const int StageCount = 8;

	void BuildMenu()
	{
		var root = Go("Menu", null);
		root.SetActive(false);
		var t = root.transform;
		var holder = Go("Prefabs", t);
		holder.SetActive(false);

		var m = Add<Menu>(root);
		m.go_ui_Menu = Go("ui_Menu", t);
		m.tm_MenuCamera = Go("MenuCamera", t).transform;
		m.MenuUi_Camera = Add<Camera>("MenuUiCamera", t);
		m.go_Camera = Go("CameraRoot", t);
		m.MenuRay_Camera = Add<Camera>("MenuRayCamera", m.go_Camera.transform);
		m.sc_TouchCamera = Add<TouchCamera>(m.go_Camera);
		m.sc_TouchCamera.sc_Camera = m.MenuRay_Camera;
		m.BlurList = Adds<UnityStandardAssets.ImageEffects.BlurOptimized>("Blur", 2, t);
		m.tm_ChrPosList = new[] { Go("ChrPos", t).transform };

		// the number button every stage/cutscene mesh spawns
		var btn = Prefab("ngui_StageNum", holder.transform);
		Add<FollowText>(btn);
		var sb = Add<ui_StageBtn>(btn);
		sb.Label_Num = Add<UILabel>("Label_Num", btn.transform);
		sb.go_Lock = Go("img_Lock", btn.transform);
		sb.go_Select = Go("img_Select", btn.transform);
		sb.go_ClearLvList = Gos("ClearLv", Info.StageLvCount, btn.transform);
		var numParent = Go("StageNumParent", t).transform;

		m.MeshStageNum = Enumerable.Range(0, StageCount).Select(i => MeshNum("Stage@" + i, i, Menu_MeshStageNum.TYPE.Stage, btn, numParent, t)).ToArray();
		m.MeshCutsceneNum = new[] {
			MeshNum("Cutscene@0", 0, Menu_MeshStageNum.TYPE.Cutscene, btn, numParent, t),
			MeshNum("Cutscene@1", 5, Menu_MeshStageNum.TYPE.Cutscene, btn, numParent, t) };

		var map = Add<ui_MapInfo>("ui_MapInfo", t);
		map.go_ui_Level = Gos("Level", Info.StageLvCount, map.transform);
		foreach (var go in map.go_ui_Level)
			Add<UIButton>(go);
		map.go_img_Lock = Gos("Lock", Info.StageLvCount, map.transform);
		map.go_img_LockOff = Gos("LockOff", Info.StageLvCount - 1, map.transform);
		map.img_Level0_Star = Adds<UISprite>("Star0", 3, map.transform);
		map.img_Level1_Star = Adds<UISprite>("Star1", 3, map.transform);
		map.img_Level2_Star = Adds<UISprite>("Star2", 3, map.transform);
		map.img_Level3_Star = Adds<UISprite>("Star3", 3, map.transform);
		map.go_img_Select = Gos("Select", Info.StageLvCount, map.transform);
		map.tm_StarPos = Go("StarPos", map.transform).transform;
		map.sc_MoveStar = Adds<MoveStar>("MoveStar", 3, map.transform);
		foreach (var s in map.sc_MoveStar)
			s.go_Fx = Go("fx", s.transform);
		m.sc_ui_MapInfo = map;

		m.tm_StarPos = Go("StarPos", t).transform;
		m.Label_StarCount = Add<UILabel>("Label_StarCount", t);
		m.Label_MoneyCount = Add<UILabel>("Label_MoneyCount", Go("MoneyBox", t).transform);
		m.Label_Cash = Add<UILabel>("Label_Cash", t);
		m.go_btn_Cutscene = Gos("btn_Cutscene", 3, t);
		m.sc_ct_CutsceneList = Add<ct_CutsceneList>("ct_CutsceneList", t);
		m.sc_ct_CutsceneList.go_CutsceneList = Gos("ct", 2, m.sc_ct_CutsceneList.transform);
		m.tm_ct_Ui = Go("ct_Ui", t).transform;
		m.go_GetItemBox = Go("GetItemBox", t);
		m.go_alram_Upgread = Go("alram_Upgread", t);
		m.go_alram_Gacha = Go("alram_Gacha", t);
		m.sc_MoveMoneyCtl = Add<MoveMoneyCtl>("MoveMoneyCtl", t);
		m.StageScrollView = Add<UIPanel>("StageScrollView", t);
		m.go_TutoList = Gos("Tuto", 6, t);
		m.go_btn_Store = Go("btn_Store", t);
		m.sc_Menu_Review = Add<Menu_Review>("Menu_Review", t);
		m.sc_Menu_Review.go_EffectCamera = Go("EffectCamera", m.sc_Menu_Review.transform);

		var gacha = Add<gacha_Menu>("gacha_Menu", t);
		gacha.go_btn_Close = Go("btn_Close", gacha.transform);
		var bar = Add<gacha_ShowItemBar>("ShowItemBar", gacha.transform);
		bar.Lable_ItemLv = Add<UILabel>("Label_ItemLv", bar.transform);
		bar.img_UpgreadType = Adds<UISprite>("img_UpgreadType", 2, bar.transform);
		bar.Label_Stat = Adds<UILabel>("Label_Stat", 2, bar.transform);
		bar.Label_StatLv = Adds<UILabel>("Label_StatLv", 2, bar.transform);
		bar.img_ItemType = Add<UISprite>("img_ItemType", bar.transform);
		bar.img_Item = Add<UISprite>("img_Item", bar.transform);
		bar.img_Exp = Add<UISprite>("img_Exp", bar.transform);
		bar.tm_fx_ExpPos = Go("fx_ExpPos", bar.transform).transform;
		bar.tm_fx_ExpPos.position = new Vector3(4, 0, 0);
		bar.go_fx_Exp = Go("fx_Exp", bar.transform);
		bar.img_ItemColor = Add<UISprite>("img_ItemColor", bar.transform);
		bar.Label_CashCount = Add<UILabel>("Label_CashCount", bar.transform);
		bar.sc_gacha_CashExp = Add<gacha_CashExp>("CashExp", bar.transform);
		bar.sc_gacha_CashExp.Label_Price = Add<UILabel>("Label_Price", bar.sc_gacha_CashExp.transform);
		bar.sc_gacha_CashExp.tm_NextExp = Go("NextExp", bar.sc_gacha_CashExp.transform).transform;
		gacha.sc_gacha_ShowItemBar = bar;
		m.sc_gacha_Menu = gacha;

		M = m;
		root.SetActive(true);
	}

	static Menu_MeshStageNum MeshNum(string _name, int _unlock, Menu_MeshStageNum.TYPE _type, GameObject _btn, Transform _numParent, Transform _parent)
	{
		var mesh = Add<Menu_MeshStageNum>(_name, _parent);
		mesh.transform.position = new Vector3(int.Parse(_name.Split('@')[1]) * 2f + (_type == Menu_MeshStageNum.TYPE.Cutscene ? 1 : 0), 0, 0);
		mesh.Type = _type;
		mesh.Cutscene_StageUnLockNum = _unlock;
		mesh.TextMesh_StageNum = Add<TextMesh>("TextMesh", mesh.transform);
		mesh.go_Spawn_StageNum = _btn;
		mesh.tm_StageNumParent = _numParent;
		return mesh;
	}

	// 0_Loading (Manager and the loading script) goes on to 1_Menu
	void OpenMenu(bool _firstRun = false)
	{
		FileSaveLoad.SavePath = DataPath + "/ZStory/";
		if (!_firstRun)
			WriteSaves();
		UnityHost.RegisterScene("0_Loading", () => { BuildManager(); Add<Loading>("Loading", null); });
		UnityHost.RegisterScene("1_Menu", BuildMenu);
		for (int i = 0; i < StageCount; i++)
			UnityHost.RegisterScene("Stage_" + i, () => Go("PlayerStartPoint", null));
		UnityHost.LoadScene("0_Loading");
		UnityHost.RunFrames(3);
		Assert.Equal("1_Menu", UnityHost.ActiveScene);
	}

	int SavedBase(EnumList.BASEINFOTYPE _type) { return int.Parse(FileSaveLoad.Load_ChrBaseInfo().Split('/')[(int)_type]); }

	void MapProgress(int _maxStage, int _currentStage, int _money, int _cash)
	{
		SetBase(EnumList.BASEINFOTYPE.Max_0_Stage, _maxStage);
		SetBase(EnumList.BASEINFOTYPE.Current_0_Stage, _currentStage);
		SetBase(EnumList.BASEINFOTYPE.Money_0, _money);
		SetBase(EnumList.BASEINFOTYPE.CashCount, _cash);
		SetBase(EnumList.BASEINFOTYPE.CtNum_0, 2);
	}

	List<int[]> InventorySnapshot()
	{
		var list = new List<int[]>();
		foreach (int type in new[] { 0, 2, 3, 4 })
			for (int item = 0; item < Info.GetInvenItemCount(type); item++)
				list.Add(new[] { type, item }.Concat(Manager.Instance.GetInventory(0, type, item)).ToArray());
		return list;
	}

	static int[] ChangedItem(List<int[]> _before, List<int[]> _after)
	{
		var changed = Enumerable.Range(0, _before.Count).Where(i => !_before[i].SequenceEqual(_after[i])).ToList();
		Assert.Single(changed);
		return _after[changed[0]];
	}

	[Fact]
	public void Menu_ShowsSavedProgress_AndStartsTheSelectedStage()
	{
		MapProgress(5, 2, 1234, 7);
		Stars[0, 0] = 8; Stars[0, 1] = 7; Stars[1, 0] = 4;
		OpenMenu();

		Assert.Equal("1,234", M.Label_MoneyCount.text);
		Assert.Equal("7", M.Label_Cash.text);
		Assert.Equal("8 / 8", M.Label_StarCount.text);
		Assert.True(StageBtn(2).go_Select.activeSelf);
		Assert.False(StageBtn(5).go_Lock.activeSelf);
		Assert.True(StageBtn(6).go_Lock.activeSelf);
		Assert.Equal("3", StageBtn(2).Label_Num.text);
		Assert.True(StageBtn(0).go_ClearLvList[0].activeSelf);
		Assert.False(StageBtn(0).go_ClearLvList[1].activeSelf);

		StageBtn(4).OnClick();
		Assert.Equal(4, Manager.Instance.GetCurrentStageNum());
		Assert.True(StageBtn(4).go_Select.activeSelf);

		M.btn_Start();
		UnityHost.Frame();
		Assert.Equal("Stage_4", UnityHost.ActiveScene);
		Assert.Equal(4, SavedBase(EnumList.BASEINFOTYPE.Current_0_Stage));
		NoExceptions();
	}

	[Fact]
	public void LockedStageButton_DoesNothing()
	{
		MapProgress(3, 1, 0, 0);
		OpenMenu();

		StageBtn(6).OnClick();
		Assert.Equal(1, Manager.Instance.GetCurrentStageNum());
		Assert.True(StageBtn(6).go_Lock.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void LevelSelection_NeedsThePreviousLevelUnlocked()
	{
		MapProgress(5, 0, 0, 0);
		Stars[0, 0] = 8;	// stage 0: level 0 cleared and unlocked
		Stars[0, 1] = 7;	// stage 1: all stars of level 0, not unlocked yet
		OpenMenu();

		M.btn_SelectLevel(Named("Level@1"));
		Assert.Equal(1, GetBase(EnumList.BASEINFOTYPE.StageLv_0));
		Assert.True(M.sc_ui_MapInfo.go_img_Select[1].activeSelf);

		M.btn_SelectLevel(Named("Level@2"));
		Assert.Equal(1, GetBase(EnumList.BASEINFOTYPE.StageLv_0));

		StageBtn(1).OnClick();
		Assert.Equal(0, GetBase(EnumList.BASEINFOTYPE.StageLv_0));
		Assert.True(M.sc_ui_MapInfo.go_img_LockOff[0].activeSelf);
		M.btn_SelectLevel(Named("Level@1"));
		Assert.Equal(0, GetBase(EnumList.BASEINFOTYPE.StageLv_0));
		NoExceptions();
	}

	[Fact]
	public void LockOff_PaysBonusMoney_AndOpensTheNextLevel()
	{
		MapProgress(5, 1, 100, 0);
		Stars[0, 1] = 7;
		OpenMenu();
		Assert.True(M.sc_ui_MapInfo.go_img_LockOff[0].activeSelf);

		M.btn_LockOff(Named("LockOff@0"));

		Assert.Equal(100 + Info.BonusMoney * 10, GetBase(EnumList.BASEINFOTYPE.Money_0));
		Assert.Equal(8, Manager.Instance.GetStageStar(0, 0, 1));
		Assert.Equal("8", FileSaveLoad.Load_StageStar(0, 0, 0).Split('/')[1]);
		Assert.Equal(1, GetBase(EnumList.BASEINFOTYPE.StageLv_0));
		Assert.False(M.sc_ui_MapInfo.go_img_Lock[0].activeSelf);
		Assert.False(M.sc_ui_MapInfo.go_img_LockOff[0].activeSelf);
		NoExceptions();
	}

	[Fact]
	public void Cutscene_MustBeWatched_BeforeItsStageOpens()
	{
		MapProgress(5, 1, 0, 0);
		SetBase(EnumList.BASEINFOTYPE.CtNum_0, 1);	// cutscene 1 (before stage 5) not seen
		OpenMenu();
		Assert.True(StageBtn(5).go_Lock.activeSelf);
		StageBtn(5).OnClick();
		Assert.Equal(1, Manager.Instance.GetCurrentStageNum());

		CutsceneBtn(1).OnClick();
		Assert.True(M.sc_ct_CutsceneList.gameObject.activeSelf);
		Assert.True(M.sc_ct_CutsceneList.go_CutsceneList[1].activeSelf);
		Assert.False(M.go_ui_Menu.activeSelf);
		Assert.Equal(2, SavedBase(EnumList.BASEINFOTYPE.CtNum_0));

		M.btn_SceneClose();
		Assert.False(M.sc_ct_CutsceneList.gameObject.activeSelf);
		Assert.True(M.go_ui_Menu.activeSelf);
		Assert.Equal(5, Manager.Instance.GetCurrentStageNum());
		Assert.True(StageBtn(5).go_Select.activeSelf);
		Assert.False(StageBtn(5).go_Lock.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void FirstRun_ShowsTheOpeningCutscene_ThenTheStageTutorial()
	{
		OpenMenu(true);

		Assert.True(M.sc_ct_CutsceneList.go_CutsceneList[0].activeSelf);
		Assert.False(M.sc_ui_MapInfo.gameObject.activeSelf);
		Assert.False(M.go_GetItemBox.activeSelf);
		Assert.Equal(1, Manager.Instance.GetMaxCutsceneNum());

		M.btn_SceneClose();
		Assert.True(M.go_TutoList[4].activeSelf);

		M.Tuto_SelectStage(Named("btn_TutoStage@0"));
		Assert.True(M.go_TutoList[1].activeSelf);
		Assert.True(M.sc_ui_MapInfo.gameObject.activeSelf);
		Assert.True(FileSaveLoad.GetTuto(EnumList.TUTOLIST.StageSelect0));
		NoExceptions();
	}

	[Fact]
	public void Gacha_TakesTheMoney_AndGivesTheBoxedItem()
	{
		MapProgress(5, 0, 5000, 0);
		OpenMenu();
		Assert.True(M.go_GetItemBox.activeSelf);
		Assert.True(M.go_alram_Gacha.activeSelf);
		var before = InventorySnapshot();

		M.btn_GetItemBox();

		Assert.Equal(5000 - Info.Gacha_1_Price, GetBase(EnumList.BASEINFOTYPE.Money_0));
		Assert.Equal(5000 - Info.Gacha_1_Price, SavedBase(EnumList.BASEINFOTYPE.Money_0));
		Assert.True(M.sc_gacha_Menu.gameObject.activeSelf);
		Assert.False(M.go_ui_Menu.activeSelf);
		var item = ChangedItem(before, InventorySnapshot());
		var bar = M.sc_gacha_Menu.sc_gacha_ShowItemBar;
		Assert.Equal(Info.GetItemImgName((EnumList.EQUIPWEAPON)item[0], item[1]), bar.img_Item.spriteName);

		UnityHost.RunSeconds(3);
		Assert.True(M.sc_gacha_Menu.go_btn_Close.activeSelf);
		M.btn_GachaClose();
		Assert.False(M.sc_gacha_Menu.gameObject.activeSelf);
		Assert.True(M.go_ui_Menu.activeSelf);
		Assert.False(M.go_alram_Gacha.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void Gacha_IsRefused_WithoutEnoughMoney()
	{
		MapProgress(5, 0, Info.Gacha_1_Price - 1, 0);
		OpenMenu();
		Assert.False(M.go_alram_Gacha.activeSelf);
		var before = InventorySnapshot();

		M.btn_GetItemBox();

		Assert.Equal(Info.Gacha_1_Price - 1, GetBase(EnumList.BASEINFOTYPE.Money_0));
		Assert.False(M.sc_gacha_Menu.gameObject.activeSelf);
		Assert.True(M.go_ui_Menu.activeSelf);
		Assert.True(before.Zip(InventorySnapshot(), (a, b) => a.SequenceEqual(b)).All(x => x));
		NoExceptions();
	}

	[Fact]
	public void GachaExpPopup_SellsOneExpForCash_OnlyWhenAffordable()
	{
		MapProgress(5, 0, 5000, 7);
		for (int type = 0; type < Info.InvenTypeCount; type++)
			for (int item = 0; item < Info.GetInvenItemCount(type); item++)
				Inventory[InvenKey(type, item)] = "2/0/0/0/0";
		OpenMenu();
		var before = InventorySnapshot();
		M.btn_GetItemBox();
		var drawn = ChangedItem(before, InventorySnapshot());
		Assert.Equal(new[] { 2, 1 }, drawn.Skip(2).Take(2));	// lv 2, exp 1
		var popup = M.sc_gacha_Menu.sc_gacha_ShowItemBar.sc_gacha_CashExp;
		Assert.False(popup.gameObject.activeSelf);

		UnityHost.RunSeconds(3);
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("5", popup.Label_Price.text);

		popup.btn_Buy();
		Assert.Equal(2, GetBase(EnumList.BASEINFOTYPE.CashCount));
		Assert.Equal(2, SavedBase(EnumList.BASEINFOTYPE.CashCount));
		var after = Manager.Instance.GetInventory(0, drawn[0], drawn[1]);
		Assert.True(after[1] == 2 || after[0] == 3);	// one more exp, or the level it completed

		popup.btn_Buy();
		Assert.Equal(2, GetBase(EnumList.BASEINFOTYPE.CashCount));
		Assert.Equal(after, Manager.Instance.GetInventory(0, drawn[0], drawn[1]));
		NoExceptions();
	}

	// ---- scene 2_Upgread ----
	up_Manager U;

	void BuildUpgread()
	{
		var root = Go("up_Manager", null);
		root.SetActive(false);
		var t = root.transform;
		var holder = Go("Prefabs", t);
		holder.SetActive(false);

		var u = Add<up_Manager>(root);
		u.tm_UpgreadTypeBtnList = Enumerable.Range(0, Info.EquipCount).Select(i =>
		{
			var type = Add<UISprite>("UpgreadType@" + i, t);
			var btn = Go("btn@" + i, type.transform);
			Add<BoxCollider>(btn);
			Add<UIButton>(btn);
			return type.transform;
		}).ToArray();

		var inven = Add<up_Inventory>("up_Inventory", t);
		inven.sc_up_Manager = u;
		inven.tm_StartPos = Go("StartPos", inven.transform).transform;
		var lvInfo = Add<up_ItemLvInfo>("up_ItemLvInfo", inven.transform);
		lvInfo.Label_Lv = Add<UILabel>("Label_Lv", lvInfo.transform);
		lvInfo.img_Exp = Add<UISprite>("img_Exp", lvInfo.transform);
		lvInfo.Label_LvList = Adds<UILabel>("Label_Lv", 4, lvInfo.transform);
		lvInfo.img_IconList = Adds<UISprite>("img_Icon", 4, lvInfo.transform);
		lvInfo.Label_ValueList = Adds<UILabel>("Label_Value", 4, lvInfo.transform);
		lvInfo.img_cm_LvLine = Adds<UILabel>("cm_LvLine", 4, lvInfo.transform);
		lvInfo.img_LineList = Adds<UISprite>("img_Line", 4, lvInfo.transform);
		inven.sc_up_ItemLvInfo = lvInfo;
		foreach (var item in Adds<up_Item>("Item", 7, inven.transform))
		{
			item.ItemLv = Add<UILabel>("ItemLv", item.transform);
			item.ItemStarUseCount = Add<UILabel>("ItemStarUseCount", item.transform);
			item.ItemImgList = Add<UIButton>("ItemImg", item.transform);
			item.go_img_Hide = Go("img_Hide", item.transform);
			item.ItemBgList = Add<UISprite>("ItemBg", item.transform);
			item.img_Color = Add<UISprite>("img_Color", item.transform);
			inven.ItemList.Add(item);
		}
		u.sc_up_Inventroy = inven;

		u.go_UpgreadBarList = Gos("UpgreadBar", Info.InvenTypeCount, t);
		u.sc_UpgreadBar_Gun = Bars(u, u.go_UpgreadBarList[0]);
		u.sc_UpgreadBar_Armor = Bars(u, u.go_UpgreadBarList[2]);
		u.sc_UpgreadBar_Hammer = Bars(u, u.go_UpgreadBarList[3]);
		u.sc_UpgreadBar_Item = Bars(u, u.go_UpgreadBarList[4]);
		u.img_ItemColor = Adds<UISprite>("ItemColor", Info.EquipCount, t);

		var icons = Icons(t, holder.transform);
		u.sc_IconList = icons;

		u.tm_Star = Go("Star", t).transform;
		u.Label_StarCount = Add<UILabel>("Label_StarCount", u.tm_Star);
		u.Label_MoneyCount = Add<UILabel>("Label_MoneyCount", t);
		u.tm_ChrPosList = new[] { Go("ChrPos", t).transform };
		u.sc_MoveStar = Adds<MoveStar>("MoveStar", 3, t);
		foreach (var s in u.sc_MoveStar)
			s.go_Fx = Go("fx", s.transform);
		u.go_ScreenHide = Go("ScreenHide", t);
		u.Label_EquipItemStat0_List = Adds<UILabel>("EquipStat0", Info.EquipCount, t);
		u.Label_EquipItemStat1_List = Adds<UILabel>("EquipStat1", Info.EquipCount, t);
		u.Tuto_Upgread = Gos("Tuto", 3, t);

		var reset = Add<up_Reset>("up_Reset", t);
		reset.go_InvenList = Gos("Inven", 4, reset.transform);
		reset.img_CheckList = Adds<UISprite>("Check", 4, reset.transform);
		reset.img_ItemBgList = Adds<UISprite>("ItemBg", 4, reset.transform);
		reset.Label_UseStarList = Adds<UILabel>("UseStar", 4, reset.transform);
		reset.img_Btn_Bg = Adds<UISprite>("btn_Bg", 2, reset.transform);
		reset.Label_AdTime = Add<UILabel>("Label_AdTime", reset.transform);
		reset.Label_CashCount = Add<UILabel>("Label_CashCount", reset.transform);
		reset.Label_Price = Add<UILabel>("Label_Price", reset.transform);
		reset.go_TutoList = Gos("Tuto", 4, reset.transform);
		u.sc_up_Reset = reset;

		u.sc_up_DamagePlotter = Add<up_DamagePlotter>("up_DamagePlotter", t);
		u.sc_up_DamagePlotter.sc_followText_Time = Add<FollowText>("Time", u.sc_up_DamagePlotter.transform);
		u.sc_up_DamagePlotter.Label_Time = Add<UILabel>("Label_Time", u.sc_up_DamagePlotter.transform);

		var dummy = Add<up_Dummy>("up_Dummy", t);
		dummy.sc_Up_Manager = u;
		dummy.tm_PosList = Gos("Pos", 5, dummy.transform).Select(g => g.transform).ToArray();
		dummy.tm_ZombiePosList = Gos("ZombiePos", 2, dummy.transform).Select(g => g.transform).ToArray();
		foreach (var pos in dummy.tm_ZombiePosList)
			Gos("Point", 3, pos);
		var player = Go("Dummy_Chr01", dummy.transform);
		dummy.sc_ItemAttach = Add<ItemAttach>(player);
		dummy.sc_ItemAttach.Type = ItemAttach.TYPE.Dummy;
		dummy.sc_DummyPlayer = Unit<DummyPlayer>(player);
		dummy.go_DummyZombie = Gos("Dummy_Zombie", 5, dummy.transform);
		dummy.sc_DummyZombie = dummy.go_DummyZombie.Select(g => Unit<DummyZombie>(g)).ToArray();
		u.sc_Up_Dummy = dummy;

		U = u;
		root.SetActive(true);
	}

	// a unit with its animated model
	static T Unit<T>(GameObject _go) where T : UnitBase
	{
		var unit = Add<T>(_go);
		unit.sc_UnitAnimation = Add<UnitAnimation>("Model", _go.transform);
		unit.sc_UnitAnimation.sc_Ani = Add<Animator>(unit.sc_UnitAnimation.gameObject);
		return unit;
	}

	static up_UpgreadBar[] Bars(up_Manager _u, GameObject _parent)
	{
		return Enumerable.Range(0, 2).Select(i =>
		{
			var bar = Add<up_UpgreadBar>("Bar@" + i, _parent.transform);
			bar.sc_up_Manager = _u;
			bar.go_Fx = Go("fx", bar.transform);
			bar.Label_CurrentLv = Add<UILabel>("Label_CurrentLv", bar.transform);
			bar.Label_CurrentValue = Add<UILabel>("Label_CurrentValue", bar.transform);
			bar.Label_NextLv = Add<UILabel>("Label_NextLv", bar.transform);
			bar.Label_NextValue = Add<UILabel>("Label_NextValue", bar.transform);
			bar.Label_Price = Add<UILabel>("Label_Price", bar.transform);
			bar.go_btn_Upgread = Gos("btn_Upgread", 2, bar.transform);
			bar.Label_UpgreadName = Add<UILabel>("Label_UpgreadName", bar.transform);
			bar.img_UpgreadIcon = Add<UISprite>("img_UpgreadIcon", bar.transform);
			return bar;
		}).ToArray();
	}

	void OpenUpgread()
	{
		OpenMenu();
		UnityHost.RegisterScene("2_Upgread", BuildUpgread);
		M.btn_Upgread();
		UnityHost.RunFrames(2);
	}

	[Fact]
	public void Upgread_BuysLevelsWithStars_Equips_AndResetsForCash()
	{
		MapProgress(3, 0, 0, 30);
		Stars[0, 0] = 7; Stars[0, 1] = 7; Stars[0, 2] = 7;	// 9 stars
		Inventory[InvenKey(2, 1)] = "0/0/0/0/0";			// a second armour
		OpenUpgread();
		Assert.Equal("2_Upgread", UnityHost.ActiveScene);
		Assert.Equal("9 / 9", U.Label_StarCount.text);

		U.btn_UpgreadType_Gun0(Named("btn@2"));	// armour
		Assert.True(U.sc_up_Inventroy.gameObject.activeSelf);
		Assert.False(U.sc_up_Inventroy.ItemList[1].go_img_Hide.activeSelf);
		Assert.True(U.sc_up_Inventroy.ItemList[2].go_img_Hide.activeSelf);
		Assert.False(U.sc_up_Inventroy.ItemList[5].gameObject.activeSelf);
		var hp = U.sc_UpgreadBar_Armor[0];
		Assert.Equal("1", hp.Label_Price.text);

		hp.btn_Up();
		Assert.Equal("0/0/1/0/0", FileSaveLoad.Load_Inventory(0, 2, 0));
		Assert.Equal("8 / 9", U.Label_StarCount.text);
		Assert.Equal("2", hp.Label_Price.text);

		U.sc_up_Inventroy.btn_Click(Named("Item@1"));
		Assert.Equal("0/-1/1/0/-1", FileSaveLoad.Load_EquipInfo(0));

		U.btn_StarReset();
		Assert.True(U.sc_up_Reset.gameObject.activeSelf);
		Assert.Equal("1", U.sc_up_Reset.Label_UseStarList[1].text);
		U.sc_up_Reset.btn_Check(Named("Check@1"));
		U.sc_up_Reset.btn_Reset(Named("Reset@1"));

		Assert.False(U.sc_up_Reset.gameObject.activeSelf);
		Assert.Equal(10, GetBase(EnumList.BASEINFOTYPE.CashCount));
		Assert.Equal("0/0/0/0/0", FileSaveLoad.Load_Inventory(0, 2, 0));
		Assert.Equal("9 / 9", U.Label_StarCount.text);
		NoExceptions();
	}

	[Fact]
	public void ArmourUpgread_ReachesTheDummysArmour()
	{
		MapProgress(3, 0, 0, 0);
		Stars[0, 0] = 7;
		OpenUpgread();
		var dummy = U.sc_Up_Dummy.sc_DummyPlayer;
		U.btn_UpgreadType_Gun0(Named("btn@2"));
		Assert.Equal(Stat.GetArmorHp(0, 0), dummy.Hp);

		U.sc_UpgreadBar_Armor[0].btn_Up();

		Assert.Equal(Stat.GetArmorHp(0, 1), dummy.Hp);
		NoExceptions();
	}

	[Fact]
	public void Upgread_IsRefused_WithoutStars()
	{
		MapProgress(3, 0, 0, 0);
		OpenUpgread();
		Assert.Equal("0 / 0", U.Label_StarCount.text);

		U.btn_UpgreadType_Gun0(Named("btn@2"));
		U.sc_UpgreadBar_Armor[1].btn_Up();

		Assert.Equal("0/0/0/0/0", FileSaveLoad.Load_Inventory(0, 2, 0));
		NoExceptions();
	}

	[Fact]
	public void StarReset_CountsEachInventoryTypeOverItsOwnItems()
	{
		MapProgress(3, 0, 0, 0);
		Inventory[InvenKey(4, 2)] = "0/0/2/0/0";	// the last item: 5 + 10 stars
		Inventory[InvenKey(3, 4)] = "0/0/0/1/0";	// the last hammer: 2 stars
		OpenUpgread();

		U.btn_StarReset();

		Assert.Equal(new[] { "0", "0", "2", "15" }, U.sc_up_Reset.Label_UseStarList.Select(l => l.text));
		NoExceptions();
	}

	ui_StageBtn StageBtn(int _n) { return GameObject.Find("ngui_StageNum_" + _n).GetComponent<ui_StageBtn>(); }
	ui_StageBtn CutsceneBtn(int _n) { return GameObject.Find("ngui_CutScene_" + _n).GetComponent<ui_StageBtn>(); }
	static GameObject Named(string _name) { return new GameObject(_name); }

	void NoExceptions()
	{
		Assert.Empty(UnityHost.Exceptions);
	}
}

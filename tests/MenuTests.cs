using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;
using Object = UnityEngine.Object;

// Jobs 1 (menu map), 2 (gacha), 5 (upgrade scene): the game started from 0_Loading (example/Scenes) on saved progress.
public class MenuTests : EngineTest
{
	Menu M;
	up_Manager U;

	// a player's progress as the game saves it, written before the start (0_Loading makes the files missing here)
	static void Saved(int _maxStage, int _current, int _money, int _cash, int _cutscenes = -1)
	{
		// Sized by the enum, so every BASEINFOTYPE has a slot; the ones not set here stay 0.
		int[] info = new int[Enum.GetValues(typeof(EnumList.BASEINFOTYPE)).Length];
		info[(int)EnumList.BASEINFOTYPE.Max_0_Stage] = _maxStage;
		info[(int)EnumList.BASEINFOTYPE.Current_0_Stage] = _current;
		info[(int)EnumList.BASEINFOTYPE.Money_0] = _money;
		info[(int)EnumList.BASEINFOTYPE.CashCount] = _cash;
		// By default every cutscene up to the top stage counts as seen, e.g. cutscene stages 0 and
		// 3 with _maxStage 5 give 2. Pass _cutscenes to keep one unseen.
		info[(int)EnumList.BASEINFOTYPE.CtNum_0] = _cutscenes >= 0 ? _cutscenes : Scenes.CutsceneStages.Count(s => s <= _maxStage);
		FileSaveLoad.CreateSaveDir();
		FileSaveLoad.Save_ChrBaseInfo(FileSaveLoad.GetSaveString(info));
		FileSaveLoad.Save_TutoInfo(0, FileSaveLoad.GetSaveString(Enumerable.Repeat(1, 10).ToArray()));   // tutorials seen
	}

	// the star marks of level _lv's first stages (7: its three stars, 8: and the next level unlocked)
	static void Stars(int _lv, params int[] _marks)
	{
		// Pads the marks with zeros to ten, e.g. Stars(1, 4) saves 4 and nine 0s. More than ten
		// marks gives a negative array size and throws.
		FileSaveLoad.Save_StageStar(0, _lv, 0, FileSaveLoad.GetSaveString(_marks.Concat(new int[10 - _marks.Length]).ToArray()));
	}

	static void Item(int _type, int _item, params int[] _info) { FileSaveLoad.Save_Inventory(0, _type, _item, FileSaveLoad.GetSaveString(_info)); }

	void Open()
	{
		M = StartMenu();
	}

	void OpenUpgread()
	{
		Open();
		M.btn_Upgread();
		UnityHost.RunFrames(2);
		Assert.Equal("2_Upgread", UnityHost.ActiveScene);
		U = Object.FindObjectOfType<up_Manager>();
	}

	static ui_StageBtn CutsceneBtn(int _n) { return GameObject.Find("ngui_CutScene_" + _n).GetComponent<ui_StageBtn>(); }

	static List<int[]> Inventory()
	{
		// Rows of type, item, then the item's saved values, in a fixed order so that two snapshots
		// line up by index.
		var list = new List<int[]>();
		foreach (int type in new[] { 0, 2, 3, 4 })
			for (int item = 0; item < Info.GetInvenItemCount(type); item++)
				list.Add(new[] { type, item }.Concat(Manager.Instance.GetInventory(0, type, item)).ToArray());
		return list;
	}

	static int[] Changed(List<int[]> _before)
	{
		var after = Inventory();
		// Exactly one row may differ: no changed row, or two, fails the test.
		return Assert.Single(after.Where((a, i) => !a.SequenceEqual(_before[i])));
	}

	// ---- job 1: the map ----

	[Fact]
	public void Menu_ShowsSavedProgress_LockedStagesRefuse_StartsTheSelectedStage()
	{
		Saved(5, 2, 1234, 7);
		Stars(0, 8, 7);
		Stars(1, 4);
		Open();

		// The menu groups thousands with commas.
		Assert.Equal("1,234", M.Label_MoneyCount.text);
		Assert.Equal("7", M.Label_Cash.text);
		Assert.Equal("8 / 8", M.Label_StarCount.text);
		Assert.True(StageButton(2).go_Select.activeSelf);
		Assert.Equal("3", StageButton(2).Label_Num.text);
		Assert.False(StageButton(5).go_Lock.activeSelf);
		Assert.True(StageButton(6).go_Lock.activeSelf);
		Assert.True(StageButton(0).go_ClearLvList[0].activeSelf);
		Assert.False(StageButton(0).go_ClearLvList[1].activeSelf);

		// Stage 6 is past the top stage 5 and so locked: the click keeps stage 2.
		StageButton(6).OnClick();
		Assert.Equal(2, Manager.Instance.GetCurrentStageNum());
		StageButton(4).OnClick();
		Assert.Equal(4, Manager.Instance.GetCurrentStageNum());
		Assert.True(StageButton(4).go_Select.activeSelf);

		M.btn_Start();
		UnityHost.Frame();
		Assert.Equal("Stage_4", UnityHost.ActiveScene);
		Assert.Equal(4, Saved(EnumList.BASEINFOTYPE.Current_0_Stage));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Levels_OpenAfterThePreviousOne_LockOffPaysBonusMoney_EnoughForAnItemBox()
	{
		// Ten coins of BonusMoney bring this to exactly one box's price, so the box at the end
		// leaves 0. The "3,000" below holds only while Gacha_1_Price is 3000.
		int money = Info.Gacha_1_Price - Info.BonusMoney * 10;
		Saved(5, 0, money, 0);
		Stars(0, 8, 7);    // stage 0: level 0 cleared and unlocked; stage 1: its stars, not unlocked
		Open();
		M.btn_SelectLevel(M.sc_ui_MapInfo.go_ui_Level[1]);
		Assert.Equal(1, Base(EnumList.BASEINFOTYPE.StageLv_0));
		Assert.True(M.sc_ui_MapInfo.go_img_Select[1].activeSelf);
		M.btn_SelectLevel(M.sc_ui_MapInfo.go_ui_Level[2]);
		// Level 2 is refused because level 1 is not yet cleared.
		Assert.Equal(1, Base(EnumList.BASEINFOTYPE.StageLv_0));

		StageButton(1).OnClick();
		// Stage 1 has level 1's stars but not its unlock (mark 7), so selecting it falls back to
		// level 0 and level 1 is refused.
		Assert.Equal(0, Base(EnumList.BASEINFOTYPE.StageLv_0));
		Assert.True(M.sc_ui_MapInfo.go_img_LockOff[0].activeSelf);
		M.btn_SelectLevel(M.sc_ui_MapInfo.go_ui_Level[1]);
		Assert.Equal(0, Base(EnumList.BASEINFOTYPE.StageLv_0));

		Assert.False(M.go_alram_Gacha.activeSelf);
		M.btn_LockOff(M.sc_ui_MapInfo.go_img_LockOff[0]);
		// The count rises by the whole bonus at once; the label follows the coins as they land.
		Assert.Equal(Info.Gacha_1_Price, Base(EnumList.BASEINFOTYPE.Money_0));
		Assert.Equal(10, M.sc_MoveMoneyCtl.sc_ui_MoveMoneyList.Count(c => c.gameObject.activeSelf));
		Assert.Equal(8, Manager.Instance.GetStageStar(0, 0, 1));
		// The second field of the saved marks is stage 1's: 7 became 8.
		Assert.Equal("8", FileSaveLoad.Load_StageStar(0, 0, 0).Split('/')[1]);
		Assert.Equal(1, Base(EnumList.BASEINFOTYPE.StageLv_0));
		Assert.False(M.sc_ui_MapInfo.go_img_Lock[0].activeSelf);
		Assert.False(M.sc_ui_MapInfo.go_img_LockOff[0].activeSelf);

		UnityHost.RunSeconds(1.5f);    // the coins land, one BonusMoney each
		Assert.Equal("3,000", M.Label_MoneyCount.text);
		Assert.True(M.go_alram_Gacha.activeSelf);
		// The shake ends with the camera back on stage 1's mark, to three places.
		Assert.Equal(M.MeshStageNum[1].transform.position.x, M.sc_TouchCamera.transform.position.x, 3);    // the shake left the map
		M.btn_GetItemBox();
		Assert.Equal(0, Saved(EnumList.BASEINFOTYPE.Money_0));
		Assert.True(M.sc_gacha_Menu.gameObject.activeSelf);
		Assert.Empty(UnityHost.Exceptions);
	}

	static Vector3 OnScreen(Camera _camera, Transform _tm)
	{
		// Viewport to pixels, e.g. (0.5, 0.25) on a 1280×720 screen is (640, 180).
		Vector3 v = _camera.WorldToViewportPoint(_tm.position);
		return new Vector3(v.x * Screen.width, v.y * Screen.height, 0f);
	}

	[Fact]
	public void Map_ClickedMarkSelectsItsStage_DragMovesTheCamera_PanelsSlideAway()
	{
		Saved(5, 0, 0, 0);
		Open();
		UnityHost.MouseDown(OnScreen(M.MenuRay_Camera, M.MeshStageNum[3].transform));
		UnityHost.Frame();
		UnityHost.MouseUp();
		UnityHost.RunSeconds(1f);
		Assert.Equal(3, Manager.Instance.GetCurrentStageNum());
		Assert.Equal(M.MeshStageNum[3].transform.position.x, M.sc_TouchCamera.transform.position.x, 3);

		UnityHost.MouseDown(new Vector3(640f, 100f, 0f));    // the board below the marks
		UnityHost.Frame();
		// A 200 pixel drag to the left moves the camera right, past the selected mark.
		UnityHost.MouseMove(new Vector3(440f, 100f, 0f));
		UnityHost.RunSeconds(0.3f);
		Assert.True(M.sc_TouchCamera.transform.position.x > M.MeshStageNum[3].transform.position.x + 1f);
		// While dragging, the map info slides down off its place; after release it returns to
		// zero.
		Assert.True(M.sc_ui_MapInfo.transform.localPosition.y < 0f);
		UnityHost.MouseUp();
		UnityHost.RunSeconds(1.5f);
		Assert.Equal(Vector3.zero, M.sc_ui_MapInfo.transform.localPosition);
		UnityHost.MouseDown(new Vector3(640f, 100f, 0f));    // a flick: the camera glides on
		UnityHost.Frame();
		UnityHost.MouseMove(new Vector3(600f, 100f, 0f));
		UnityHost.Frame();
		UnityHost.MouseUp();
		UnityHost.RunSeconds(1.5f);
		// Where the flick's glide ended; a plain tap must not move the camera from here.
		float x = M.sc_TouchCamera.transform.position.x;
		UnityHost.MouseDown(new Vector3(640f, 100f, 0f));    // then a tap with no drag leaves it where it is
		UnityHost.Frame();
		UnityHost.MouseUp();
		UnityHost.RunSeconds(1f);
		Assert.Equal(x, M.sc_TouchCamera.transform.position.x, 3);

		UnityHost.MouseDown(OnScreen(M.MenuRay_Camera, M.MeshCutsceneNum[0].transform));
		UnityHost.Frame();
		UnityHost.MouseUp();
		Assert.True(M.sc_ct_CutsceneList.go_CutsceneList[0].activeSelf);
		Assert.Equal(0, Manager.Instance.GetCurrentStageNum());
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Cutscene_MustBeWatched_BeforeItsStageOpens()
	{
		int stage = Scenes.CutsceneStages[1];
		// The top stage reaches the cutscene's stage, but only cutscene 0 counts as seen, so the
		// stage stays locked.
		Saved(stage, 1, 0, 0, 1);    // cutscene 1 not seen
		Open();
		Assert.True(StageButton(stage).go_Lock.activeSelf);
		StageButton(stage).OnClick();
		Assert.Equal(1, Manager.Instance.GetCurrentStageNum());

		CutsceneBtn(1).OnClick();
		Assert.True(M.sc_ct_CutsceneList.go_CutsceneList[1].activeSelf);
		Assert.False(M.go_ui_Menu.activeSelf);
		// Opening the cutscene saves it as seen at once, before it has played.
		Assert.Equal(2, Saved(EnumList.BASEINFOTYPE.CtNum_0));
		Assert.False(M.go_btn_Cutscene[1].activeSelf);
		UnityHost.RunSeconds(M.sc_ct_CutsceneList.ShowTime);   // played: its close button
		Assert.True(M.go_btn_Cutscene[1].activeSelf);
		Assert.False(M.go_btn_Cutscene[2].activeSelf);

		M.btn_SceneClose();
		Assert.False(M.sc_ct_CutsceneList.gameObject.activeSelf);
		Assert.True(M.go_ui_Menu.activeSelf);
		// Closing it selects the stage it unlocked.
		Assert.Equal(stage, Manager.Instance.GetCurrentStageNum());
		Assert.True(StageButton(stage).go_Select.activeSelf);
		Assert.False(StageButton(stage).go_Lock.activeSelf);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void FirstRun_ShowsTheOpeningCutscene_ThenTheStageTutorial()
	{
		// No save is written, so the start runs as a first run.
		Open();
		Assert.True(M.sc_ct_CutsceneList.go_CutsceneList[0].activeSelf);
		Assert.False(M.sc_ui_MapInfo.gameObject.activeSelf);
		Assert.False(M.go_GetItemBox.activeSelf);
		Assert.False(M.go_alram_Gacha.activeSelf);
		Assert.Equal(1, Manager.Instance.GetMaxCutsceneNum());

		M.btn_SceneClose();
		Assert.True(M.go_TutoList[4].activeSelf);
		M.Tuto_SelectStage(M.go_TutoList[4]);
		Assert.True(M.go_TutoList[1].activeSelf);
		Assert.True(M.sc_ui_MapInfo.gameObject.activeSelf);
		Assert.True(FileSaveLoad.GetTuto(EnumList.TUTOLIST.StageSelect0));
		Assert.Empty(UnityHost.Exceptions);
	}

	// ---- job 2: gacha ----

	[Fact]
	public void Gacha_TakesTheMoney_ShowsTheItem_RefusedWithoutMoney()
	{
		// One short of two prices: the first box is paid and the second refused.
		int money = Info.Gacha_1_Price * 2 - 1;
		Saved(5, 0, money, 0);
		Open();
		Assert.True(M.go_GetItemBox.activeSelf);
		Assert.True(M.go_alram_Gacha.activeSelf);
		var before = Inventory();

		M.btn_GetItemBox();
		Assert.Equal(money - Info.Gacha_1_Price, Saved(EnumList.BASEINFOTYPE.Money_0));
		Assert.True(M.sc_gacha_Menu.gameObject.activeSelf);
		Assert.False(M.go_ui_Menu.activeSelf);
		int[] item = Changed(before);
		Assert.Equal(Info.GetItemImgName((EnumList.EQUIPWEAPON)item[0], item[1]), M.sc_gacha_Menu.sc_gacha_ShowItemBar.img_Item.spriteName);

		UnityHost.RunSeconds(3);
		Assert.True(M.sc_gacha_Menu.go_btn_Close.activeSelf);
		M.btn_GachaClose();
		Assert.True(M.go_ui_Menu.activeSelf);
		Assert.False(M.go_alram_Gacha.activeSelf);

		before = Inventory();
		M.btn_GetItemBox();    // short of the price
		// The live count, not the file: a refused box changes neither.
		Assert.Equal(money - Info.Gacha_1_Price, Base(EnumList.BASEINFOTYPE.Money_0));
		Assert.False(M.sc_gacha_Menu.gameObject.activeSelf);
		Assert.Equal(before, Inventory());
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void GachaExpPopup_SellsOneExpForCash_OnlyWhenAffordable()
	{
		Saved(5, 0, 5000, 7);
		for (int type = 0; type < Info.InvenTypeCount; type++)
			for (int item = 0; item < Info.GetInvenItemCount(type); item++)
				Item(type, item, 2, 0, 0, 0, 0);
		Open();
		var before = Inventory();
		M.btn_GetItemBox();
		int[] drawn = Changed(before);
		// Skips the type and item columns.
		Assert.Equal(new[] { 2, 1 }, drawn.Skip(2).Take(2));    // lv 2, exp 1
		gacha_CashExp popup = M.sc_gacha_Menu.sc_gacha_ShowItemBar.sc_gacha_CashExp;
		Assert.False(popup.gameObject.activeSelf);

		UnityHost.RunSeconds(3);
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("5", popup.Label_Price.text);
		popup.btn_Buy();
		// 7 cash less the price 5 leaves 2.
		Assert.Equal(2, Saved(EnumList.BASEINFOTYPE.CashCount));
		int[] after = Manager.Instance.GetInventory(0, drawn[0], drawn[1]);
		Assert.True(after[1] == 2 || after[0] == 3);    // one more exp, or the level it completed

		// 2 cash is short of the price 5, so nothing changes.
		popup.btn_Buy();
		Assert.Equal(2, Base(EnumList.BASEINFOTYPE.CashCount));
		Assert.Equal(after, Manager.Instance.GetInventory(0, drawn[0], drawn[1]));
		Assert.Empty(UnityHost.Exceptions);
	}

	// ---- job 5: the upgrade scene ----

	[Fact]
	public void Upgread_BuysLevelsWithStars_UntilTheyRunOut_Equips_ResetsForCash()
	{
		Saved(3, 0, 0, 30);
		Stars(0, 7);    // 3 stars
		Item(2, 1, 0, 0, 0, 0, 0);    // a second armour
		Item(3, 4, 1, 0, 0, 0, 0);    // the last hammer at level 2: its bonus in percent
		OpenUpgread();
		Assert.Equal("3 / 3", U.Label_StarCount.text);
		Assert.Equal(0.14f, InGameInfo.GetChr0_HammerStat(4)[2], 3);

		U.btn_UpgreadType_Gun0(U.tm_UpgreadTypeBtnList[2].gameObject);    // armour
		up_Inventory inven = U.sc_up_Inventroy;
		Assert.True(inven.gameObject.activeSelf);
		Assert.False(inven.ItemList[1].go_img_Hide.activeSelf);
		Assert.True(inven.ItemList[2].go_img_Hide.activeSelf);
		Assert.False(inven.ItemList[5].gameObject.activeSelf);
		up_UpgreadBar hp = U.sc_UpgreadBar_Armor[0];
		DummyPlayer dummy = U.sc_Up_Dummy.sc_DummyPlayer;
		Assert.Equal(Stat.GetArmorHp(0, 0), dummy.Hp);
		// Each level costs one star more than the last: 1 + 2 uses all 3 stars, so the third press
		// is refused.
		Assert.Equal("1", hp.Label_Price.text);

		hp.btn_Up();
		// The third field of armour 0 counts its levels.
		Assert.Equal("0/0/1/0/0", FileSaveLoad.Load_Inventory(0, 2, 0));
		Assert.Equal(Stat.GetArmorHp(0, 1), dummy.Hp);    // the armour reaches the dummy
		Assert.Equal("2", hp.Label_Price.text);
		hp.btn_Up();
		Assert.Equal("0 / 3", U.Label_StarCount.text);
		hp.btn_Up();    // no stars left
		Assert.Equal("0/0/2/0/0", FileSaveLoad.Load_Inventory(0, 2, 0));

		inven.btn_Click(inven.ItemList[1].gameObject);
		// Slots are gun, second gun, armour, hammer, item, and -1 is empty. The armour slot now
		// holds item 1.
		Assert.Equal("0/-1/1/0/-1", FileSaveLoad.Load_EquipInfo(0));

		U.btn_StarReset();
		Assert.Equal("3", U.sc_up_Reset.Label_UseStarList[1].text);
		U.sc_up_Reset.btn_Check(U.sc_up_Reset.img_CheckList[1].gameObject);
		U.sc_up_Reset.btn_Reset(U.sc_up_Reset.img_Btn_Bg[1].gameObject);
		Assert.False(U.sc_up_Reset.gameObject.activeSelf);
		// 30 cash less the reset's 20.
		Assert.Equal(10, Base(EnumList.BASEINFOTYPE.CashCount));
		Assert.Equal("0/0/0/0/0", FileSaveLoad.Load_Inventory(0, 2, 0));
		Assert.Equal("3 / 3", U.Label_StarCount.text);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void StarReset_CountsEachInventoryTypeOverItsOwnItems_TheAdRestartsItsTimer()
	{
		Saved(3, 0, 0, 0);
		Item(4, 2, 0, 0, 2, 0, 0);    // the last item: 5 + 10 stars
		Item(3, 4, 0, 0, 0, 1, 0);    // the last hammer: 2 stars
		csKey.AddVideoTime(Info.AD_VideoTime_Reset);    // play time enough for the ad
		OpenUpgread();

		U.btn_StarReset();
		// There is one entry for each of the types 0, 2, 3, 4: guns and armour 0, hammers 2, items
		// 5 + 10.
		Assert.Equal(new[] { "0", "0", "2", "15" }, U.sc_up_Reset.Label_UseStarList.Select(l => l.text));
		UnityHost.RunSeconds(3f);
		U.sc_up_Reset.btn_Check(U.sc_up_Reset.img_CheckList[3].gameObject);
		// Button 0 is the ad; the popup closes a frame after it.
		U.sc_up_Reset.btn_Reset(U.sc_up_Reset.img_Btn_Bg[0].gameObject);
		UnityHost.Frame();
		Assert.False(U.sc_up_Reset.gameObject.activeSelf);    // reset after the ad
		// The reset timer plus the added time is under 1 s, so it started again from 0.
		Assert.True(csKey.GetVideoTime(csKey.VIDETIMELIST.StartReset) + Manager.Instance.GetAddVideoTime() < 1f);   // the next ad waits its full time
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void StarReset_CheckedThroughItsTutorialBubble_ChargesThePriceOfTheStars()
	{
		Saved(3, 0, 0, 40);
		FileSaveLoad.SetTuto(EnumList.TUTOLIST.Reset, false);
		Item(4, 0, 0, 0, 5, 0, 0);    // 10 + 20 + .. + 50 stars: the price 30
		OpenUpgread();
		U.btn_StarReset();
		GameObject bubble = U.sc_up_Reset.go_TutoList[3];
		Assert.True(bubble.activeSelf);
		U.sc_up_Reset.btn_ShowTuto(bubble);
		Assert.Equal("30", U.sc_up_Reset.Label_Price.text);
		U.sc_up_Reset.btn_Reset(U.sc_up_Reset.img_Btn_Bg[1].gameObject);
		// 40 cash less the price 30.
		Assert.Equal(10, Base(EnumList.BASEINFOTYPE.CashCount));
	}
}

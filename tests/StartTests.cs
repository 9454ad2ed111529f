/*
 * Drives the game from its loading scene through the menu the way a player would. One test checks
 * the saves a first start writes and the menu it opens on. Another checks that a reset comes back
 * to the menu with one Manager and the saved money. A third plays the first stage to its end,
 * returns to the menu and goes on to the upgrade scene. Each test begins with StartMenu and ends
 * by asserting that the engine caught no exceptions.
 */
using UnityEngine;
using Xunit;
using static Program;

// Job 1's start (scene 0_Loading) and the whole way a player goes: menu -> stage -> back -> upgrade scene.
public class StartTests : EngineTest
{
	[Fact]
	public void FreshInstall_MakesTheSavesAndReachesTheMenu()
	{
		// This check comes before StartMenu, so it proves that the start itself writes the
		// base-info save.
		Assert.False(FileSaveLoad.GetFileExists_ChrBaseInfo());

		Menu menu = StartMenu();

		Assert.Equal("1_Menu", UnityHost.ActiveScene);
		Assert.True(FileSaveLoad.GetFileExists_ChrBaseInfo());
		Assert.True(FileSaveLoad.GetFileExists_TutoInfo(0));
		Assert.True(FileSaveLoad.GetFileExists_ItemInfo(0));
		Assert.True(FileSaveLoad.GetFileExists_Inventory(0, 4, 2));
		Assert.True(FileSaveLoad.GetFileExists_StageStar(0, Info.StageLvCount - 1, Info.StageBlockCount - 1));
		// Inventory entries hold the item index when owned and -1 when not, so 0 and -1 tell the
		// two guns apart.
		Assert.Equal(0, Manager.Instance.GetInventory(0, 0, 0)[0]);     // the first gun is owned
		Assert.Equal(-1, Manager.Instance.GetInventory(0, 0, 1)[0]);    // the second is not
		Assert.Equal("0 / 0", menu.Label_StarCount.text);
		Assert.Equal("0", menu.Label_MoneyCount.text);
		Assert.Equal("0", menu.Label_Cash.text);
		Assert.True(menu.sc_ct_CutsceneList.gameObject.activeSelf);    // a first start opens with the first cutscene
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void GameReset_StartsAgainFromLoadingWithTheSaves()
	{
		StartMenu();
		Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0, 50);
		Manager.Instance.Save_BaseInfo();

		Manager.Instance.btn_GameReset();
		UnityHost.RunSeconds(1f);

		Assert.Equal("1_Menu", UnityHost.ActiveScene);
		// Exactly one Manager after the reset's reload shows that going back through loading does
		// not leave a second instance behind.
		Assert.Single(Object.FindObjectsOfType<Manager>());
		// The 50 comes from the save made before the reset, not from memory.
		Assert.Equal("50", Object.FindObjectOfType<Menu>().Label_MoneyCount.text);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Player_PlaysTheFirstStageToItsEndAndGoesBackToTheMenu()
	{
		Menu menu = StartMenu();
		menu.btn_SceneClose();
		StageButton(0).OnClick();
		menu.btn_Start();
		UnityHost.RunSeconds(1f);

		Assert.Equal("Stage_0", UnityHost.ActiveScene);
		Assert.Equal(EnumList.MENU.GamePlay, Manager.Instance.GetMode());
		Assert.Equal("1", Manager.Instance.sc_Ui_InGameInfo.Label_StageNum.text);

		// Fight is given an empty per-line callback; the mode check after it expects the stage to
		// have ended as complete.
		Fight(_line => { });
		Assert.Equal(EnumList.MENU.StageComplete, Manager.Instance.GetMode());
		Assert.Equal(1, Manager.Instance.GetMaxStageNum());

		// The stage-complete screen is waited out before its menu button is pressed.
		UnityHost.RunSeconds(3f);
		Manager.Instance.sc_StageComplete.btn_GoMenu();
		UnityHost.RunSeconds(1f);
		Assert.Equal("1_Menu", UnityHost.ActiveScene);
		Assert.Equal(EnumList.MENU.Map, Manager.Instance.GetMode());
		Assert.Equal("3 / 3", Object.FindObjectOfType<Menu>().Label_StarCount.text);    // the three stars of the stage run

		Object.FindObjectOfType<Menu>().btn_Upgread();
		UnityHost.RunSeconds(1f);
		Assert.Equal("2_Upgread", UnityHost.ActiveScene);
		Assert.Empty(UnityHost.Exceptions);
	}
}

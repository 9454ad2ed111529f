/*
 * Tests the store, restoring purchases, the review prompt, both money multipliers on the
 * stage-complete screen, and receipt checking. Every test starts unpaid and unverified: the
 * constructor resets BillingService, registers the scenes, clears the shared receipt server's
 * verdict and points the receipt URL variable at that server. Buy presses a product button found
 * by its name and then runs one frame. CompleteStage plays stage 0 by holding D until the mode
 * leaves GamePlay, so the multiplier tests begin on the stage-complete screen. ReceiptLog captures
 * Console output and pumps frames until enough verdicts are logged or ten seconds pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;
using Object = UnityEngine.Object;

// Jobs 3 (store through InAppPurchaser and the billing stand-in), 4 (review prompt, rewarded ad) and 19 (receipt check).
public class StoreTests : EngineTest
{
	// paid purchases post their receipts here
	static readonly ReceiptServer Server = new ReceiptServer(0);

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test.
	/// </summary>
	public StoreTests()
	{
		BillingService.Reset();
		Scenes.Register();
		// Server is static and shared across tests, so its verdict is set back to false each time.
		Server.Verified = false;
		Environment.SetEnvironmentVariable("DEADRAIN_RECEIPT_URL", Server.Url);
	}

	static void SetBase(EnumList.BASEINFOTYPE _type, int _value)
	{
		// Save_BaseInfo follows each set, so the value is on disk and not only in Manager's
		// memory.
		Manager.Instance.SetBaseInfo(_type, _value);
		Manager.Instance.Save_BaseInfo();
	}

	// the store's button of product _n (its name's number after '@')
	static void Buy(Store_Main _store, int _n)
	{
		// The true argument includes inactive children, so a button under a hidden list is still
		// found; First throws if no button has that name.
		_store.btn_Buy(_store.GetComponentsInChildren<Transform>(true).First(t => t.name == "btn_Buy@" + _n).gameObject);
		UnityHost.Frame();
	}

	[Fact]
	public void Store_UnpaidPurchase_LeavesMoneyAndCash_HidesTheLoading()
	{
		Menu menu = StartMenu();
		SetBase(EnumList.BASEINFOTYPE.Money_0, 1500);
		SetBase(EnumList.BASEINFOTYPE.CashCount, 7);
		menu.btn_StoreOpen();
		Store_Main store = menu.sc_Store_Main;
		Assert.False(store.go_Loading.activeSelf);

		Buy(store, 0);
		Assert.False(store.go_Loading.activeSelf);

		// AnswerPaid is never set to true here, so neither the saved nor the shown money or cash
		// changes.
		Assert.Equal(1500, Saved(EnumList.BASEINFOTYPE.Money_0));
		Assert.Equal(7, Saved(EnumList.BASEINFOTYPE.CashCount));
		Assert.Equal("1,500", store.Label_Money.text);
		Assert.Equal("7", store.Label_Cash.text);
		menu.btn_StoreClose();
		Assert.False(store.gameObject.activeSelf);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Store_PaidPurchases_GiveWhatTheProductNames_Saved()
	{
		Menu menu = StartMenu();
		SetBase(EnumList.BASEINFOTYPE.Money_0, 1500);
		menu.btn_StoreOpen();
		Store_Main store = menu.sc_Store_Main;
		Assert.True(store.go_BuyList[0].activeSelf);
		BillingService.AnswerPaid = true;

		Buy(store, 0);
		Buy(store, 3);
		Buy(store, 4);

		Assert.False(store.go_Loading.activeSelf);
		// From 1500 to 11500: the three products together add 10000 money and 60 cash, and set
		// AllStageLv to 1.
		Assert.Equal(11500, Saved(EnumList.BASEINFOTYPE.Money_0));
		Assert.Equal(60, Saved(EnumList.BASEINFOTYPE.CashCount));
		Assert.Equal(1, Saved(EnumList.BASEINFOTYPE.AllStageLv));
		Assert.Equal("11,500", store.Label_Money.text);
		Assert.False(store.go_BuyList[0].activeSelf);   // the unlock is sold once
		Assert.True(store.go_BuyList[1].activeSelf);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Store_Restore_GivesBackTheOwnedUnlockOnly()
	{
		Menu menu = StartMenu();
		Store_Main store = menu.sc_Store_Main;
		menu.btn_StoreOpen();
		store.btn_RestorePurchase();
		Assert.Equal(0, Saved(EnumList.BASEINFOTYPE.AllStageLv));   // nothing bought, nothing restored

		BillingService.AnswerPaid = true;
		menu.btn_StoreOpen();
		Buy(store, 4);
		Buy(store, 2);
		// a new install: the saves are gone, the store account remains
		SetBase(EnumList.BASEINFOTYPE.AllStageLv, 0);
		// Cash is zeroed as well, so the restore can be seen to leave it at 0.
		SetBase(EnumList.BASEINFOTYPE.CashCount, 0);

		menu.btn_StoreOpen();
		store.btn_RestorePurchase();

		Assert.Equal(1, Saved(EnumList.BASEINFOTYPE.AllStageLv));
		Assert.Equal(0, Saved(EnumList.BASEINFOTYPE.CashCount));   // cash is used up, not restored
		Assert.False(store.gameObject.activeSelf);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void ReviewPrompt_AfterTheEleventhMenuVisit_OpensTheStoreOnce()
	{
		StartMenu();
		SetBase(EnumList.BASEINFOTYPE.Max_0_Stage, 7);
		// With REVIEWNUM at 10, the first menu load below keeps the prompt hidden and the second
		// one shows it.
		csKey.SetInt("REVIEWNUM", 10);
		UnityHost.LoadScene("1_Menu");
		UnityHost.Frame();
		Assert.False(Object.FindObjectOfType<Menu>().sc_Menu_Review.gameObject.activeSelf);

		UnityHost.LoadScene("1_Menu");
		UnityHost.Frame();
		Menu_Review review = Object.FindObjectOfType<Menu>().sc_Menu_Review;
		Assert.True(review.gameObject.activeSelf);
		review.btn_Review();

		// OpenedURLs records every page opened; exactly one store page is expected from the
		// button.
		Assert.Equal(new[] { "market://details?id=com.VelveTec.DeadRain" }, Application.OpenedURLs);
		Assert.False(review.gameObject.activeSelf);
		Assert.True(review.go_EffectCamera.activeSelf);
		UnityHost.LoadScene("1_Menu");
		UnityHost.Frame();
		// A third load after reviewing keeps the prompt hidden, so it is shown once.
		Assert.False(Object.FindObjectOfType<Menu>().sc_Menu_Review.gameObject.activeSelf);
		Assert.Empty(UnityHost.Exceptions);
	}

	// the first stage played to its end with 100 money picked up; the video ad unlocked by 7 minutes of play
	static StageComplete CompleteStage(int _cash)
	{
		Menu menu = StartMenu();
		SetBase(EnumList.BASEINFOTYPE.Money_0, 100);
		SetBase(EnumList.BASEINFOTYPE.CashCount, _cash);
		// Video time past AD_VideoTime_MoneyMul unlocks the ad button, which RewardedAd checks
		// through go_VideoLock.
		csKey.AddVideoTime(Info.AD_VideoTime_MoneyMul + 1);
		menu.btn_SceneClose();
		StageButton(0).OnClick();
		menu.btn_Start();
		UnityHost.RunSeconds(1f);
		// The multiplier screens count from these 100 obtained money: 100 plus the 400 paid gives
		// the label's 500.
		Manager.Instance.AddObtainMoney(EnumList.BASEINFOTYPE.Money_0, 100);
		UnityHost.KeyDown(KeyCode.D);
		// The cap is 60 * 30 = 1800 frames; the loop stops as soon as the mode is no longer
		// GamePlay.
		for (int i = 0; i < 60 * 30 && Manager.Instance.GetMode() == EnumList.MENU.GamePlay; i++)
			UnityHost.Frame();
		UnityHost.KeyUp(KeyCode.D);
		Assert.Equal(EnumList.MENU.StageComplete, Manager.Instance.GetMode());
		UnityHost.RunSeconds(3f);
		return Manager.Instance.sc_StageComplete;
	}

	[Fact]
	public void RewardedAd_MoneyMultiplierPaysOutAfterTheAd()
	{
		StageComplete sc = CompleteStage(0);
		int money = Base(EnumList.BASEINFOTYPE.Money_0);
		Assert.False(sc.go_VideoLock.activeSelf);

		sc.btn_MoneyMul(sc.go_MoneyMul.transform.Find("btn_MoneyMul@0").gameObject);
		// Until the next frame the ad has not finished, so the money is unchanged.
		Assert.Equal(money, Base(EnumList.BASEINFOTYPE.Money_0));   // the ad is playing
		UnityHost.Frame();
		Assert.Equal(money + 400, Saved(EnumList.BASEINFOTYPE.Money_0));

		UnityHost.RunSeconds(1.5f);
		Assert.Equal("500", sc.Label_GetMoney.text);
		Assert.True(sc.go_btn_GoMenu.activeSelf);
		sc.btn_GoMenu();
		UnityHost.Frame();
		Assert.False(sc.gameObject.activeSelf);    // hidden with the play UI, not left open over the next stage
		Assert.Empty(UnityHost.Exceptions);
	}

	[Theory]
	[InlineData(7, 7, 0)]
	[InlineData(12, 2, 400)]
	public void CashMultiplier_TakesTenCash_CountsUp_NeverBelowZero(int _cash, int _cashAfter, int _paid)
	{
		// With 7 cash, below the 10 needed, nothing is taken or paid and the label stays at 100.
		// With 12 cash, ten are taken, leaving 2, and 400 is paid, so the label counts to 500.
		StageComplete sc = CompleteStage(_cash);
		int money = Base(EnumList.BASEINFOTYPE.Money_0);

		sc.btn_MoneyMul(sc.go_MoneyMul.transform.Find("btn_MoneyMul@1").gameObject);

		Assert.Equal(_cashAfter, Base(EnumList.BASEINFOTYPE.CashCount));
		Assert.Equal(money + _paid, Saved(EnumList.BASEINFOTYPE.Money_0));
		UnityHost.RunSeconds(1.5f);
		Assert.Equal((100 + _paid).ToString(), sc.Label_GetMoney.text);   // counted to its end, the menu button back
		Assert.True(sc.go_btn_GoMenu.activeSelf);
		Assert.Empty(UnityHost.Exceptions);
	}

	// _post makes Web post; the stand-in server answers; Web logs each verdict (_count of them)
	static string ReceiptLog(bool _verified, Action _post, int _count)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Server.Verified = _verified;
		try
		{
			Console.SetOut(log);
			_post();
			Stopwatch wall = Stopwatch.StartNew();
			// Splitting on the marker gives one more piece than there are verdicts, so the loop
			// ends once _count verdicts are logged; with _count 2 it stops at three pieces.
			while (log.ToString().Split("Receipt :").Length <= _count && wall.Elapsed.TotalSeconds < 10)
			{
				UnityHost.Frame();
				// The sleep gives the request time to be answered between frames.
				System.Threading.Thread.Sleep(5);
			}
		}
		finally
		{
			// finally restores Console output even when _post or a frame throws.
			Console.SetOut(console);
		}
		return log.ToString();
	}

	[Fact]
	public void ReceiptCheck_LogsTheServersVerdict_APaidPurchasePostsItsReceipt()
	{
		// Touching Web.Instance creates Web, whose own sample post is answered X while the server
		// rejects.
		Assert.Contains("Receipt : X", ReceiptLog(false, () => Assert.NotNull(Web.Instance), 1));
		// The reset lets the second run create a fresh Web, which posts its own sample again.
		UnityHost.Reset();
		// Web's own sample at its Start, and the purchase's receipt
		string log = ReceiptLog(true, () => { Menu menu = StartMenu(); BillingService.AnswerPaid = true; Buy(menu.sc_Store_Main, 2); }, 2);
		// Three pieces mean two O verdicts: the sample's and the purchase's.
		Assert.Equal(3, log.Split("Receipt : O").Length);
		Assert.Empty(UnityHost.Exceptions);
	}
}

/*
 * Stage-clear panel. Show saves the stage stars, resets the panel and starts a timed reveal that
 * Update advances one step at a time: three stars with effects, then the menu button, then
 * GameStop. Alongside it, Update counts the earned money up on a label, tracks the ad cooldown for
 * the multiplier button, and animates the multiplied total. The multiplier is paid by a rewarded
 * ad once the cooldown has passed, or by 10 cash. Either way it adds four times the stage money.
 */
using UnityEngine;

public class StageComplete : MonoBehaviour {

	bool bStop = false;
	/// <summary>
	/// Delay in seconds before each of the five reveal steps, indexed by ShowNum.
	/// </summary>
	float[] ShowTime = new float[]{.3f, .2f, .2f, .5f, .5f};
	float OpenTime = 0f;
	int ShowNum = 0;
	/// <summary>
	/// Earned flags per star, read by the reveal steps.
	/// </summary>
	bool[] ShowState;

	public GameObject[] go_Star;
	public GameObject go_btn_GoMenu;
	public GameObject go_fx_GetStar;
	public GameObject go_NewItem;
	public GameObject go_MoneyMul;
	public UILabel Label_GetMoney;
	public UILabel Label_VideoTime;
	public UISprite img_Video;
	public GameObject go_VideoLock;
	public GameObject[] go_btn_Lock;
	public Transform tm_Cash;
	public UILabel Label_CashCount;
	public GameObject go_fx_Money;
	public GameObject go_fx_BtnMoneyMul;

	ObjectShake sc_ObjectShake = new ObjectShake();

	int CashCount = 0;

	float MoneyTime = 0f;
	int EndMoney = 0;

	bool bVideoTime = false;
	/// <summary>
	/// Elapsed cooldown seconds read from csKey, added to the Manager's extra time before comparing
	/// with the limit.
	/// </summary>
	int VIdeoTime = 0;

	bool bMoneyMul = false;
	int MoneyMulValue = 0;
	float MoneyMulTime = 0f;

	void OnEnable()
	{
	}

	public void Show()
	{
		go_MoneyMul.SetActive (true);	//V2.3: money 보상 시스템
		// Saved before GetCurrentStageStar reads the stars back.
		Manager.Instance.Save_StageStar ();
		Init ();
		gameObject.SetActive (true);
		var _starNum = Manager.Instance.GetCurrentStageStar ();
		// Replaces the blank array Init made, so it has to follow Init.
		ShowState = Info.GetStar_bool (_starNum);
		NewItem_Check ();

		Money_Init ();
		CashCount_Update ();
		ui_btn_VideoMoneyMul_Update ();
	}

	void NewItem_Check()
	{
		// Only stage 8 for player 0 grants the item at (0,4,0), and only when its first value is
		// negative; every other case hides the badge.
		if (Manager.Instance.GetCurrentStageNum () == 8) {
			var _inventoryItem =	Manager.Instance.GetInventory (0, 4, 0);
			if (Manager.Instance.GetPlayerNum () == 0 && _inventoryItem[0] < 0 ) {
				Manager.Instance.SetExpInventoryItem ( 0,4 ,0 , 0, 0);
				go_NewItem.SetActive (true);
			} else {
				go_NewItem.SetActive (false);
			}
		} else {
			go_NewItem.SetActive (false);
		}
	}
	void Init()
	{
		bStop = false;
		ShowNum = 0;
		OpenTime = 0f;

		ShowState = new bool[ShowTime.Length];
		for (int i = 0; i < ShowTime.Length; i++) {
			ShowState [i] = false;
		}

		for (int j = 0; j < go_Star.Length; j++) {
			go_Star [j].SetActive (false);
		}
		go_btn_GoMenu.SetActive (false);

		ShowMoneyMul_Lock ();

		bMoneyMul = false;
	}

	// Update is called once per frame
	void Update () {
		sc_ObjectShake.run_CameraShake ();

		///////////////////////////
		if (bVideoTime)
			Label_VideoTime.text = GetVideoTime ();

		ShowObtainMoney ();
		AddVideoTiem_Update ();
		run_MoneyMul_Update ();
		// Once every step has run, only the reveal stops; the money and ad updates above keep
		// running.
		if (bStop)
			return;


		OpenTime += RealTime.deltaTime;
		// Each step waits its own delay: the first star after 0.3 s, the next two after 0.2 s
		// each, then the menu button and the stop after 0.5 s each.
		if (OpenTime > ShowTime[ShowNum]) {
			Show(ShowNum, true);
			OpenTime = 0f;
			ShowNum++;
			if (ShowNum >= ShowTime.Length)	// 전부 띄우면
				bStop = true;
		}
	}
	void AddVideoTiem_Update()
	{
		// Unlocks the ad button once the stored elapsed time plus the Manager's added time exceeds
		// the limit.
		if(bVideoTime && Manager.Instance.GetAddVideoTime() + VIdeoTime > Info.AD_VideoTime_MoneyMul )
		{
			bVideoTime = false;
			Label_VideoTime.text = string.Empty;//비디오락이 붙으전에 시간 텍스트 없애야 한다.
			go_VideoLock.SetActive (false);
		}
	}

	void Money_Init()
	{
		go_fx_Money.SetActive (false);
		MoneyTime = 0f;
		Label_GetMoney.text = "0";
		EndMoney = Manager.Instance.GetObtatinMoney (EnumList.BASEINFOTYPE.Money_0);
	}

	void CashCount_Update()
	{
		CashCount = Manager.Instance.GetBaseInfo (EnumList.BASEINFOTYPE.CashCount);
		Label_CashCount.text = CashCount.ToString ();
	}

	void ShowObtainMoney()
	{
		MoneyTime += Time.deltaTime;
		// Counts from 0 to EndMoney over the first second of scaled time; testing the previous
		// frame's time allows one update past 1 s, where Lerp clamps to EndMoney. With 200 earned,
		// 0.5 s shows 100.
		if (MoneyTime - Time.deltaTime <= 1f) {
			Label_GetMoney.text = ((int)Mathf.Lerp( 0f, ( float )EndMoney, MoneyTime )).ToString();
		}
	}

	void ui_btn_VideoMoneyMul_Update()
	{
		go_fx_BtnMoneyMul.SetActive (false);
		// The timer is saved before the cooldown is read; above the limit the button is usable,
		// otherwise the lock and countdown show.
		Manager.Instance.SaveAddVideTime ();//비디오 타이머 올림
		VIdeoTime = csKey.GetVideoTime( csKey.VIDETIMELIST.MoneyMul );
		if (VIdeoTime > Info.AD_VideoTime_MoneyMul) {
			go_VideoLock.SetActive (false);
			Label_VideoTime.text = string.Empty;
			bVideoTime = false;

		} else {
			bVideoTime = true;
			Label_VideoTime.text = GetVideoTime ();
			go_VideoLock.SetActive (true);
		}
	}

	string GetVideoTime()
	{
		// Splits elapsed seconds and shows what remains: with a 3-minute limit and 75 s elapsed,
		// minute 1, second 15, text "1 : 45".
		int _minute = (VIdeoTime + (int)Manager.Instance.GetAddVideoTime ()) / 60;	// 분
		int _second = VIdeoTime + (int)Manager.Instance.GetAddVideoTime () - (_minute * 60);	// 초

		return (Info.AD_VideoTimeMinute_MoneyMul-1 - _minute).ToString () + " : " + (60-_second).ToString ();
	}

	void ui_AdTimer()
	{

	}
	void Show(int _n,bool _state)
	{
		switch(_n)
		{
		case 0:
			// Turning the parent off and on re-runs whatever it does on enable; the star shows
			// only if earned, while the effect depends only on _state.
			go_Star [0].transform.parent.gameObject.SetActive (false);
			go_Star [0].transform.parent.gameObject.SetActive (true);
			go_Star [0].SetActive (ShowState [0]);
			if(_state)
			{
				var _fx = GameObject.Instantiate (go_fx_GetStar, go_Star [0].transform.position, Quaternion.identity);
				_fx.SetActive (true);
			}
			break;
		case 1:
			go_Star [1].transform.parent.gameObject.SetActive (false);
			go_Star [1].transform.parent.gameObject.SetActive (true);
			go_Star [1].SetActive (ShowState [1]);
			if(_state)
			{
				var _fx = GameObject.Instantiate (go_fx_GetStar, go_Star [1].transform.position, Quaternion.identity);
				_fx.SetActive (true);
			}
			break;
		case 2:
			go_Star [2].transform.parent.gameObject.SetActive (false);
			go_Star [2].transform.parent.gameObject.SetActive (true);
			go_Star [2].SetActive (ShowState [2]);
			if(_state)
			{
				var _fx = GameObject.Instantiate (go_fx_GetStar, go_Star [2].transform.position, Quaternion.identity);
				_fx.SetActive (true);
			}
			// After the third star the Manager's time scale is given -0.1.
			Manager.Instance.OnTimeScale (-0.1f);
			break;
		case 3:
			go_btn_GoMenu.SetActive (_state);
			break;
		case 4:
			Manager.Instance.GameStop ();
			break;
		}
	}

	public void btn_GoMenu()
	{
		// Saves the video timer and sets the time scale back to 1 before leaving.
		Manager.Instance.SaveAddVideTime ();
		Manager.Instance.OnTimeScale (1f);
		Manager.Instance.btn_GoMenu ();
	}

	void OnAddMoney()
	{
		int _AddMoney = 0;
		 
		// With 50 earned, 200 is added; the label animates from 50 to 250 and the base info is
		// saved.
		_AddMoney = Manager.Instance.GetObtatinMoney (EnumList.BASEINFOTYPE.Money_0) * 4;
		OnMoneyMul (_AddMoney);

		Manager.Instance.SetBaseInfo ( EnumList.BASEINFOTYPE.Money_0, _AddMoney, true );	// 돈
		Manager.Instance.Save_BaseInfo ();
	}

	public void btn_MoneyMul(GameObject _go)
	{
		// The mode follows '@' in the button's name; a name without '@' or a number throws, and
		// any other number skips the reward but still runs the effects below.
		switch (int.Parse (_go.name.Split ('@') [1])) 
		{
		case 0:
			// Ignored while the cooldown runs.
			if (bVideoTime)
				return;
			
			Manager.Instance.SaveAddVideTime ();//비디오 타이머 현재시점 부터 올림
			// Zeroing the stored cooldown starts the next countdown now; the reward arrives only
			// through the OnAddMoney callback.
			csKey.ZeroVideoTime( csKey.VIDETIMELIST.MoneyMul );

			//광고넣기
			UnityAdsHelper.Instance.SetRewardEvent (new Delegate_Void(OnAddMoney));
			UnityAdsHelper.Instance.ShowRewardedAd ();

			break;

		case 1:
			// Needs at least 10 cash; 10 is deducted and the label refreshed before the reward.
			if (CashCount < 10)
				return;
			Manager.Instance.SetBaseInfo ( EnumList.BASEINFOTYPE.CashCount, -10, true );	// 캐시 차감
			CashCount_Update ();
			OnAddMoney ();
			break;
		}

		// Effects and hiding the multiplier panel run for both modes once accepted, even before
		// the ad's reward arrives.
		go_fx_Money.SetActive (true);
		go_fx_BtnMoneyMul.SetActive (true);
		go_fx_BtnMoneyMul.transform.position = _go.transform.position;
		go_MoneyMul.SetActive (false);
	}

	void ShowMoneyMul_Lock( )
	{
		// The first lock shows whenever cash is below 10 and is hidden otherwise.
		int _buy = Manager.Instance.GetBaseInfo (EnumList.BASEINFOTYPE.CashCount);

		go_btn_Lock [0].SetActive (false);

		if (_buy < 5) {
			go_btn_Lock [0].SetActive (true);
			return;
		}
		if (_buy < 10)
			go_btn_Lock [0].SetActive (true);
	}

	public void btn_img_CashShake()
	{
		// Shakes tm_Cash with the strong UI preset, restarting any shake already running.
		sc_ObjectShake.OnCameraShake_UI ( EnumList.CAMERASHAKE.strong, true, tm_Cash );
	}

	void OnMoneyMul( int _changeMoney )
	{
		// Starts a one-second count from EndMoney to the new total; the menu button stays hidden
		// until it ends.
		bMoneyMul = true;
		MoneyMulValue = EndMoney + _changeMoney;
		MoneyMulTime = 0f;
		go_btn_GoMenu.SetActive (false);
	}

	void run_MoneyMul_Update()
	{
		if (!bMoneyMul)
			return;
		MoneyMulTime += RealTime.deltaTime;
		// Uses RealTime: 0.5 s into a 50-to-250 count shows 150; after 1 s it shows the total and
		// brings back the menu button.
		if (MoneyMulTime <= 1f) {
			Label_GetMoney.text = 
				((int)Mathf.Lerp ( (float)EndMoney, (float)MoneyMulValue, MoneyMulTime )).ToString ();
		}
		else
		{
			Label_GetMoney.text = MoneyMulValue.ToString ();
			bMoneyMul = false;
			MoneyMulTime = 0f;
			go_btn_GoMenu.SetActive (true);
		}
	}
}

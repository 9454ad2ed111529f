/*
 * Runs the game scene as one shared component that other scripts reach through the static Instance
 * property. It switches between map, play, stage-complete, death and loading modes by turning
 * cameras and UI roots on and off. Before each run it resets the player, zombies and NPCs, and it
 * forwards input buttons to the active UnitPlayer. Saved progress (money, stage numbers, stars,
 * equipment) is read and written through sc_InGameInfo, while on-screen feedback goes through
 * sc_Ui_InGameInfo and sc_IconList. The bGamePlay flag gates per-frame play timing; coroutines
 * switch it on after camera setup or a delay. Time-scale changes share the one co_TimeScale slot,
 * so each new change cancels the one before it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine.Advertisements;
using AssemblyCSharp;

public class Manager : MonoBehaviour {	
	public enum POSLIST {btn_Item}
	/// <summary>
	/// public
	/// </summary>
	public static Manager instance_ = null;
	public Camera[] go_Camera;
	public GameObject[] go_EffectCamera;
	public UnitPlayer sc_Player;
	public PoolManager sc_PoolManager;
	/// <summary>
	/// Holds non-enemy NPCs only; enemies go to sc_NpcEnemyList, and AddNpc picks the list by
	/// NPCTYPE. Index-based getters below use these list positions, so an index is only valid until
	/// the list is cleared or changed.
	/// </summary>
	public List<UnitNpc> sc_NpcList = new List<UnitNpc> ();
	public List<UnitNpc> sc_NpcEnemyList = new List<UnitNpc>();
	public ZS_Camera sc_Camera;
	public IconList sc_IconList;
	public Transform tm_MoneyPos;
	/// <summary>
	/// Zombies that collision and targeting code looks up by index; AddZombie keeps entries unique.
	/// </summary>
	public List<UnitZombie> ZombieList = new List<UnitZombie> ();
	public GameObject go_UiRoot_Play;
	public GameObject[] go_Ui;
	public Tuto sc_Tuto;
	[HideInInspector]
	public float PlayTime = 0.0f;
	public ChrList sc_ChrList;
	public StageComplete sc_StageComplete;
	public ui_InGameInfo sc_Ui_InGameInfo;
	public InGameInfo sc_InGameInfo;
	public YouDie sc_YouDie;
	public ItemAttach[] sc_ItemAttach;
  [HideInInspector]
	public MapCombineCheck sc_MapCombineCheck;
  public float LightSizeX = 1f;
  public float LightSizeY = 1f;
	/// <summary>
	/// private
	/// </summary>
	private EnumList.MENU Mode = EnumList.MENU.Loading;
	/// <summary>
	/// Coins collected in the current run, one slot per currency: slot 0 for Money_0 and slot 1 for
	/// every other type passed to AddObtainMoney.
	/// </summary>
	private int[] ObtainMoney = new int[2];
  /// <summary>
  /// Index of the character in play, used to pick entries in sc_ChrList.sc_UnitPlayerList and
  /// sc_ItemAttach and the per-character save slots; Menu_Init sets it to 0.
  /// </summary>
  private int PlayerNum = 0;
	private int PlayerBlockNum = 0;
	/// <summary>
	/// While false, Update returns before advancing PlayTime and PlayerBlockNum.
	/// </summary>
	private bool bGamePlay = false;
	private bool bNpcActive = false;
	private bool bAllStageLv = false;
  private Sound.SOUNDMENU sound_FootSound = Sound.SOUNDMENU.run_Pc;

	/// <summary>
	/// Lazy singleton: uses the cached instance, else finds one in the scene, else creates a new
	/// "0_Manager" object. A manager created that way has none of its inspector references set, so
	/// most methods would hit null fields on it.
	/// </summary>
	public static Manager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = FindObjectOfType(typeof(Manager)) as Manager;
				if (instance_ == null)
				{
					GameObject go = new GameObject("0_Manager");
					instance_ = go.AddComponent(typeof(Manager)) as Manager;				
				}
			}
			return instance_;
		}
	}

	void Awake()
	{
		// Keeps the manager alive across scene loads; btn_GameReset is the path that destroys it
		// explicitly.
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Startup order: the test play time is read first, base info is saved through sc_InGameInfo,
	/// and only then are the object pool and icon list built.
	/// </summary>
	void Start () {		
		Test_LoadPlayTime ();
		Save_BaseInfo ();
    sc_PoolManager.Init_Pool ();
    sc_IconList.Init ();
	}
	
	void Update () {
    // Z drops time to a tenth of normal speed and X restores it. This writes Time.timeScale
    // directly and does not stop any running co_TimeScale coroutine.
    if (Input.GetKeyDown(KeyCode.Z))
    {
      Time.timeScale = 0.1f;
    }
    if (Input.GetKeyDown(KeyCode.X))
    {
      Time.timeScale = 1f;
    }
		if(Input.GetKeyUp(KeyCode.Alpha1))
		{
			btn_GoMenu();
		}
    // Alpha2 puts the player back at the world origin and re-attaches the camera to follow it.
    if (Input.GetKeyUp(KeyCode.Alpha2))
    {
      sc_Player.SetUnitPos(new Vector3(0f, 0f, 0f));
      CameraAttach();
    }

    // Video time keeps accumulating even outside play, because it runs before the isGamePlay
    // check.
    AddVideoTiem_Update ();

		if(false == isGamePlay())
			return;

    // Splits the level into blocks 8 units wide, truncating toward zero. For x = 17.3: 17.3 *
    // 0.125 = 2.16, giving block 2. For x = -3: -0.375, giving block 0.
    PlayerBlockNum = (int)(Manager.Instance.GetPlayerPosX() * 0.125f);
		PlayTime += Time.deltaTime;
	}

	/// <summary>
	/// When the app is sent to the background during play, the pause screen is opened.
	/// </summary>
	void OnApplicationPause (bool flag) {
    if (flag == true && isGamePlay() == true)
      sc_InGamePause.btn_Open_Game();
  }

	private void AllStageLv_Check()
	{
	}

	/// <summary>
	/// Treats a stored AllStageLv value of exactly 1 as true and any other value as false, caching
	/// the result in bAllStageLv.
	/// </summary>
	public bool GetAllStageLv()
	{
		if(1 == Manager.Instance.GetBaseInfo(EnumList.BASEINFOTYPE.AllStageLv))
			bAllStageLv = true;			
		else
			bAllStageLv = false;
			
		return bAllStageLv;
	}

	public bool ObjectPoolCreateEnd()
	{
		return sc_PoolManager.CreateEnd ();
	}

	public void GameStop()
	{
		bGamePlay = false;
	}

	public void GameStart(float _delay)
	{
		StartCoroutine (IE_GameStart (_delay));
	}

	protected IEnumerator co_TimeScale;
	/// <summary>
	/// The wait uses real time, so a timeScale of 0 does not hold up the start. Play is only
	/// enabled if the manager object is still active when the wait ends.
	/// </summary>
	protected IEnumerator IE_GameStart(float _delay)
	{
		yield return StartCoroutine (WaitForSecondsIgnoreTimeScale (_delay));
		if(true == gameObject.activeSelf)
			bGamePlay = true;			
	}

	public void GameObjectActive(GameObject _go, bool _state, float _delay)
	{
		StartCoroutine (IE_GameObjectActive (_go, _state, _delay));
	}

	/// <summary>
	/// Toggles _go after a real-time delay, and only if the manager is still active at that moment.
	/// </summary>
	protected IEnumerator IE_GameObjectActive(GameObject _go, bool _state, float _delay)
	{
		yield return StartCoroutine (WaitForSecondsIgnoreTimeScale (_delay));
		if(true == gameObject.activeSelf)
			_go.SetActive(_state);					
	}

	public int GetPlayerBlockNum()
	{		
		return PlayerBlockNum;
	}

	public bool isGamePlay()
	{		
		return bGamePlay;
	}

	public void SetGamePlayActive(bool _state)
	{		
		bGamePlay = _state;
	}

	/// <summary>
	/// Resets everything for the map screen. Saved data is loaded before anything reads it, and
	/// sc_Player is chosen from character 0 before ZombieList_Init calls ui_InGameInfo_Init, which
	/// reads sc_Player.Hp. The function then hides the play UI, pooled objects and icons, restores
	/// normal time, and flushes accumulated video time.
	/// </summary>
	public void Menu_Init()
	{
		Sound.Instance.Bgm (Sound.BGMLIST.GamePlay);
		LoadInfo ();
		GameStop ();
		PlayerNum = 0;
		sc_Player = sc_ChrList.sc_UnitPlayerList [PlayerNum];
		sc_Player.go_fx_Move.SetActive (false);
		// Passes -1, which matches no character index.
		sc_ChrList.NoPlayChr_Hide (-1);
		ModeChange (EnumList.MENU.Map);
		go_UiRoot_Play.SetActive (false);
		sc_IconList.IconHideAll ();
		PoolManager.Instance.HideAll ();
		BaseInfo_Init ();
		ZombieList_Init ();
		WeaponEquip_Init ();
		// Forces a garbage collection while no gameplay is running.
		GC.Collect();
		Time.timeScale = 1f;		
		// A negative tutorial number only makes sure sc_Tuto is looked up; no tutorial is shown.
		ShowTuto (-1);
		HideIconDamage_All ();
		Instance.SaveAddVideTime ();
    SetEffectCameraActive (true);
	}

	/// <summary>
	/// Activates each character and places it facing right at the matching transform. _posList must
	/// not be longer than sc_UnitPlayerList.
	/// </summary>
	public void Menu_ChrPos(Transform[] _posList)
	{
		for(int i=0; i<_posList.Length; ++i)
		{
			sc_ChrList.sc_UnitPlayerList[i].gameObject.SetActive(true);
			sc_ChrList.sc_UnitPlayerList[i].transform.position = _posList[i].position;			
			sc_ChrList.sc_UnitPlayerList[i].transform.rotation = Info.GetRotationDir(EnumList.DIR.Right);
		}
	}

	public void BaseInfo_Init()
	{
		PlayTime = 0;
		PlayerBlockNum = 0;
    sound_FootSound = Sound.SOUNDMENU.run_Pc;
    // Relies on PlayerNum already being a valid index into sc_ItemAttach.
    sc_ItemAttach [PlayerNum].OnWeaponEquip_Init ();
	}

	/// <summary>
	/// Starts a run at _pos. The player is placed and initialised first, so the later HP and weapon
	/// setup reads fresh values. Play itself is only enabled by IE_GamePlay_Init 0.1 s later, after
	/// the camera has been positioned.
	/// </summary>
	public void GamePlay_Init(Vector3 _pos)
	{
		sc_Player.SetUnitPos (_pos);
		sc_Player.Init();
		sc_ChrList.NoPlayChr_Hide(PlayerNum);

		ModeChange (EnumList.MENU.GamePlay);
		go_UiRoot_Play.SetActive (true);		
		sc_Ui_InGameInfo.OnFade_OutandIn (_pos, GetStageLv(), GetCurrentStageNum());

    BaseInfo_Init ();
		Ctl_Button_Init ();
		StartCoroutine (IE_GamePlay_Init (_pos));
		StageStar_Init ();
		ui_IngameMoneyUpdate ();
		ui_IngameCashUpdate ();
		ui_IngameBtnImgUpdate ();
		sc_Ui_InGameInfo.HideBtnKey ();
		// Runs after sc_Player.Init, so ui_InGameInfo_Init picks up the HP as set for this run.
		ZombieList_Init ();
		NpcList_Init ();
		PlayerInfo_Init ();
		ItemKey_Init ();
		ObtatinMoney_Init ();
		ObtatinCash_Init ();
    ui_Img_NpcUpdate ();
	}

	/// <summary>
	/// Rebuilds both NPC lists from the scene. FindObjectsOfType returns active objects only, so
	/// NPCs that are inactive at this moment are not tracked. The lists are cleared first because
	/// AddNpc does not check for duplicates.
	/// </summary>
	public void NpcList_Init()
	{
		bNpcActive = false;
		sc_NpcList.Clear ();
		sc_NpcEnemyList.Clear ();
		UnitNpc[] npc = FindObjectsOfType<UnitNpc> ();
		for(int i=0; i<npc.Length; ++i)
		{ 			
			if(true == npc[i].bEnemy)
			{
				Instance.AddNpc(EnumList.NPCTYPE.Enemy, npc[i]);
			}
			else
			{
				Instance.AddNpc(EnumList.NPCTYPE.Human, npc[i]);
			}
		}
	}
	
	public bool GetNpcActive()
	{
		return bNpcActive;
	}

	/// <summary>
	/// Refreshes the stage, HP and star display, then rebuilds ZombieList from the active
	/// UnitZombie objects in the scene.
	/// </summary>
	public void ZombieList_Init()
	{		
    ui_InGameInfo_Init ();

		ZombieList.Clear ();
		UnitZombie[] aZombie = FindObjectsOfType<UnitZombie> ();
		for (int i = 0; i < aZombie.Length; ++i)
		{
			AddZombie(aZombie[i]);					
		}
	}

	/// <summary>
	/// Unlike GameStart, this waits 0.1 s of scaled time, so with a timeScale of 0 play would not
	/// be enabled.
	/// </summary>
	protected IEnumerator IE_GamePlay_Init(Vector3 _pos)
	{
		if(true == gameObject.activeSelf)
			sc_Camera.Init (_pos);
		yield return new WaitForSeconds (0.1f);
		if(true == gameObject.activeSelf)
			bGamePlay = true;
	}

	/// <summary>
	/// Slows zombies, switches to the completion screen and, when the finished stage is the
	/// character's furthest unlocked stage, raises that maximum by one. For example, with max 4,
	/// finishing stage 4 sets it to 5, while finishing stage 2 leaves it at 4. Base info is then
	/// saved.
	/// </summary>
	public void StageComplete()
	{
		StageComplete_ZombieUpdate ();		
		ModeChange (EnumList.MENU.StageComplete);
		sc_StageComplete.Show ();		

		// GetPlayerNum returns 0, so this branch, including the analytics event, is the one taken.
		if(0 == GetPlayerNum())
		{
			if(sc_InGameInfo.GetBaseInfo(EnumList.BASEINFOTYPE.Max_0_Stage) == GetCurrentStageNum())
        {
          string event_name = "Stage UnLock ";
          Dictionary<string, object> map = new Dictionary<string, object> ();
          map.Add ("Stage" , GetCurrentStageNum ());
          UnityEngine.Analytics.Analytics.CustomEvent(event_name, map);

          sc_InGameInfo.SetBaseInfo(EnumList.BASEINFOTYPE.Max_0_Stage, GetCurrentStageNum() + 1); // 最大스테이지 + 1;
        }
		}
		else
		{
			if(sc_InGameInfo.GetBaseInfo(EnumList.BASEINFOTYPE.Max_1_Stage) == GetCurrentStageNum())
				sc_InGameInfo.SetBaseInfo(EnumList.BASEINFOTYPE.Max_1_Stage, GetCurrentStageNum() + 1); // 최대스테이지 + 1;
		}
		sc_InGameInfo.Save_BaseInfo();
	}

	/// <summary>
	/// Cuts each zombie's speed to 70%, for example 2.0 to 1.4. The reduction compounds if this
	/// runs again (1.4 to 0.98).
	/// </summary>
	private void StageComplete_ZombieUpdate()
	{
		for(int i=0; i<ZombieList.Count; ++i)
		{
			ZombieList[i].MoveSpeed = ZombieList[i].MoveSpeed * 0.7f;
		}
	}

	/// <summary>
	/// After a real-time delay, kills the given zombie if the manager is active and the zombie
	/// still exists.
	/// </summary>
	protected IEnumerator IE_StageComplete_ZombieUpdate(float _delay, UnitZombie _zombie)
	{
		yield return StartCoroutine (WaitForSecondsIgnoreTimeScale (_delay));
		if(gameObject.activeSelf && _zombie != null)
			_zombie.DamageKill ();
	}
		
	/// <summary>
	/// Stars for the current stage are reset before the save, then the death screen is shown and
	/// the fade is hidden.
	/// </summary>
	public void YouDie()
	{			
		ModeChange (EnumList.MENU.YouDie);
		StageStar_Init ();	
		sc_InGameInfo.Save_BaseInfo ();
		sc_YouDie.Show ();
		sc_Ui_InGameInfo.Hide_Fade_OutandIn ();
	}
					
	public void Loading()
	{
		ModeChange (EnumList.MENU.Loading);
	}

	/// <summary>
	/// Loading order: inventory and equipment first, then stage stars, then base info.
	/// </summary>
	private void LoadInfo()
	{
    Instance.Load_Inventory();
		Instance.Load_StageStar();
		Instance.Load_BaseInfo();
	}

	public void Load_BaseInfo()
	{
		sc_InGameInfo.Load_BaseInfo ();
	}

  public void Load_Inventory()
  {
    sc_InGameInfo.Load_Inventory ();
    Load_EquipItem ();
  }

  /// <summary>
  /// Loads the saved equipment string of each of the Info.ChrCount characters, converts it to an
  /// int array and stores it as that character's equipment.
  /// </summary>
  public void Load_EquipItem()
  {
    for(int i=0; i<Info.ChrCount; ++i)
    {
      Instance.SetItemEquipInfo (i, Info.GetStringToArray(FileSaveLoad.Load_EquipInfo (i)));
    }
  }

	public int[] GetInventory(int _chrNum, int _invenType, int _itemNum)
	{      
    // Inventory types below 2 are read as type 0. For example, type 1 reads slot type 0 and type 3
    // reads type 3.
    return sc_InGameInfo.GetInventory (_chrNum, (_invenType<2) ? 0 : _invenType, _itemNum);
	}
  public void SetExpInventoryItem(int _chrNum, int _invenType, int _itemNum, int _lv, int _exp)
  {    
    sc_InGameInfo.SetExpInventoryItem (_chrNum , _invenType, _itemNum, _lv, _exp);
  }

	/// <summary>
	/// Character 0 pays with Money_0 and any other number with Money_1. It returns true when the
	/// balance is at least Info.Gacha_1_Price, so an exact match counts as affordable.
	/// </summary>
	public bool GetGachaPrice(int _chrNum)
	{
    int money = 0;
    if(0 == _chrNum)
      money = Instance.GetBaseInfo (EnumList.BASEINFOTYPE.Money_0);
    else
      money = Instance.GetBaseInfo (EnumList.BASEINFOTYPE.Money_1);

    if(Info.Gacha_1_Price > money)
		{
			return false;
		}
		return true;
	}

	private void Ctl_Button_Init()
	{
		Ctl_Button[] go_Btn = FindObjectsOfType<Ctl_Button> ();
		for(int i=0; i<go_Btn.Length; ++i)
		{			
			go_Btn[i].Init();
		}
	}

	private void ui_InGameInfo_Init()
	{	
		sc_Ui_InGameInfo.SetStage (GetStageLv(), GetCurrentStageNum());			
		sc_Ui_InGameInfo.Hp_Init (sc_Player.Hp);
		sc_Ui_InGameInfo.ui_StageStar_Init (sc_InGameInfo.GetStageStar(PlayerNum, GetStageLv(), GetCurrentStageNum()));
	}

	/// <summary>
	/// Sets up guns only for character 0, and the second gun only when its equip slot is not -1,
	/// which marks an empty slot. Hammer, armor and item stats are applied for every character. The
	/// timers start from the hammer's delay and from element 2 of the item stat array.
	/// </summary>
	private void PlayerInfo_Init()
	{		
		if(0 == PlayerNum)
		{
			int gunNum = sc_InGameInfo.GetItemEquipInfo (PlayerNum, EnumList.EQUIPWEAPON.Gun_0);
			sc_Player.SetGunStat (0, gunNum, sc_InGameInfo.GetChr0_GunStat(0));

      if(-1 != sc_InGameInfo.GetItemEquipInfo (PlayerNum, EnumList.EQUIPWEAPON.Gun_1))
      {
        int gunNum1 = sc_InGameInfo.GetItemEquipInfo (PlayerNum, EnumList.EQUIPWEAPON.Gun_1);
        sc_Player.SetGunStat (1, gunNum1, sc_InGameInfo.GetChr0_GunStat(1));
      }
		}

    sc_Player.SetHammerStat (sc_InGameInfo.GetItemEquipInfo (PlayerNum, EnumList.EQUIPWEAPON.Hammer), sc_InGameInfo.GetChr0_HammerStat());

		int armorNum = sc_InGameInfo.GetItemEquipInfo (PlayerNum, EnumList.EQUIPWEAPON.Armor);
		sc_Player.SetArmorStat (armorNum, sc_InGameInfo.GetChr0_ArmorStat());


		int itemNum = sc_InGameInfo.GetItemEquipInfo (PlayerNum, EnumList.EQUIPWEAPON.Item);
		sc_Player.SetItemStat (itemNum, sc_InGameInfo.GetChr0_ItemStat());

    ui_OnHammerTimer_Init (Stat.GetHammerDelay (sc_InGameInfo.GetItemEquipInfo (PlayerNum, EnumList.EQUIPWEAPON.Hammer)));
    ui_OnItemTimer_Init (sc_InGameInfo.GetChr0_ItemStat () [2]);
	}

	/// <summary>
	/// The current stage is stored per character: Current_0_Stage for character 0 and
	/// Current_1_Stage for any other.
	/// </summary>
	public void SetCurrentStageNum(int _n)
	{
		if(0 == PlayerNum)
			sc_InGameInfo.SetBaseInfo (EnumList.BASEINFOTYPE.Current_0_Stage, _n);
		else
			sc_InGameInfo.SetBaseInfo (EnumList.BASEINFOTYPE.Current_1_Stage, _n);
	}

	public int GetCurrentStageNum()
	{		
		if(0 == PlayerNum)
			return sc_InGameInfo.GetBaseInfo (EnumList.BASEINFOTYPE.Current_0_Stage);
		else
			return sc_InGameInfo.GetBaseInfo (EnumList.BASEINFOTYPE.Current_1_Stage);
	}

	/// <summary>
	/// One shared StageLv_0 value is used whatever PlayerNum is.
	/// </summary>
	public int GetStageLv()
	{
		return sc_InGameInfo.GetBaseInfo (EnumList.BASEINFOTYPE.StageLv_0);
	}

	public void SetStageLv(int _n)
	{
		sc_InGameInfo.SetBaseInfo (EnumList.BASEINFOTYPE.StageLv_0, _n);
	}

	/// <summary>
	/// Looks up Tuto lazily; if none exists in the scene, the call does nothing.
	/// </summary>
	public void ShowPrologue()
	{
		if(sc_Tuto == null)
		{
			sc_Tuto = FindObjectOfType<Tuto> ();
			if(sc_Tuto == null)
				return;
		}

		sc_Tuto.ShowPrologue ();		
	}

	public void NextPrologue()
	{
		sc_Tuto.btn_NextPrologue ();
	}

	/// <summary>
	/// Only non-negative numbers play the bubble sound and show a tutorial step.
	/// </summary>
	public void ShowTuto(int _n)
	{
		if(sc_Tuto == null)
		{
			sc_Tuto = FindObjectOfType<Tuto> ();
			if(sc_Tuto == null)
				return;
		}
		if(_n >= 0)
		{
			Sound.Instance.Play (Sound.SOUNDMENU.SpeechBubbleOpen);
			sc_Tuto.ShowTuto (_n);
		}	
	}

	public EnumList.MENU GetMode()
	{
		return Mode;
	}

	/// <summary>
	/// First switches off every camera and UI root, then turns on only what the new mode needs. Map
	/// and Loading leave everything off. GamePlay, StageComplete and YouDie need go_Camera to hold
	/// at least two entries, and GamePlay also needs go_Ui[0].
	/// </summary>
	public void ModeChange(EnumList.MENU _menu)
	{
		Mode = _menu;

		for(int i=0; i<go_Camera.Length; ++i)
		{
			go_Camera[i].gameObject.SetActive(false);
		}

		for(int i=0;i<go_Ui.Length;++i)
		{
			go_Ui[i].SetActive(false);				
		}

    if (_menu == EnumList.MENU.Map)
    {
      ;
    }
    else if (_menu == EnumList.MENU.GamePlay)
    {
      go_Camera[0].gameObject.SetActive(true);
      go_Camera[1].gameObject.SetActive(true);
      go_Ui[0].SetActive(true);
    }
    else if (_menu == EnumList.MENU.StageComplete || _menu == EnumList.MENU.YouDie)
    {
      go_Camera[0].gameObject.SetActive(true);
      go_Camera[1].gameObject.SetActive(true);
    }
    else if (_menu == EnumList.MENU.Loading)
    {
      ;
    }
	}

	public void CameraAttach()
	{
		sc_Camera.OnAttach (1f);
	}

	public bool isCameraMoveStop()
	{
		return sc_Camera.isCameraMoveStop ();
	}

	public void CameraMoveStop()
	{
		sc_Camera.CameraMoveStop ();
	}

	public void SetCameraPos(Vector3 _pos)
	{
		sc_Camera.SetCameraPos (_pos);
	}

	/// <summary>
	/// Returns the constant 0, so every caller that branches on GetPlayerNum takes the
	/// first-character path.
	/// </summary>
	public int GetPlayerNum() 
	{
		return 0;
	}

	public int GetPlayerFloorNum()
	{		
		return sc_Player.FloorNum;
	}

	public int GetNpcFloorNum(EnumList.NPCTYPE _type, int _npcNum)
	{
		if(_type == EnumList.NPCTYPE.Enemy)
			return sc_NpcEnemyList[_npcNum].FloorNum;
		else
			return sc_NpcList[_npcNum].FloorNum;
	}

	public UnitNpc GetNpc(EnumList.NPCTYPE _type, int _npcNum)
	{
		if(_type == EnumList.NPCTYPE.Enemy)
			return sc_NpcEnemyList[_npcNum];
		else
			return sc_NpcList[_npcNum];
	}

	public Vector3 GetPlayerPos()
	{		
		return sc_Player.Tm.position;
	}

	/// <summary>
	/// Drops z: the Vector2 converts back to a Vector3 with z = 0.
	/// </summary>
	public Vector3 GetPlayerPos_Vector2()
	{
		return new Vector2 (sc_Player.Tm.position.x, sc_Player.Tm.position.y);
	}

	public Vector3 GetNpcPos_Vector2(EnumList.NPCTYPE _type, int _npcNum)
	{
		if(_type == EnumList.NPCTYPE.Enemy)
			return new Vector2 (sc_NpcEnemyList[_npcNum].Tm.position.x, sc_NpcEnemyList[_npcNum].Tm.position.y);
		else
			return new Vector2 (sc_NpcList[_npcNum].Tm.position.x, sc_NpcList[_npcNum].Tm.position.y);
	}

	public Vector3 GetZombiePos_Vector2(int _zombieNum)
	{
		return new Vector2 (ZombieList [_zombieNum].Tm.position.x, ZombieList[_zombieNum].Tm.position.y);
	}

	public void OnStopCoroutine(IEnumerator _co)
	{
		if(null != _co)
			StopCoroutine (_co);
	}

	/// <summary>
	/// Cancels any running time-scale coroutine, then sets timeScale to _timeScale after _delay
	/// seconds of real time.
	/// </summary>
	public void OnDeleyTimeScale(float _delay, float _timeScale)
	{
		OnStopCoroutine (co_TimeScale);
		co_TimeScale = IE_DeleyTimeScale (_delay, _timeScale);
		StartCoroutine (co_TimeScale);
	}

	protected IEnumerator IE_DeleyTimeScale(float _delay, float _timeScale)
	{
		yield return StartCoroutine (WaitForSecondsIgnoreTimeScale (_delay));
		if(gameObject.activeSelf)
			Time.timeScale = _timeScale;			
	}

	/// <summary>
	/// The sign of _addValue picks the target: a positive step ramps up toward 1, and zero or a
	/// negative step ramps down toward 0. Each step runs after 0.1 s of real time.
	/// </summary>
	public void OnTimeScale(float _addValue)
	{
		OnStopCoroutine(co_TimeScale);

		if(_addValue > 0)
			co_TimeScale = IE_TimeScale(1f, _addValue, 0.1f);
		else
			co_TimeScale = IE_TimeScale(0f, _addValue, 0.1f);

		StartCoroutine (co_TimeScale);
	}

	public void OnStopTimeScale()
	{
		OnStopCoroutine(co_TimeScale);
	}

	/// <summary>
	/// Each pass applies one step, clamps it to the 0..1 range, then starts a new coroutine for the
	/// next step and stores it in co_TimeScale, so OnStopTimeScale always stops the latest link.
	/// For example, a step of -0.25 from 1 gives 0.75, 0.5, 0.25 and then 0, at which point the
	/// chain ends because timeScale is no longer above 0.
	/// </summary>
	protected IEnumerator IE_TimeScale(float _targetValue, float _addValue, float _delay)
	{
		yield return StartCoroutine(WaitForSecondsIgnoreTimeScale(_delay));
		if(gameObject.activeSelf)
		{
		float timeScale = Time.timeScale;

			if(_targetValue == 0f)
			{
				if(timeScale > 0)
				{
					timeScale = timeScale + _addValue;
					if(timeScale < 0) timeScale = 0;
					Time.timeScale = timeScale;

					co_TimeScale = IE_TimeScale(_targetValue, _addValue, _delay);
					StartCoroutine(co_TimeScale);
				}
			} else
			{
				if(timeScale < 1)
				{
					timeScale = timeScale + _addValue;
					if(timeScale > 1) timeScale = 1;
					Time.timeScale = timeScale;

					co_TimeScale = IE_TimeScale(_targetValue, _addValue, _delay);
					StartCoroutine(co_TimeScale);
				}
			}
		}

	}

	/// <summary>
	/// Restores normal speed after a real-time delay, but only if timeScale still equals _same, so
	/// a change made in the meantime is not overwritten.
	/// </summary>
	public IEnumerator IE_TimeScale_Deley(float _deley, float _same)
	{
		yield return StartCoroutine(WaitForSecondsIgnoreTimeScale(_deley));
		if(gameObject.activeSelf && Time.timeScale == _same)
			Time.timeScale = 1;
	}

	public void Damage(int _n, EnumList.DIR _targetDir)
	{
		sc_Player.Damage (_n, _targetDir);
	}

	public void DamageKill()
	{
		sc_Player.DamageKill ();
	}

	public Vector4 GetPlayerCollBoxSize()
	{
		return sc_Player.GetCollBoxSize ();
	}

	public int GetZombieCount()
	{
		return ZombieList.Count;
	}

	public Vector4 GetZombieCollBoxSize(int _zombieNum)
	{
		return ZombieList [_zombieNum].GetCollBoxSize ();
	}

	public void ZombieDamageKill(int _zombieNum)
	{
		ZombieList [_zombieNum].DamageKill ();
	}

	public float GetCamaraPosX()
	{
		return sc_Camera.Tm.position.x;
	}

	public float GetPlayerPosX()
	{
		return sc_Player.Tm.position.x;
	}

	public float GetNpcPosX(EnumList.NPCTYPE _type, int _npcNum)
	{
		if(_type == EnumList.NPCTYPE.Enemy)
			return sc_NpcEnemyList [_npcNum].Tm.position.x;
		else
			return sc_NpcList [_npcNum].Tm.position.x;
	}

	public Vector4 GetCollBoxSize(EnumList.NPCTYPE _type, int _npcNum)
	{
		if(_type == EnumList.NPCTYPE.Enemy)
			return sc_NpcEnemyList [_npcNum].GetCollBoxSize ();
		else
			return sc_NpcList [_npcNum].GetCollBoxSize ();
	}

	public float GetLightSizeX()
	{		
		return LightSizeX;
	}

	public float GetLightSizeY()
	{
		return LightSizeY;
	}

	public int ShowIcon(EnumList.BTNLIST _type, int _n, Vector3 _pos)
	{
		return sc_IconList.ShowIcon (_type, _n, _pos);
	}

	public int ShowIconHammer(int _n, Vector3 _pos)
	{
		return sc_IconList.ShowIconHammer (_n, _pos);
	}

	public void ShowFinishIcon(Transform _tm, float _y, float _lifeTime)
	{
		sc_IconList.ShowFinishIcon (_tm, _y, _lifeTime);
	}

	public void ShowFinishHintIcon(Transform _tm, float _y, float _lifeTime)
	{
		sc_IconList.ShowFinishHintIcon (_tm, _y, _lifeTime);
	}
		
	public void IconHide(EnumList.BTNLIST _type, int _n)
	{
		sc_IconList.IconHide (_type, _n);
	}

	public void HideIconMineCount(int _uiNum)
	{
		sc_IconList.HideIconMineCount (_uiNum);
	}

	public int ShowIconMineCount(int _uiNum, Vector3 _pos, int _mineCount)
	{
		return sc_IconList.ShowIconMineCount (_uiNum, _pos, _mineCount);
	}

	public void ShowIconDamage(Vector3 _pos, int _n)
	{
		sc_IconList.ShowIconDamage (_pos, _n);
	}

	public void HideIconDamage_All()
	{
		sc_IconList.HideIconDamage_All ();
	}

	public void ShowIconMoney(Vector3 _pos, int _count)
	{
		for(int i=0; i<_count; ++i)
			sc_IconList.ShowIconMoney (_pos);
	}	

	public void ShowIconCash(Vector3 _pos, int _count)
	{
		for(int i=0; i<_count; ++i)
			sc_IconList.ShowIconCash (_pos);
	}

	public void ShowIconBullet(Vector3 _startPos, int _bulletNum, Delegate_Void _deathEvent)
	{
		Vector3 tmPos = sc_Ui_InGameInfo.Label_BulletAmount [_bulletNum].transform.position;
		sc_IconList.ShowIconBullet (_startPos, tmPos, _deathEvent);
	}

	private void ui_IngameBtnImgUpdate()
	{
		sc_Ui_InGameInfo.ui_btn_AttackImg_Update (GetItemEquipInfo (PlayerNum));
	}

	public void ui_IngameMoneyUpdate()
	{
    if (GetPlayerNum () == 0)
			sc_Ui_InGameInfo.ui_MoneyUpdate (GetBaseInfo (EnumList.BASEINFOTYPE.Money_0));
		else
			sc_Ui_InGameInfo.ui_MoneyUpdate (GetBaseInfo (EnumList.BASEINFOTYPE.Money_1));
	}

	public void ui_IngameCashUpdate()
	{
		sc_Ui_InGameInfo.ui_CashUpdate (GetBaseInfo (EnumList.BASEINFOTYPE.CashCount));
	}	

	public void ShowDamageBg()
	{
		sc_Ui_InGameInfo.ShowDamageBg ();
	}

	public void btn_GoMenu()
	{    
		UnityEngine.SceneManagement.SceneManager.LoadScene ("1_Menu");
	}

	public void btn_GameReset()
	{
		StartCoroutine (IE_GameReset (0f));
	}

	protected IEnumerator IE_GameReset(float _delay)
	{
		yield return new WaitForSeconds (_delay);
		if(true == gameObject.activeSelf)
		{
			DestroyImmediate (this.transform.parent.gameObject);
			UnityEngine.SceneManagement.SceneManager.LoadScene ("0_Loading");
		}
	}		
		
	public void btn_GunAttack(EnumList.DIR _dir, int _weaponBtnNum)
	{
		if(sc_Player.MainState == EnumList.UNITACTION.death)
			return;

		if(sc_Player.MainState == EnumList.UNITACTION.climb_ing || sc_Player.MainState == EnumList.UNITACTION.dangle)
		{
			btn_Down();
		}
		else
		{
      if (_weaponBtnNum == 0)
        sc_ItemAttach [PlayerNum].SetWeaponEquip (EnumList.EQUIPWEAPON.Gun_0);
      else
        sc_ItemAttach [PlayerNum].SetWeaponEquip (EnumList.EQUIPWEAPON.Gun_1);

      sc_Player.bBtnAttack = true;
			sc_Player.Attack (_weaponBtnNum, _dir);
		}
	}

	public void btn_Item()
	{
		if(sc_Player.MainState == EnumList.UNITACTION.death)
			return;

		sc_Player.bBtnAttack = true;
		sc_Player.OnItem ();
	}

  public void btn_Hammer()
  {
    if(sc_Player.MainState == EnumList.UNITACTION.death)
      return;

    if(sc_Player.MainState == EnumList.UNITACTION.climb_ing || sc_Player.MainState == EnumList.UNITACTION.dangle)
    {
      btn_Down();
    }
    else
    {
      SetWeaponEquip (EnumList.EQUIPWEAPON.Hammer);
      sc_Player.bBtnAttack = true;
      sc_Player.OnHammer ();
    }
  }

	public void WeaponEquip_Init()
	{
		int gun0 = sc_InGameInfo.GetItemEquipInfo (PlayerNum, EnumList.EQUIPWEAPON.Gun_0);
		int gun1 = sc_InGameInfo.GetItemEquipInfo (PlayerNum, EnumList.EQUIPWEAPON.Gun_1);
    int hammer = sc_InGameInfo.GetItemEquipInfo (PlayerNum, EnumList.EQUIPWEAPON.Hammer);
		int item = sc_InGameInfo.GetItemEquipInfo (PlayerNum, EnumList.EQUIPWEAPON.Item);
    
		sc_ItemAttach [PlayerNum].Init (PlayerNum, gun0, gun1, hammer);

    sc_ItemAttach [PlayerNum].SetWeaponEquip (EnumList.EQUIPWEAPON.Gun_1);

    if(-1 == gun1)
      sc_Ui_InGameInfo.BtnGunAttack2_Active = false;
    else
      sc_Ui_InGameInfo.BtnGunAttack2_Active = true;

    if(-1 == item)
      sc_Ui_InGameInfo.BtnItemActive = false;
    else
      sc_Ui_InGameInfo.BtnItemActive = true;
	}

  public void SetWeaponEquip(EnumList.EQUIPWEAPON _type)
  {
    sc_ItemAttach [PlayerNum].SetWeaponEquip (_type);
  }

	public void AttackStop()
	{
		sc_Player.bBtnAttack = false;
		sc_Player.SetLayerWeight(0);
	}	

	public void btn_PlayerIdle()
	{
		if(sc_Player.MainState != EnumList.UNITACTION.run && sc_Player.MainState != EnumList.UNITACTION.push)
			return;
		
		sc_Player.MoveStop();
	}

	public EnumList.DIR MoveJoystickDir = EnumList.DIR.None;
	public void btn_Move(EnumList.DIR _dir)
	{		
		MoveJoystickDir = _dir;
		float nextSpeedX = sc_Player.Move(_dir);
		if(_dir == EnumList.DIR.Right)
		{
			sc_Camera.CameraUpdate (GetPlayerFloorNum(), nextSpeedX);
		} else
		{
			sc_Camera.CameraUpdate (GetPlayerFloorNum(), -nextSpeedX);
		}
	}

	public void MoveJostickDir_Init()
	{
		MoveJoystickDir = sc_Player.Dir;

		if(sc_Player.MainState == EnumList.UNITACTION.climb_ing)
		{
			sc_Player.sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.climb_ing01, 0, 0.1f);
		}
	}

	public void IngameCameraPosUpdate()
	{		
		sc_Camera.CameraUpdate (GetPlayerFloorNum(), 0);
	}

	public void btn_Jump()
	{
		if(sc_Player.MainState == EnumList.UNITACTION.death)
			return;

		sc_Player.OnJump (MoveJoystickDir);
	}

	public void btn_Down()
	{
		sc_Player.OnDown ();
	}	

	public void OnCameraShake(EnumList.CAMERASHAKE _power, bool _reStart)
	{
		sc_Camera.OnCameraShake (_power, _reStart);
	}

	public void OnCameraShake(float _value, float _time, bool _reStart)
	{
		sc_Camera.OnCameraShake (_value, _time, _reStart);
	}

	public void Spawn_Money(Vector3 _pos, EnumList.DIR _dir = EnumList.DIR.None)
	{
		// Takes a "money0" object from the pool at _pos and starts its movement; _dir has no
		// effect here.
		GameObject go = PoolManager.Instance.Show_ObjectPool_Go ("money0", _pos);
		go.GetComponent<Money> ().OnMove ();
	}

  /// <summary>
  /// Instantiates the named prefab from Resources/Prefab/ShowFx. It is parented to _tm and its
  /// local position and scale are reset, so it sits exactly on _tm at unit scale.
  /// </summary>
  public void Show_Fx(string _name, Transform _tm)
  {    
    GameObject go = Instantiate (Resources.Load ("Prefab/ShowFx/" + _name) , transform.position, Quaternion.identity) as GameObject;
    go.SetActive (true);
    go.transform.parent = _tm;
    go.transform.localPosition = Vector3.zero;
    go.transform.localScale = Vector3.one;
  }
    
	/// <summary>
	/// Ignores a zombie that is already in the list, so repeated registration does not create
	/// duplicate entries.
	/// </summary>
	public void AddZombie(UnitZombie _zombie)
	{
		if(ZombieList.Contains(_zombie))
			return;
		ZombieList.Add (_zombie);
	}

	public void DelZombie(UnitZombie _zombie)
	{
		ZombieList.Remove (_zombie);
	}

	public void AddNpc(EnumList.NPCTYPE _type, UnitNpc _npc)
	{
		if(_type == EnumList.NPCTYPE.Enemy)
		{
			sc_NpcEnemyList.Add (_npc);
		} else
		{
			sc_NpcList.Add (_npc);
		}
	}

	public void DelNpc(EnumList.NPCTYPE _type, UnitNpc _npc)
	{
		if(_type == EnumList.NPCTYPE.Enemy)
		{
			sc_NpcEnemyList.Remove (_npc);
		} else
		{
			sc_NpcList.Remove (_npc);
		}
	}

	public int GetNpcCount(EnumList.NPCTYPE _type)
	{
		if(_type == EnumList.NPCTYPE.Enemy)
		{
			return sc_NpcEnemyList.Count;
		} else
		{
			return sc_NpcList.Count;
		}
	}

	public int GetNpcBlockNum(EnumList.NPCTYPE _type, int _num)
	{
		if(_type == EnumList.NPCTYPE.Enemy)
		{
			return sc_NpcEnemyList [_num].BlockNum;
		} else
		{
			return sc_NpcList [_num].BlockNum;
		}
	}

	public void NpcDamage(EnumList.NPCTYPE _type, int _npcNum, int _damage, EnumList.DIR _dir)
	{
		if(_type == EnumList.NPCTYPE.Enemy)
		{
			sc_NpcEnemyList [_npcNum].Damage (_damage, _dir);
		} else
		{
			sc_NpcList [_npcNum].Damage (_damage, _dir);
		}
	}

	/// <summary>
	/// Returns -1 when the player is on a different floor from the one asked about; otherwise
	/// returns the player's x position.
	/// </summary>
	public float GetZombieTarget(int _floorNum)
	{
		if(sc_Player.FloorNum != _floorNum)
		{
			return -1;
		}

		return GetPlayerPosX();		
	}
		
	public Vector3 GetMoneyPos()
	{		
		return tm_MoneyPos.position;
	}	

	public void TrailMove(Transform _tm, Vector3 _targetPos, float _delay)
	{
		StartCoroutine (IE_TrailMove (_tm, _targetPos, _delay));
	}	

	/// <summary>
	/// The delay uses scaled time, and the move is skipped if the manager is inactive or the
	/// transform has gone.
	/// </summary>
	protected IEnumerator IE_TrailMove(Transform _tm, Vector3 _targetPos, float _delay)
	{
		yield return new WaitForSeconds (_delay);
		if(gameObject.activeSelf && null != _tm)
			_tm.position = _targetPos;
	}

  /// <summary>
  /// Waits on realtimeSinceStartup and checks once per frame, at end of frame, so the delay still
  /// passes when timeScale is 0.
  /// </summary>
  public static IEnumerator WaitForSecondsIgnoreTimeScale(float time)
  {
    float targetTime = Time.realtimeSinceStartup + time;

    while (Time.realtimeSinceStartup < targetTime)
    {
      yield return new WaitForEndOfFrame();
    }
  }

	public bool GetPlayerEnter(float _x, float _y)
	{		
		return sc_Player.GetPlayerEnter (_x, _y);
	}

	public int[] GetItemEquipInfo(int _chrNum)
	{
		return sc_InGameInfo.GetItemEquipInfo (_chrNum);
	}

	public int GetItemEquipInfo(int _chrNum, int _attackBtnNum)
	{ 
		// Casts the button number straight to an EQUIPWEAPON value, so button numbers must line up
		// with that enum's order.
		return sc_InGameInfo.GetItemEquipInfo (_chrNum, (EnumList.EQUIPWEAPON)_attackBtnNum);
	}

	public int GetItemEquipInfo(EnumList.EQUIPWEAPON _equipType)
	{
		return sc_InGameInfo.GetItemEquipInfo (Instance.GetPlayerNum(), _equipType);
	}

	public void SetItemEquipInfo(int _chrNum, int[] _info)
	{
		sc_InGameInfo.SetItemEquipInfo (_chrNum, _info);
	}

	public int GetStageStarTotal(int _chrNum)
	{
		return sc_InGameInfo.GetStageStar_Total(_chrNum);
	}

	public int GetUseStarCount(int _chrNum, int _invenType, int _itemNum)
	{
		return sc_InGameInfo.GetUseStarCount (_chrNum, _invenType, _itemNum);
	}

	public int GetUseStarCount_Total(int _chrNum)
	{
		return sc_InGameInfo.GetUseStarCount_Total (_chrNum);
	}

	public void Load_StageStar()
	{
		sc_InGameInfo.Load_StageStar ();
	}

	public void Save_StageStar()
	{
        sc_InGameInfo.Save_StageStar(PlayerNum, GetStageLv(), GetCurrentStageNum());
	}

	public void Save_StageStar(int _chrNum, int _lv, int _stage, int _starNum)
	{
		sc_InGameInfo.Save_StageStar (_chrNum, _lv, _stage, _starNum);
	}

	public int GetStageStar(int _chrNum, int _lv, int _stage)
	{
		return sc_InGameInfo.GetStageStar (_chrNum, _lv, _stage);
	}

	public int GetCurrentStageStar()
	{
		return sc_InGameInfo.GetStageStar (PlayerNum, GetStageLv(), GetCurrentStageNum ());
	}

	public void AddStar(int _n)
	{
		int star = sc_InGameInfo.AddStar (PlayerNum, GetStageLv(), GetCurrentStageNum(), _n);
		sc_Ui_InGameInfo.ShowStageStar (star);
	}

	public bool GetStageTmpStar(int _num)
	{
		return sc_InGameInfo.GetStageTmpStar (_num);
	}

	public int GetMaxStageNum()
	{
		if(0 == PlayerNum)
			return sc_InGameInfo.GetBaseInfo (EnumList.BASEINFOTYPE.Max_0_Stage);
		else if(1 == PlayerNum)
			return sc_InGameInfo.GetBaseInfo (EnumList.BASEINFOTYPE.Max_1_Stage);

		return 0;
	}

	public int GetMaxCutsceneNum()
	{
		return sc_InGameInfo.GetBaseInfo (EnumList.BASEINFOTYPE.CtNum_0);			
	}

	/// <summary>
	/// Only raises the stored cutscene number, and saves only when it changes. With 3 stored,
	/// passing 5 saves 5, while passing 2 changes nothing.
	/// </summary>
	public void SetMaxCutsceneNum(int _n)
	{
		if(_n > sc_InGameInfo.GetBaseInfo (EnumList.BASEINFOTYPE.CtNum_0))
		{
			sc_InGameInfo.SetBaseInfo (EnumList.BASEINFOTYPE.CtNum_0, _n);
			sc_InGameInfo.Save_BaseInfo ();
		}
	}

	public void SetBaseInfo(EnumList.BASEINFOTYPE _type, int _value, bool _add = false)
	{
    sc_InGameInfo.SetBaseInfo (_type, _value, _add);
	}

	private void ObtatinCash_Init()
	{		
		ObtainCash = 0;
	}

	public void AddObtainCash(int _value)
	{
		ObtainCash = ObtainCash + _value;
	}

	public int GetObtatinCash()
	{
		return ObtainCash;
	}

	private int ObtainCash = 0;

	private void ObtatinMoney_Init()
	{
		ObtainMoney [0] = 0;
		ObtainMoney [1] = 0;
	}

	/// <summary>
	/// Money_0 adds to slot 0; every other currency type adds to slot 1.
	/// </summary>
	public void AddObtainMoney(EnumList.BASEINFOTYPE _type, int _value)
	{
		if(EnumList.BASEINFOTYPE.Money_0 == _type)			
			ObtainMoney [0] = ObtainMoney [0] + _value;
		else
			ObtainMoney [1] = ObtainMoney [1] + _value;		
	}

	public int GetObtatinMoney(EnumList.BASEINFOTYPE _type)
	{
		if(EnumList.BASEINFOTYPE.Money_0 == _type)			
			return ObtainMoney [0];
		
		return ObtainMoney [1];
	}

	public int GetBaseInfo(EnumList.BASEINFOTYPE _type)
	{
		return sc_InGameInfo.GetBaseInfo (_type);
	}

  public void Save_BaseInfo()
  {
    sc_InGameInfo.Save_BaseInfo ();
  }

	public bool GetObtainStar()
	{
		return sc_InGameInfo.GetObtainStar ();
	}

	public void SetObtainStar(bool _state)
	{
		sc_InGameInfo.SetObtainStar (_state);
	}

	public bool[] GetObtainStarInfo()
	{
		return sc_InGameInfo.GetObtainStarInfo ();
	}

	public void StageStar_Init()
	{
        sc_InGameInfo.CurrentStar_Init(PlayerNum, GetStageLv(), GetCurrentStageNum());
	}

	public void ObtainStar_Init()
	{
		sc_InGameInfo.ObtainStar_Init ();
	}

	public void Hp_Init(int _totalHp)
	{
		sc_Ui_InGameInfo.Hp_Init (_totalHp);
	}

	public void Hp_Update(int _currentHp)
	{
		sc_Ui_InGameInfo.Hp_Update (_currentHp);
	}

	public int GetPlayerHpMax()
	{
		return sc_Player.Hp;
	}

	public void Bullet_Init(int _weaponBtnNum, int _totalBullet)
	{
		sc_Ui_InGameInfo.Bullet_Init (_weaponBtnNum, _totalBullet);
	}

	public void Bullet_Update(int _weaponBtnNum, int _currentBullet)
	{
		sc_Ui_InGameInfo.Bullet_Update (_weaponBtnNum, _currentBullet);
	}

	public void Magazine_Update(int _totalCount, int _currentCount)
	{
    sc_Ui_InGameInfo.SetMagazine (_totalCount, _currentCount);
	}

  public void ui_OnItemTimer_Init(float _time)
  {
    sc_Ui_InGameInfo.OnItemTimer_Init (_time);
  }

  public void ui_OnItemTimer()
  {
    sc_Ui_InGameInfo.OnItemTimer();
  }

  public void ui_OnHammerTimer_Init(float _time)
  {
    sc_Ui_InGameInfo.OnHammerTimer_Init (_time);
  }

  public void ui_OnHammerTimer()
  {
    sc_Ui_InGameInfo.OnHammerTimer ();
  }

  public bool Ui_InGameInfoActive
  {
    get {
      return sc_Ui_InGameInfo.gameObject.activeSelf;
    }
    set {
      sc_Ui_InGameInfo.gameObject.SetActive(value);
    }
  }

	public void ShowIconSpeechBubble(EnumList.SPEECHBUBBLETYPE _type, EnumList.TALK _talk, int _floorNum, Transform _tm, float _sizeY)
	{
		Sound.Instance.Play (Sound.SOUNDMENU.SpeechBubbleOpen);
		sc_IconList.ShowIconSpeechBubble (_type, _talk, _floorNum, _tm, _sizeY);
	}

	public void ShowIconSpeechBubble_Ui(EnumList.SPEECHBUBBLETYPE _type, EnumList.TALK _talk, EnumList.DIR _bubbleDir, Vector3 _pos, float _lifeTime)
	{
		Sound.Instance.Play (Sound.SOUNDMENU.SpeechBubbleOpen);
		sc_IconList.ShowIconSpeechBubble_Ui (_type, _talk, _bubbleDir, _pos, _lifeTime);
	}

	public void ShowIconBulletZero(Transform _tm, float _sizeY)
	{
		sc_IconList.ShowIconBulletZero (_tm, _sizeY);
	}

	public void HideIconGunLoad()
	{
		sc_IconList.HideIconGunLoad ();
	}

	public void ShowIconBulletCount(Transform _tmTarget, float _offsetY, int _currentCount, int _totalCount)
	{
		sc_IconList.ShowIconBulletCount (_tmTarget, _offsetY, _currentCount, _totalCount);
	}

	public void ShowIconGunLoad(Transform _tmTarget, float _offsetY, int _currentCount, int _totalCount, float _time)
	{
		sc_IconList.ShowIconGunLoad (_tmTarget, _offsetY, _currentCount, _totalCount, _time);
	}

  public void SetHammerGunLoad_Init(bool _state)
  {
    sc_IconList.SetHammerGunLoad_Init (_state);
  }

  public void SetHammerGunLoad(int _totalBullet)
  {
    sc_IconList.SetHammerGunLoad (_totalBullet);
  }

	public void ShowIconItemKey(EnumList.TRIGGERITEMKEY _key, Transform _tm)
	{
		sc_IconList.ShowIconItemKey (_key, _tm);
	}

	public void ShowMoveMoney(Vector3 _startPos, Vector3 _endPos, Delegate_Void _deathEvent)
	{
		sc_IconList.sc_MoveMoney.Show (_startPos, _endPos, _deathEvent);
	}

	/// <summary>
	/// Maps a game-world point to the UI camera's world space by going through viewport coordinates
	/// of go_Camera[0] and then go_Camera[1]. It also moves this manager's own transform to that
	/// point.
	/// </summary>
	public Vector3 GetInGameWorldPosToUiPos(Vector3 _pos)
	{
		Vector3 viewportPos = go_Camera [0].WorldToViewportPoint (_pos);
		Vector3 uiPos = go_Camera [1].ViewportToWorldPoint (viewportPos);
		this.transform.position = uiPos;

		return uiPos;
	}

  public void SetEffectCameraActive(bool _state)
  {
    for(int i=0; i<go_EffectCamera.Length; ++i)
      go_EffectCamera [i].SetActive (_state);
  }

  public void OnBulletShake()
  {
    sc_Ui_InGameInfo.OnBulletShake ();
  }

  public void OnHpShake()
  {
    sc_Ui_InGameInfo.OnHpShake ();
  }

	/// <summary>
	/// Step 0 hides the attack button and the first gun button only before any stage is unlocked
	/// (max stage 0). Any other step shows them again.
	/// </summary>
	public void TutoCtl(int _n)
	{
		if (_n == 0) {
			if (0 == GetMaxStageNum ()) {
				sc_Ui_InGameInfo.CtlBtn_Hide(EnumList.BTNLIST.btn_Attack, false);
				sc_Ui_InGameInfo.BtnGunAttack1_Active = false;
			}
		} else {
			sc_Ui_InGameInfo.CtlBtn_Hide(EnumList.BTNLIST.btn_Attack, true);
			sc_Ui_InGameInfo.BtnGunAttack1_Active = true;
		}
	}
    
	/// <summary>
	/// Checks the guards before starting step _showPlayNum of an event sequence. Once the step
	/// index reaches HitTime.Length the sequence ends, which is what stops the chain that
	/// IE_OnEvent continues.
	/// </summary>
	public void OnIngameEvent(GameObject _runGo, IngameEventList _info, int _showPlayNum)
	{
		if(null == _info)
			return;
		
		if(null == _runGo || !_runGo.activeSelf)
			return;

		if(0 == _info.HitTime.Length || _showPlayNum >= _info.HitTime.Length)
			return;

		StartCoroutine (IE_OnEvent (_runGo, _info, _showPlayNum));
	}

	/// <summary>
	/// Waits HitTime[_playNum] scaled seconds, runs that step's event and sound, then starts the
	/// next step. Each delay is therefore counted from the previous step: HitTime {0.5, 1.0} fires
	/// at 0.5 s and 1.5 s. EventList must be at least as long as HitTime, while SoundList may be
	/// shorter or null.
	/// </summary>
	protected IEnumerator IE_OnEvent(GameObject _runGo, IngameEventList _info, int _playNum)
	{		
		yield return new WaitForSeconds (_info.HitTime [_playNum]);

		if(gameObject.activeSelf)
		{
			if(null != _runGo && _runGo.activeSelf)
			{
				switch(_info.EventList[_playNum])
				{
				case EnumList.EVENTLIST.None:
				break;
				case EnumList.EVENTLIST.StageComplete:
					Instance.StageComplete ();
					break;
				case EnumList.EVENTLIST.ItemKey_Heal:
					AddItemKey (EnumList.TRIGGERITEMKEY.Heal, 1);
					ShowIconItemKey (EnumList.TRIGGERITEMKEY.Heal, _runGo.transform);
					break;
				case EnumList.EVENTLIST.ItemKey_Electric:
					AddItemKey (EnumList.TRIGGERITEMKEY.Electric, 1);
					break;
				case EnumList.EVENTLIST.ItemKey_Key:
					sc_Ui_InGameInfo.ShowBtnKey ();
					AddItemKey (EnumList.TRIGGERITEMKEY.Key, 1);
					ShowIconItemKey (EnumList.TRIGGERITEMKEY.Key, _runGo.transform);
					break;
				case EnumList.EVENTLIST.CashBox:
					// The all-stage flag adds 2 cash icons on top of Info.CashBoxValue.
					int v = 0;

					if(true == GetAllStageLv())
						v = 2;

					Manager.Instance.ShowIconCash (_runGo.transform.position, Info.CashBoxValue+v);
					break;
				case EnumList.EVENTLIST.NpcOn:
					bNpcActive = true;
					break;
				case EnumList.EVENTLIST.NpcOff:
					bNpcActive = false;
					break;
				}
		
				if(null!=_info.SoundList && _playNum < _info.SoundList.Length)
					Sound.Instance.Play (_info.SoundList [_playNum]);

				// Always true at this point; the bounds check in OnIngameEvent is what ends the
				// chain.
				if(_playNum < _info.HitTime.Length)
					OnIngameEvent(_runGo, _info, _playNum+1);
			}
		}
	}

	public void AddItemKey(EnumList.TRIGGERITEMKEY _key, int _n)
	{
		sc_InGameInfo.AddItemKey (_key, _n);
	}

	public int GetItemKey(EnumList.TRIGGERITEMKEY _key)
	{
		return sc_InGameInfo.GetItemKey (_key);
	}

	public void ItemKey_Init()
	{
		sc_InGameInfo.ItemKey_Init ();
	}

	public void SetParent(Transform _tm, Transform _parent)
	{
		_tm.SetParent (_parent);
	}

	/// <summary>
	/// With no map-combine checker assigned, every position counts as block 0.
	/// </summary>
	public int GetBlockNum(int _floorNum, float _posX)
	{
		if(null == sc_MapCombineCheck)
			return 0;

		return sc_MapCombineCheck.GetBlockNum (_floorNum, _posX);
	}

	public void OnBlockCombine(int _floorNum, int _blockNum0, int _blockNum1)
	{
		if(null == sc_MapCombineCheck)
			return;

		sc_MapCombineCheck.OnBlockCombine (_floorNum, _blockNum0, _blockNum1);
	}

	public void btn_Key()
	{
		sc_Player.TriggerItemAction ();
	}

	private float AddVideoTime = 0;
	private void AddVideoTiem_Update()
	{
		AddVideoTime += RealTime.deltaTime;
	}

	public float GetAddVideoTime()
	{
		return AddVideoTime;
	}

	/// <summary>
	/// Stores whole seconds only and then resets the counter, so fractions are dropped: 12.8 s
	/// saves 12, and the 0.8 s is lost.
	/// </summary>
	public void SaveAddVideTime()
	{
		csKey.AddVideoTime ((int)AddVideoTime);
		AddVideoTime = 0;
	}

  public void ui_Img_NpcUpdate ()
  {
    sc_Ui_InGameInfo.ui_Img_NpcUpdate ();
  }

  public Sound.SOUNDMENU GetFootSound()
  {
    return sound_FootSound;
  }

  public void SetFootSound(Sound.SOUNDMENU _sound)
  {
    sound_FootSound = _sound;
  }

	private float Test_PlayTime = 0;
	public UILabel Label_TestPlayTime;
	public InGamePause sc_InGamePause;

	/// <summary>
	/// Creates the TEST_PLAYTIME key with 0 when it is missing, so the read that follows has a
	/// value.
	/// </summary>
	public void Test_LoadPlayTime()
	{
		if(false == csKey.HasKey ("TEST_PLAYTIME"))
			csKey.SetInt ("TEST_PLAYTIME", 0);

		Test_PlayTime = csKey.GetInt ("TEST_PLAYTIME");
	}

	public void Test_PlayTime_Update()
	{
		csKey.SetInt ("TEST_PLAYTIME", (int)Test_PlayTime);
	}

	/// <summary>
	/// Adds the frame time and shows hours:minutes with zero padding. For 3725 s: 3725 * 0.01666 =
	/// 62.06, giving 62 minutes, which is 1 hour and 2 minutes, shown as "01:02". Because 0.01666
	/// is slightly below 1/60, a minute only ticks over just after each full 60 s.
	/// </summary>
	public void Test_GetPlayTime()
	{
		Test_PlayTime = Test_PlayTime + Time.deltaTime;

		int min = (int)(Test_PlayTime * 0.01666f); //1분
		int hour = min / 60;
		min = min % 60;
    Label_TestPlayTime.text = ((hour<10)? "0"+hour : hour.ToString()) +":"+ ((min<10)? "0"+min : min.ToString());
	}

  public Transform[] tm_PosList;
}

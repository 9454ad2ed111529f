/*
 * Runs the upgrade scene: it loads the selected character's equipped items into EquipNum, unlocks
 * or locks one button per equip slot, and routes a slot press to the matching upgrade bars, the
 * inventory list and the preview dummy. Star counts come from Manager and are shown as available
 * over total, and a pool of star sprites flies between the counter and the screen. A star reset
 * clears saved upgrade fields for every character and inventory type whose reset option is on,
 * then reloads the inventory. A first-visit tutorial is shown in steps.
 */
using UnityEngine;

public class up_Manager : MonoBehaviour {
	
	public Transform[] tm_UpgreadTypeBtnList;
	public up_Inventory sc_up_Inventroy;
	
	public GameObject[] go_UpgreadBarList;
	public up_UpgreadBar[] sc_UpgreadBar_Chr;
	public up_UpgreadBar[] sc_UpgreadBar_Armor;
	public up_UpgreadBar[] sc_UpgreadBar_Gun;
	public up_UpgreadBar[] sc_UpgreadBar_Hammer;
	public up_UpgreadBar[] sc_UpgreadBar_Item;
	public UISprite[] img_ItemColor;
	
	public IconList	sc_IconList;

	public Transform 	tm_Star;
	public UILabel 		Label_StarCount;	
	public UILabel 		Label_MoneyCount;	
	
	public Transform[] 	tm_ChrPosList;
	public MoveStar[] 	sc_MoveStar;
	
	/// <summary>
	/// Equipped item number per slot, filled by EquipInit; a negative value means the slot is
	/// empty, which locks its button.
	/// </summary>
	int [] EquipNum;
	int SelectChr = 0;
	
	int TotalStar;
	int UseStar;
	
	/// <summary>
	/// Next star sprite to reuse from sc_MoveStar; it wraps to 0, so the pool is used round-robin.
	/// </summary>
	int MoveStarNum = 0;
	
	public UILabel TestLabel;
	
	ObjectShake sc_ObjectShake = new ObjectShake();
	
	public GameObject go_ScreenHide;
	
	public UILabel[] Label_EquipItemStat0_List;	// 베이스
	public UILabel[] Label_EquipItemStat1_List;	// 최종
	
	public up_Reset sc_up_Reset;

	//----------------------------
	// 튜토리얼
	//----------------------------
	// 기존사용자
	//1. 왼쪽 아이템 버튼을 보여준다 "스테이지에서 얻은 아이템을 강화시킬 수 있어요"
	//2. 아이콘을 누르면 해당아이템의 창이 나오고 "아이템을 강화시키려면 별이 필요해요. 별을 사려면 상점으로 이동해주세요" -> 후에 한번만 나오도록 채크완료(튜토리얼 테이터 추가)
	public GameObject[] Tuto_Upgread;
	public up_Dummy sc_Up_Dummy;
	public up_DamagePlotter sc_up_DamagePlotter;
	
	
	/// <summary>
	/// EquipInit must run before the button, colour and stat updates below, because they all index
	/// EquipNum.
	/// </summary>
	void Start () {
		HideMoveStar();
		
		Star_Update();
		EquipInit();
		HideUpgreadBarList();
		HideInventory();
		
		sc_IconList.Init();
		sc_IconList.IconHideAll();
		
		// The inventory gets two callbacks: one shows the upgrade bars and one changes the preview
		// dummy's pose.
		sc_up_Inventroy.Init(ShowItmeUpgreadBar, btn_SelectItemEvent);
		
		sc_Up_Dummy.SetType(up_Dummy.POSELIST.Idle);
		OnChrPosReset();
		EquipItemNull_Check();
		InvenTypeBtnActive_Update();
		ItemColor_Update();
		ui_EquipItemStat_Update();
		sc_up_Reset.btn_Close();
		Tuto_Upgread_Check();
		sc_up_DamagePlotter.HidePlotter();
		
		
		// Marks the upgrade start tutorial as done when the highest stage reached is below 3.
		if(Manager.Instance.GetMaxStageNum() < 3) {
			FileSaveLoad.SetTuto(EnumList.TUTOLIST.Upgread_Start, true);
		}

	}
	
	public void btn_SelectItemEvent(int _invenType, int _itemNum) {
		sc_Up_Dummy.SetPlayerItem(_invenType, _itemNum);
		sc_Up_Dummy.SetType(_invenType, _itemNum);
	}	
	
	/// <summary>
	/// Builds a base and two upgraded values per slot from character 0's inventory and writes them
	/// as text through up_UpgreadBar.GetStatText.
	/// </summary>
	public void ui_EquipItemStat_Update() {
		int[]	baseStat 	= new int[Info.EquipCount];
		int[] 	topStat0 	= new int[Info.EquipCount]; // 건데이터
		int[] 	topStat1 	= new int[Info.EquipCount]; // 옵션데이터
		
		for(int i=0; i<Info.EquipCount; i++) {
			int invenType = 0;
			// Slot 1 reads from inventory type 0, the same type as slot 0.
			if(i == 1) {
				invenType = 0;
			}
			else {
				invenType = i;
			}
			
			int[] data = Manager.Instance.GetInventory(0, invenType, EquipNum[i]);
			
			baseStat[i] 	= data[0];		// 기본스텟("Base", data)
			// The upgraded value is the base plus a bonus field, for example base 10 and field 2
			// equal to 5 show as 15.
			topStat0[i]		= data[2]+baseStat[i];	// 업글스텟(건업글)("Top", data)
			topStat1[i] 	= data[3]+baseStat[i];	// 업글스텟(악세서리)("Top", data)
			
			

		}
		
		for(int i=0; i<Info.EquipCount; i++) {
			Label_EquipItemStat0_List[i].text =	up_UpgreadBar.GetStatText(i, 0, EquipNum[i], baseStat[i], topStat0[i]);
			Label_EquipItemStat1_List[i].text = up_UpgreadBar.GetStatText(i, 1, EquipNum[i], baseStat[i], topStat1[i]);
		}
	}
	
	/// <summary>
	/// Fills two empty slots when a suitable item is owned, and saves only if something changed.
	/// </summary>
	void EquipItemNull_Check() {
		
		int[] chrInvenBaseInfo = Manager.Instance.GetItemEquipInfo(SelectChr);
		bool bSave = false;
		
		
		// 총 없으면
		int []resultData = Manager.Instance.GetInventory(SelectChr, 0, 1);// 관통샷
		// Slot 1 gets item 1 of type 0 when that item's first field is 0 or more.
		if(chrInvenBaseInfo[1] < 0 && resultData[0] >= 0) {
			chrInvenBaseInfo[1] = 1;
			bSave = true;
		}
		
		// For slot 4, item 1 is preferred and item 0 is tried only if item 1 is not owned.
		if(chrInvenBaseInfo[4] < 0) {
			resultData = Manager.Instance.GetInventory(SelectChr, 4, 1);// 펫
			if(resultData[0] >= 0) {
				chrInvenBaseInfo[4] = 1;
				bSave = true;
			}
			else {
				resultData = Manager.Instance.GetInventory(SelectChr, 4, 0);// 로보
				if(resultData[0] >= 0) {
					chrInvenBaseInfo[4] = 0;
					bSave = true;
				}
				
			}			
		}
		
		if(bSave) {
			Manager.Instance.SetItemEquipInfo(SelectChr, chrInvenBaseInfo);
			FileSaveLoad.Save_EquipInfo(SelectChr, Info.GetArrayToString(chrInvenBaseInfo));
		}
		
		
	}
	
	/// <summary>
	/// Slots beyond the button list are skipped, but the two stat label lists are indexed by the
	/// same i and need an entry for each button.
	/// </summary>
	public void InvenTypeBtnActive_Update() {
		for(int i=0; i<EquipNum.Length; i++) {
			if(i >= tm_UpgreadTypeBtnList.Length) {
				continue;
			}
			
			bool bActive = false;
			
			if(EquipNum[i] < 0) {
				tm_UpgreadTypeBtnList[i].GetComponent<UISprite>().spriteName = "World_Lock";
				tm_UpgreadTypeBtnList[i].GetComponent<UISprite>().color = Info.GetColor(135, 135, 135);
				// Disabling the child's collider stops presses on a locked slot.
				tm_UpgreadTypeBtnList[i].GetChild(0).GetComponent<BoxCollider>().enabled = false;
				bActive = false;
			}
			else {
				tm_UpgreadTypeBtnList[i].GetComponent<UISprite>().spriteName = Info.GetItemImgName((EnumList.EQUIPWEAPON)i, EquipNum[i]);
				tm_UpgreadTypeBtnList[i].GetComponent<UISprite>().color = Color.white;
				tm_UpgreadTypeBtnList[i].GetChild(0).GetComponent<BoxCollider>().enabled = true;
				bActive = true;
			}
			
			Label_EquipItemStat0_List[i].gameObject.SetActive(bActive);
			Label_EquipItemStat1_List[i].gameObject.SetActive(bActive);
		}
	}
	
	/// <summary>
	/// Only unlocked slots get recoloured, so locked buttons keep their grey.
	/// </summary>
	void InvenTypeBtnSelectColor(int _selectNum) {
		for(int i=0; i<EquipNum.Length; i++) {
			if(i >= tm_UpgreadTypeBtnList.Length) {
				continue;
			}
			
			if(EquipNum[i] >= 0) {
				if(_selectNum == i) {
					tm_UpgreadTypeBtnList[i].GetChild(0).GetComponent<UIButton>().defaultColor = Info.GetColor(255, 232, 135);
				}
				else {
					tm_UpgreadTypeBtnList[i].GetChild(0).GetComponent<UIButton>().defaultColor = Info.GetColor(135, 135, 135);
				}
			}
			
		}
	}
	
	/// <summary>
	/// img_ItemColor must not be longer than EquipNum.
	/// </summary>
	public void ItemColor_Update() {
		for(int i=0; i<img_ItemColor.Length; i++) {
			img_ItemColor[i].color = Info.GetItemColor(EquipNum[i]);
		}
	}
	
	/// <summary>
	/// All anchor positions are gathered, but only the first one is used to place character 0.
	/// </summary>
	void OnChrPosReset() {
		Vector3[] chrPos = new Vector3[tm_ChrPosList.Length];
		for(int i=0; i<chrPos.Length; i++) {
			chrPos[i] = tm_ChrPosList[i].position;
		}
		
		Manager.Instance.sc_ChrList.ShowChr(0, chrPos[0]);
	}
	
	void Update() {
		sc_ObjectShake.run_CameraShake();
		
	}
	
	/// <summary>
	/// Slot 1 is passed to the dummy only when it holds an item; slots 0, 2 and 3 are passed even
	/// when negative.
	/// </summary>
	void EquipInit() {
		EquipNum = Manager.Instance.GetItemEquipInfo(SelectChr);
		sc_Up_Dummy.SetPlayerItem(0, EquipNum[0]);
		
		if(EquipNum[1] >= 0) {
			sc_Up_Dummy.SetPlayerItem(1, EquipNum[1]);
		}
		
		sc_Up_Dummy.SetPlayerItem(2, EquipNum[2]);
		sc_Up_Dummy.SetPlayerItem(3, EquipNum[3]);
	}
	
	public int GetEquipItem(EnumList.EQUIPWEAPON _type) {
		return EquipNum[(int)_type];
	}
	
	/// <summary>
	/// Each change is written to storage at once as the whole slot array.
	/// </summary>
	public void SetEquipItem(EnumList.EQUIPWEAPON _type, int _itemNum) {
		EquipNum[(int)_type] = _itemNum;
		
		FileSaveLoad.Save_EquipInfo(SelectChr, Info.GetArrayToString(EquipNum));
	}
	
	public void btn_GoMenu() {
		Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
		// Time scale is set back to 1 before leaving the scene.
		Manager.Instance.OnTimeScale(1);
		Manager.Instance.btn_GoMenu();
	}
	
	void HideUpgreadBarList() {
		for(int i=0; i<go_UpgreadBarList.Length; i++) {
			go_UpgreadBarList[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Opens the bars and inventory for slot _n, points the dummy at that item, highlights the
	/// button and hides any flying stars.
	/// </summary>
	void SetUpgreadType(int _n) {
		Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
		
		ShowItmeUpgreadBar(_n, EquipNum[_n]);
		ShowInventory(SelectChr, _n);
		
		sc_Up_Dummy.SetPlayerItem(_n, EquipNum[_n]);
		sc_Up_Dummy.SetType(_n, EquipNum[_n]);
		
		InvenTypeBtnSelectColor(_n);
		HideMoveStar();
	}
	
	void btn_UpgreadType(GameObject _go) {
		_go.SetActive(false);
		_go.SetActive(true);
		// The slot number is the text after '@' in the button's name, for example "btn@2" gives 2;
		// a name without '@' throws at the index.
		int n = int.Parse(_go.name.Split('@')[1]);
		
		SetUpgreadType(n);
	}

	public void btn_UpgreadType_Gun0(GameObject _go) {
		_go.SetActive(false);
		_go.SetActive(true);
		int n = int.Parse(_go.name.Split('@')[1]);
		SetUpgreadType(n);
	}
	
	public void btn_UpgreadType_Gun1(GameObject _go) {
		_go.SetActive(false);
		_go.SetActive(true);
		int n = int.Parse(_go.name.Split('@')[1]);
		SetUpgreadType(n);
	}
	
	/// <summary>
	/// Types 0 and 1 share bar group 0; every group is hidden before the chosen one is turned on.
	/// </summary>
	public void ShowItmeUpgreadBar(int _invenType, int _itemNum) {
		int n = 0;
		if(_invenType <= 1) {
			n = 0;
		}
		else {
			n = _invenType;
		}
			
		for(int i=0; i<go_UpgreadBarList.Length; i++) {
			go_UpgreadBarList[i].SetActive(false);
			if(i == n) {
				Manager.Instance.GameObjectActive(go_UpgreadBarList[i], true, 0.2f);
			}
		}
		
		
		// The inventory is read with the group number, so a type 1 request reads type 0 data.
		int selectItemNum = Manager.Instance.GetInventory(SelectChr, n, _itemNum)[0];

		
		switch(n) {
		case 0:
		case 1:
			for(int i=0; i<sc_UpgreadBar_Gun.Length; i++) {
				sc_UpgreadBar_Gun[i].Init(SelectChr, n, _itemNum, selectItemNum, i);
			}		
			break;	
		case 2:
			for(int i=0; i<sc_UpgreadBar_Armor.Length; i++) {
				sc_UpgreadBar_Armor[i].Init(SelectChr, n, _itemNum, selectItemNum, i);
			}	
			
			break;	
		case 3:
			for(int i=0; i<sc_UpgreadBar_Hammer.Length; i++) {
				sc_UpgreadBar_Hammer[i].Init(SelectChr, n, _itemNum, selectItemNum, i);
			}	
			
			break;	
		case 4:
			// Type 4 sets up only its first bar and hides the second.
			sc_UpgreadBar_Item[0].Init(SelectChr, n, _itemNum, selectItemNum, 0);// 별가루회복
			sc_UpgreadBar_Item[1].gameObject.SetActive(false);// 별가루회복
			
			break;	
		}
	}


	void ShowInventory(int _chrNum, int _invenType) {
		sc_up_Inventroy.Show(_chrNum, _invenType, EquipNum[_invenType]);

		sc_up_Inventroy.gameObject.SetActive(true);
	}
	
	void HideInventory() {
		sc_up_Inventroy.gameObject.SetActive(false);
	}	
	
	public void SetItemUseStar(int _chrNum, int _invenType, int _selectItem) {
		sc_up_Inventroy.SetItemUseStar(_chrNum, _invenType, _selectItem);
	}	
	
	public void Star_Update() 
	{
		UseStar = Manager.Instance.GetUseStarCount_Total(SelectChr);
		TotalStar = Manager.Instance.GetStageStarTotal(SelectChr);
		
		
		// Shows available stars as total minus used, with thousands separators, for example 1234
		// becomes "1,234".
		string starStr = (TotalStar - UseStar).ToString("#,##0") + " / " + TotalStar.ToString("#,##0");
		
		if(Manager.Instance.GetAllStageLv()) {
			starStr += "(10)";
		}
		Label_StarCount.text = starStr;
		
	}
		
	public int GetAvailableStar() {
		return TotalStar - UseStar;
	}
	
	/// <summary>
	/// A positive value marks more stars as used and lowers the available count; this label has no
	/// separators and no "(10)" suffix, for example total 50, used 20, add 5 gives "25 / 50".
	/// </summary>
	public void AddAvailableStar(int _addValue) {
		UseStar += _addValue;
		Label_StarCount.text = (TotalStar - UseStar) + " / " + TotalStar;
	}
	
	public void Shake_Star(EnumList.CAMERASHAKE _power) {
		sc_ObjectShake.OnCameraShake_UI(_power, true, tm_Star);
	}
	
	public void Shake_ItemTypeBtn(EnumList.CAMERASHAKE _power, int _itemType) {
		sc_ObjectShake.OnCameraShake_UI(_power, true, tm_UpgreadTypeBtnList[_itemType]);
	}

			
	
	public void ShowIconDamage(Vector3 _pos, int _n) {
		sc_IconList.ShowIconDamage(_pos, _n);
	}

	
	public void HideMoveStar() {
		for(int i=0; i<sc_MoveStar.Length; i++) {
			sc_MoveStar[i].gameObject.SetActive(false);
		}
	}
	
	public void SetMoveStarDeathEvent(Delegate_Void _deathEvent) {
		for(int i=0; i<sc_MoveStar.Length; i++) {
			sc_MoveStar[i].SetMoveStarDeathEvent(_deathEvent);
		}
	}
	
	/// <summary>
	/// When _bIn is true, the star flies from the counter to _pos; otherwise it flies from _pos
	/// back to the counter.
	/// </summary>
	public void ShowMoveStar(bool _bIn, Vector3 _pos) {
		if(_bIn) {
			sc_MoveStar[MoveStarNum].SetMove(0, 2.0f, tm_Star.position, _pos);
		}
		else {
			sc_MoveStar[MoveStarNum].SetMove(0, 2.0f, _pos, tm_Star.position);	
		}
		
		// With three sprites the order is 0, 1, 2, 0, so a fourth quick call reuses a star that
		// may still be moving.
		MoveStarNum ++;
		
		if(MoveStarNum >= sc_MoveStar.Length) {
			MoveStarNum = 0;
		}
	}
	
	
	public void btn_StarReset() {
		Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
		sc_up_Reset.Open(OnStarReset);
	}
	
	/// <summary>
	/// Reset flow: hide the panels and the info popup, cover the screen, clear the chosen upgrade
	/// fields in storage, then reload and refresh.
	/// </summary>
	void OnStarReset() {
		HideUpgreadBarList();
		HideInventory();
		
		go_ScreenHide.SetActive(true);
		Manager.Instance.GameObjectActive(go_ScreenHide, false, 1.0f);
		
		OnChrPosReset();
		
		sc_up_Inventroy.sc_up_ItemLvInfo.Hide();
		
		//==========================================
		// 리셋시 배경 옵션 변경
		//==========================================
		for(int char_n=0; char_n<Info.ChrCount; char_n++) {
			for(int invenType_n=0; invenType_n<Info.InvenTypeCount; invenType_n++) {
				// invenType_n-1 해주는 이유는 리셋창에서 별리셋(10개) 인덱스가 0번부터 시작하기때문에
				int checkInvenType = invenType_n-1;
				
				// Types 0 and 1 both check reset option 0, type 2 checks option 1, and so on.
				if(checkInvenType < 0) {
					checkInvenType = 0;
				}
				
				if(sc_up_Reset.GetInvenBgState(checkInvenType)) {
					for(int itemNum_n=0; itemNum_n<Info.GetInvenItemCount(invenType_n); itemNum_n++) {
						// Each saved inventory record is split on '/' and fields 2 and 3 are set
						// to "0"; the other fields are kept.
						string[] data = FileSaveLoad.Load_Inventory(char_n, invenType_n, itemNum_n).Split('/');
						data[2] = "0";
						data[3] = "0";
						
						FileSaveLoad.Save_Inventory(char_n, invenType_n, itemNum_n, FileSaveLoad.GetSaveString(data));
					}
				}
			}
		}
		
		// Reloading makes Manager's in-memory inventory match what was just saved, before the
		// counts and labels are refreshed.
		Manager.Instance.Load_Inventory();
		
		Star_Update();
		ui_EquipItemStat_Update();
	}
	
	
	/// <summary>
	/// The first tutorial step shows only once, because the end flag is saved as soon as it
	/// appears.
	/// </summary>
	void Tuto_Upgread_Check() {
		for(int i=0; i<Tuto_Upgread.Length; i++) {
			Tuto_Upgread[i].SetActive(false);
		}
		
		if(!FileSaveLoad.GetTuto(EnumList.TUTOLIST.Upgread_End)) {
			Tuto_Upgread[0].SetActive(true);
			
			FileSaveLoad.SetTuto(EnumList.TUTOLIST.Upgread_End, true);
		}
	}
	
	public void Tuto_Upgread_btn0() {
		Tuto_Show(1);
		SetUpgreadType(0);
	}
	
	public void Tuto_Upgread_GoMap() {
		Tuto_Show(2);		
	}
	
	
	
	/// <summary>
	/// Shows only step _n and hides every other step.
	/// </summary>
	void Tuto_Show(int _n) {
		for(int i=0; i<Tuto_Upgread.Length; i++) {
			if(i == _n) {
				Tuto_Upgread[i].SetActive(true);
			}
			else {
				Tuto_Upgread[i].SetActive(false);	
			}
		}		
	}
}

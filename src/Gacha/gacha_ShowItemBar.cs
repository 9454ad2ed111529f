/*
 * Shows one gacha item result (its level, two upgrade stats and an experience bar that animates
 * one step per gain) and writes the new level or experience back to the inventory. Init reads the
 * stored row, then SetExp works out the bar's start and end fill and saves the outcome. Update
 * drives run_ExpUpdate, which plays the fill and, when it ends, starts either LvUp or the
 * paid-experience offer. Accepting that offer comes back through OnCashExp, which repeats the
 * SetExp step with one more experience. SetEventBtn should be called before Init, since SetExp may
 * already fire the show callback.
 */
using UnityEngine;
using System.Collections;

public class gacha_ShowItemBar : MonoBehaviour {

	public UILabel	Lable_ItemLv;

	public UISprite[] img_UpgreadType;
	public UILabel[] Label_Stat;
	public UILabel[] Label_StatLv;

	public UISprite img_ItemType;
	public UISprite img_Item;
	public UISprite img_Exp;

	public Transform tm_fx_ExpPos;
	public GameObject go_fx_Exp;
	

	public GameObject[] go_LvUp_ShowList;
	public UISprite img_ItemColor;
	Delegate_Void Event_Lv;
	Delegate_Void Event_ShowBtn;
	Delegate_Void Event_HideBtn;

	int ChrNum;
	int InvenType;
	int ItemNum;	//장비 번호
	int Lv;  //장비 레벨
	bool bExp;

	float[] Exp = new float[2];
	Vector3[] ExpPos = new Vector3[]{ Vector3.zero, Vector3.zero };
	bool bLvUp;
	float ExpAmount;

	float ExpTime;
	int ExpValue;

	int[] UpgreadTypeLv = new int[2];

	public UILabel Label_CashCount;
	public gacha_CashExp sc_gacha_CashExp;

	void Update(){
		run_ExpUpdate();
	}


	public void Hide(){
		this.gameObject.SetActive(false);
	}
	public void Init(int _chrNum, int _invenType, int _itemNum){
		this.gameObject.SetActive(true);
		img_ItemColor.color = Info.GetItemColor(_itemNum);
		// The inventory row holds the level at index 0 (negative when the item is not owned yet),
		// experience at 1, and the two upgrade-type levels at 2 and 3.
		int[] inventory = Manager.Instance.GetInventory(_chrNum, _invenType, _itemNum); 
		bool bNew = inventory[0] < 0;

		ChrNum		=	_chrNum;
		InvenType	=	_invenType;
		ItemNum		=	_itemNum;
		
		img_ItemType.spriteName	= Info.GetItemTypeImgName((EnumList.EQUIPWEAPON)_invenType);
		img_Item.spriteName	= Info.GetItemImgName((EnumList.EQUIPWEAPON)_invenType , _itemNum);

		if(bNew){
			Lv			= 0;
			csKey.SetInt("ALRAM_UPGREAD", 1);
		}else{
			Lv			= inventory[0];
		}
		ExpValue		= inventory[1];
		// Lv is zero-based, so a stored level 0 is shown as LV 1.
		Lable_ItemLv.text	= "LV "+(Lv+1);
		for(int i=0;i<2;i++){
			if(bNew){
				UpgreadTypeLv[i] = 0;
			}else{
				UpgreadTypeLv[i] = inventory[i+2];
			}
			InfoUpdate(_chrNum, _invenType, _itemNum, Lv, i, UpgreadTypeLv[i]);
			img_UpgreadType[i].spriteName = Info.GetItemTypeImgName((EnumList.EQUIPWEAPON)_invenType , i, _itemNum);
		}
        
		// Lerp clamps a negative t to the start, so starting at -0.5 holds the bar still for about
		// 0.6 s (0.5 / 0.8) before it moves.
		ExpTime = -0.5f;
		SetExp(bNew, _invenType, _itemNum, Lv, ExpValue);
		sc_gacha_CashExp.Init(OnCashExp);
		
	}
	public void SetEventBtn(Delegate_Void _eventShow, Delegate_Void _eventHide){
		Event_ShowBtn	= _eventShow;
		Event_HideBtn	= _eventHide;
	}
	/// <summary>
	/// ExpValue becomes the value SetExp stored on the previous step, and starting ExpTime at 0
	/// skips the initial delay.
	/// </summary>
	public void OnCashExp(){
		ExpValue++;
		ui_CashCount_Update();
        ExpTime = -0f;
		SetExp(false, InvenType, ItemNum, Lv, ExpValue);
		if(Event_HideBtn != null)	Event_HideBtn();
	}
	/// <summary>
	/// True only when experience exactly equals the requirement: 1 at level 0, 2 at levels 1 to 5,
	/// and 3 otherwise. For example, (3, 3) is false and (6, 3) is true.
	/// </summary>
	public static bool GetLvUp(int _lv, int _exp){
		if(_lv == 0 && _exp == 1){
			return true;
		}else if(_lv >= 1 && _lv <= 5){
			if(_exp == 2)	return true;
		}else if(_exp == 3){
			return true;
		}
		return false;
	}
	void SetExp(bool _new, int _invenType, int _itemNum, int _itemLv, int _exp){
		int lvExp		= Stat.GetLvExp(_invenType, _itemNum, _itemLv);

		// A new item only stores level 0 and does not set bExp, so no fill animation starts for
		// it.
		if(_new){
			bLvUp	= false;
		}else{
			bExp			= true;
			bLvUp			= lvExp <= _exp;
		}

        // The bar is split into lvExp + 1 equal steps and animates from _exp to _exp + 1 of them.
        // With lvExp 2 and _exp 1 it goes from 1/3 to 2/3; with _exp 2 it reaches full and bLvUp
        // is set.
        float percent = 1f / (lvExp + 1);

		Exp[0]	= Mathf.Lerp(0, 1, percent * _exp);
		Exp[1]	= Mathf.Lerp(0, 1, percent * (_exp+1));

		ExpPos[0]	= Vector3.Lerp(img_Exp.transform.position, tm_fx_ExpPos.position, percent * (_exp));
		ExpPos[1]	= Vector3.Lerp(img_Exp.transform.position, tm_fx_ExpPos.position, percent * (_exp+1));
		img_Exp.fillAmount	= Exp[0];
		go_fx_Exp.SetActive(false);
        

		// A level-up resets stored experience to 0. Otherwise the stored value is one above _exp,
		// counting the gain being shown.
		if(bLvUp){
            //새로운 레벨로 업그레이드
            Manager.Instance.SetExpInventoryItem(ChrNum, InvenType, ItemNum, Lv+1, 0);
            csKey.SetInt("ALRAM_UPGREAD", 1);
		}else{
			if(_new){
                //새로운 아이템 획득(처음획득)
				Manager.Instance.SetExpInventoryItem(ChrNum, InvenType, ItemNum, 0, 0);
				if(Event_ShowBtn != null) Event_ShowBtn();
			}else{
                //아이템 획득(경험치)
				
                Manager.Instance.SetExpInventoryItem(ChrNum, InvenType, ItemNum, Lv, ExpValue+1);
			}
		}
		Manager.Instance.Load_Inventory();
	}
	void run_ExpUpdate(){
		if(!bExp)	return;
		
		// At 0.8 per second a full step from ExpTime 0 takes 1.25 s. The effect follows the fill
		// value between the bar and tm_fx_ExpPos.
		ExpTime += Time.deltaTime * 0.8f;
		float value			= Mathf.Lerp(Exp[0],  Exp[1] , ExpTime);
		img_Exp.fillAmount	= value ;

		go_fx_Exp.transform.position	= Vector3.Lerp(img_Exp.transform.position, tm_fx_ExpPos.position , value);
		if(ExpTime > 0){
			go_fx_Exp.SetActive(true);
		}
		if(ExpTime >= 1){
			bExp 					= false;
			go_fx_Exp.SetActive(false);
			// Without a level-up, the offer that Init tied to OnCashExp is opened for the next
			// experience value.
			if(bLvUp){
				LvUp();
            }else {
                sc_gacha_CashExp.Open(img_Exp.transform.position , tm_fx_ExpPos.position , InvenType , ItemNum, Lv, ExpValue+1);
            }
			if(Event_ShowBtn != null) Event_ShowBtn();
		}
	}

	public void SetEvent_Lv(Delegate_Void _evnet){
		Event_Lv = _evnet;
	}
	void LvUp(){
		if(Event_Lv != null)Event_Lv();

		// Turning the label off and on re-runs its OnEnable handlers. The text shows Lv + 2
		// because Lv itself is not incremented here.
		Lable_ItemLv.gameObject.SetActive(false);
		Lable_ItemLv.gameObject.SetActive(true);
		Lable_ItemLv.text = "Lv "+(Lv+2);

        img_Exp.fillAmount = 0;

		// Stat rows reveal one after another, at 0.3, 0.9 and 1.5 s for three labels.
		for(int i=0;i<Label_Stat.Length;i++){
			LvUp_ShowStat(Label_Stat[i].gameObject, 0.3f+(i*0.6f), i);
		}
	}

	public void LvUp_ShowStat(GameObject _go, float _delay, int _upgreadNum){
		StartCoroutine(IE_LvUp_ShowStat(_go, _delay, _upgreadNum));
	}
	protected IEnumerator IE_LvUp_ShowStat(GameObject _go, float _delay, int _upgreadNum){
		yield return StartCoroutine(  Manager.WaitForSecondsIgnoreTimeScale(  _delay  )    );
		// Skips the reveal if the bar was hidden during the wait; otherwise the stat is redrawn at
		// the new level Lv + 1.
		if(this.gameObject.activeSelf){
			_go.SetActive(false);
			_go.SetActive(true);
			GameObject go_fx = Instantiate(Resources.Load("Fx/fx_ui_LvUp_ShowStat"), _go.transform.position, Quaternion.identity) as GameObject;
			go_fx.SetActive(true);
			InfoUpdate(ChrNum, InvenType, ItemNum , Lv+1 , _upgreadNum, UpgreadTypeLv[_upgreadNum]);
		}
	}
	public void LvUp_ShowUpgreadLv(GameObject _go , float _delay , int _num){
		StartCoroutine( IE_LvUp_ShowUpgreadLv( _go , _delay , _num));
	}
	protected IEnumerator IE_LvUp_ShowUpgreadLv(GameObject _go, float _delay, int _num){
		yield return StartCoroutine(  Manager.WaitForSecondsIgnoreTimeScale(  _delay  )    );
		if(this.gameObject.activeSelf){
			_go.SetActive(false);
			_go.SetActive(true);
			GameObject go_fx = Instantiate(Resources.Load("Fx/fx_ui_LvUp_ShowStat"), _go.transform.position, Quaternion.identity) as GameObject;
			go_fx.SetActive(true);
			

			Label_StatLv[_num].text	= "LV "+(Lv+1)+" : " ;
		}
	}
	public void InfoUpdate(int _chrNum, int _invenType, int _itemNum, int _itemLv, int _upgreadNum, int _upgreadLv){
		// The stat is computed from the upgrade-type level plus the item level, while the label
		// shows only the upgrade-type level, one-based.
		int upgreadLv	= _upgreadLv + _itemLv;

		Label_Stat[_upgreadNum].text	= up_UpgreadBar.GetStatText(_invenType, _upgreadNum, _itemNum, _itemLv, upgreadLv);
		Label_StatLv[_upgreadNum].text	= (_upgreadLv+1) +" : ";
		
	}
    public void ui_CashCount_Update(){
		// The "#,#0" format adds group separators and still shows 0 for zero.
		Label_CashCount.text = Manager.Instance.GetBaseInfo( EnumList.BASEINFOTYPE.CashCount ).ToString("#,#0");
	}
}

using UnityEngine;

// Exp popup of the gacha item bar: one more exp for cash
public class gacha_CashExp : MonoBehaviour {

	public int Price = 5;
	public UILabel Label_Price;
	public Transform tm_NextExp;

	Delegate_Void Event_CashExp;

	public void Init(Delegate_Void _event){
		Event_CashExp = _event;
		gameObject.SetActive(false);
	}

	// _exp: the item's exp now; tm_NextExp marks where one more would fill the bar to
	public void Open(Vector3 _startPos, Vector3 _endPos, int _invenType, int _itemNum, int _lv, int _exp){
		int lvExp = Stat.GetLvExp(_invenType, _itemNum, _lv);
		gameObject.SetActive(true);
		Label_Price.text = Price.ToString();
		tm_NextExp.position = Vector3.Lerp(_startPos, _endPos, (_exp + 1f) / (lvExp + 1));
	}

	public void btn_Buy(){
		Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
		if(Manager.Instance.GetBaseInfo(EnumList.BASEINFOTYPE.CashCount) < Price)
			return;

		Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.CashCount, -Price, true);
		Manager.Instance.Save_BaseInfo();
		gameObject.SetActive(false);
		if(Event_CashExp != null) Event_CashExp();
	}

	public void btn_Close(){
		gameObject.SetActive(false);
	}
}

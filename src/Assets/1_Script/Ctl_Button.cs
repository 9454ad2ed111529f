using UnityEngine;

// An on-screen control button (NGUI sends OnPress): pressing runs its control through Manager's btn_ calls, releasing
// an attack button stops the attack. TestVideoGamePlay presses them from the keyboard.
public class Ctl_Button : MonoBehaviour {
	public enum BTNTYPE {Gun0, Gun1, Hammer, Item, Jump, Key}
	public BTNTYPE BtnType;
	bool bPress = false;

	public void Init()
	{
		bPress = false;
	}

	public void OnPress(bool _press)
	{
		if(_press == bPress)
			return;
		if(_press && !Manager.Instance.isGamePlay())
			return;

		bPress = _press;
		if(_press)
			OnDown();
		else if(BtnType != BTNTYPE.Jump && BtnType != BTNTYPE.Key)
			Manager.Instance.AttackStop();
	}

	void OnDown()
	{
		switch(BtnType)
		{
		case BTNTYPE.Gun0:
			Manager.Instance.btn_GunAttack(Manager.Instance.sc_Player.Dir, 0);
			break;
		case BTNTYPE.Gun1:
			Manager.Instance.btn_GunAttack(Manager.Instance.sc_Player.Dir, 1);
			break;
		case BTNTYPE.Hammer:
			Manager.Instance.btn_Hammer();
			break;
		case BTNTYPE.Item:
			Manager.Instance.btn_Item();
			break;
		case BTNTYPE.Jump:
			Manager.Instance.btn_Jump();
			break;
		case BTNTYPE.Key:
			Manager.Instance.btn_Key();
			break;
		}
	}
}

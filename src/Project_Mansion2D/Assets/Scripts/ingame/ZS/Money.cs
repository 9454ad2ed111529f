using UnityEngine;

// A dropped coin (pool "money0"): OnMove flies it in an arc to the money counter (Manager.GetMoneyPos) and pays it out there.
public class Money : MonoBehaviour {
	public float MoveTime = 0.6f;
	public float ArcHeight = 1f;

	Vector3 StartPos;
	float Timer = 0f;
	bool bMove = false;

	public void OnMove()
	{
		StartPos = transform.position;
		Timer = 0f;
		bMove = true;
		gameObject.SetActive(true);
	}

	void Update()
	{
		if(!bMove)
			return;

		Timer += Time.deltaTime;
		float t = Timer / MoveTime;
		if(t > 1f)
			t = 1f;
		Vector3 endPos = Manager.Instance.GetMoneyPos();
		transform.position = Mj_BezierCurve.StartBezier(StartPos, StartPos + new Vector3(0f, ArcHeight, 0f), endPos, t);

		if(t >= 1f)
		{
			bMove = false;
			OnPay();
			gameObject.SetActive(false);
		}
	}

	// as IconList.OnMoneyAddOne: twice the money once every stage level is open
	void OnPay()
	{
		int n = Manager.Instance.GetAllStageLv() ? 2 : 1;
		Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0, n, true);
		Manager.Instance.AddObtainMoney(EnumList.BASEINFOTYPE.Money_0, n);
		Manager.Instance.ui_IngameMoneyUpdate();
		Sound.Instance.Play(Sound.SOUNDMENU.MoneyDeath);
	}
}

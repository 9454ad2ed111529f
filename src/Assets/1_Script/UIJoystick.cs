using UnityEngine;

// The move stick (NGUI sends OnPress/OnDrag): while held further than DeadZone left or right of its centre it moves the
// player through Manager.btn_Move every frame; Stop releases it and the player stops.
public class UIJoystick : MonoBehaviour {
	public float DeadZone = 10f;
	public float Radius = 100f;
	bool bPress = false;
	bool bMove = false;
	float DragX = 0f;

	public void OnPress(bool _press)
	{
		if(_press)
		{
			bPress = true;
			DragX = 0f;
		}
		else
		{
			Stop();
		}
	}

	public void OnDrag(Vector2 _delta)
	{
		DragX = Mathf.Clamp(DragX + _delta.x, -Radius, Radius);
	}

	void Update()
	{
		if(!bPress || !Manager.Instance.isGamePlay())
			return;

		if(Mathf.Abs(DragX) <= DeadZone)
		{
			if(bMove)
			{
				bMove = false;
				Manager.Instance.btn_PlayerIdle();
			}
			return;
		}

		bMove = true;
		Manager.Instance.btn_Move(DragX > 0 ? EnumList.DIR.Right : EnumList.DIR.Left);
	}

	public void Stop()
	{
		bPress = false;
		bMove = false;
		DragX = 0f;
		Manager.Instance.btn_PlayerIdle();
		Manager.Instance.MoveJostickDir_Init();
	}
}

/*
 * Shows tutorial ShowTutoNum once its event area reports a hit, then disables itself. Tutorials 0
 * and 1 are skipped once the max stage is above 0, and tutorial 2 once it is above 3. Tutorial 0
 * also calls TutoCtl(1) first.
 */
using UnityEngine;

public class Trigger_Tuto : ZS_Event {

	public int ShowTutoNum;

	void OnEnable()
	{
		SetMyPos (transform.position.x);
		Area_Update ();
	}

	void FixedUpdate()
	{	
		if(run_Check() == EnumList.EVENTSTATE.Hit)
		{
			if(ShowTutoNum == 0)
			{
				if(Manager.Instance.GetMaxStageNum() > 0)
				{
					gameObject.SetActive(false);
					return;
				}

				Manager.Instance.TutoCtl(1);

			}else if(ShowTutoNum == 1)
			{
				if(Manager.Instance.GetMaxStageNum() > 0)
				{
					gameObject.SetActive(false);
					return;
				}
			}else if(ShowTutoNum == 2)
			{
				if(Manager.Instance.GetMaxStageNum() > 3)
				{
					gameObject.SetActive(false);
					return;
				}
			}

			Manager.Instance.ShowTuto(ShowTutoNum);
			gameObject.SetActive(false);
		}
	}
}

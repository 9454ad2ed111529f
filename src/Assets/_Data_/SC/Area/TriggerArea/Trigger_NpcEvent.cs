/*
 * Plays a stage-specific NPC scene when the player enters the area on the trigger's floor.
 * OnEnable resets the NPC's local position, builds the bounds and runs the Start branch; the first
 * entry runs the Coll branch. In stages 15 and 33 the NPC vanishes into the in-game info panel. In
 * 18, 24 and 39 it appears with a bubble and its show, a timer and a key follow after delays, and
 * from 13 s on it hides once the player passes its head. Other stages do nothing.
 */
using UnityEngine;
using System.Collections;

public class Trigger_NpcEvent : TriggerBase {

	private enum TYPE
	{
		Start,
		Coll,
	};

	public GameObject go_Npc;
	public Transform tm_NpcHead;
	public UnitAnimation sc_NpcAnimation;
    
    public ShowPlay sc_ShowPlay;
    public Info_ShowInfo info_Show;
    
	private bool bTriggerNpcHide;

	void OnEnable()
	{
		go_Npc.transform.localPosition = Vector3.zero;


		Area_Init ();
		FloorNum = Info.GetFloorNum (Tm.position.y);
		OnEvent (TYPE.Start);
	}

	/// <summary>
	/// Armed by IE_Trigger_NpcHideActive. Once the player's X passes the NPC head, it hides the NPC
	/// and lights the panel icon.
	/// </summary>
	private void run_Trigger_NpcHide()
	{
		if(bTriggerNpcHide)
		{
			if(Manager.Instance.GetPlayerPosX() > tm_NpcHead.position.x)
			{
				Sound.Instance.Play(Sound.SOUNDMENU.SpeechBubbleOpen);
				
				go_Npc.SetActive(false);
				bTriggerNpcHide = false;
				
				Manager.Instance.sc_Ui_InGameInfo.ui_Img_NpcActive(true);

				// Drops the effect to the floor base: floor number times Info.FloorHeight.
				Vector3 _pos = tm_NpcHead.position; _pos.y = Info.GetFloorNum(tm_NpcHead.position.y) * Info.FloorHeight;
				PoolManager.Instance.Show_ObjectPool("fx_GetChr", _pos);
			}
		}
	}

	protected IEnumerator IE_Trigger_NpcHideActive(float _dealy, bool _state)
	{
		yield return new WaitForSeconds (_dealy);

		// The change is dropped if play has stopped by the time the delay ends.
		if (gameObject.activeSelf && Manager.Instance.isGamePlay()) 
		{
			bTriggerNpcHide = _state;
		}		
	}

	/// <summary>
	/// Not reset in OnEnable, so after one entry the area stays inert even when re-enabled.
	/// </summary>
	bool bCheck = true;

	void FixedUpdate()
	{
		run_Trigger_NpcHide ();

		if (!bCheck) 
		{
			return;
		}

		if(FloorNum == Manager.Instance.GetPlayerFloorNum())
		{
			if(GetAreaEnter(Manager.Instance.GetPlayerPos_Vector2()))
			{
				OnEvent(TYPE.Coll);
				bCheck = false;
			}
		}
	}

	private void OnEvent(TYPE _type)
	{		
		switch(Manager.Instance.GetCurrentStageNum())
		{
			case 15:
			case 33:
				if(_type == TYPE.Start)
				{
					sc_NpcAnimation.Play(EnumList.ANIMATIONLIST.event0,0);
					go_Npc.transform.rotation = Info.GetRotationDir(EnumList.DIR.Left);
				}else if(_type == TYPE.Coll)
				{
					Sound.Instance.Play(Sound.SOUNDMENU.SpeechBubbleOpen);
					
					go_Npc.SetActive(false);
					Manager.Instance.sc_Ui_InGameInfo.ui_Img_NpcActive(true);

					if(Manager.Instance.GetCurrentStageNum() == 15)
					{
						Manager.Instance.sc_Ui_InGameInfo.ui_Img_NpcTalk(EnumList.SPEECHBUBBLETYPE.Talk, EnumList.TALK.Smile, 2.0f);
					}else if(Manager.Instance.GetCurrentStageNum() == 33)
					{
						Manager.Instance.sc_Ui_InGameInfo.ui_Img_NpcTalk(EnumList.SPEECHBUBBLETYPE.Talk, EnumList.TALK.Arrow_Left, 2.0f);
					}

					PoolManager.Instance.Show_ObjectPool("fx_GetChr", Tm.position);
					// Turning the trigger off also stops its FixedUpdate.
					gameObject.SetActive(false);
				}
			break;

			case 18:
			case 24:
			case 39:
				if(_type == TYPE.Start)
				{
					go_Npc.SetActive(false);
				}else if(_type == TYPE.Coll)
				{
					Manager.Instance.ShowIconSpeechBubble(EnumList.SPEECHBUBBLETYPE.Talk, EnumList.TALK.Arrow_Left, Info.GetFloorNum(Tm.position.y), tm_NpcHead, 0.1f);	

					Sound.Instance.Play(Sound.SOUNDMENU.SpeechBubbleOpen);

					PoolManager.Instance.Show_ObjectPool("fx_GetChr", Tm.position);

					go_Npc.SetActive(true);

                    if(info_Show != null)
                    {
                        sc_ShowPlay.OnShowPlay(info_Show);
                    }				

			        // The timer comes after 3 s and the key after 13 s, the same moment the hide
			        // check is armed.
			        OnDelayEvent (DelayEvent_key, 13);
			        OnDelayEvent (DelayEvent_timer, 3);
                
                    StartCoroutine(IE_Trigger_NpcHideActive(13, true));				
					Manager.Instance.sc_Ui_InGameInfo.ui_Img_NpcActive(false);
				}
			break;
		}
	}

	private void DelayEvent_key()
	{
        Manager.Instance.AddItemKey(EnumList.TRIGGERITEMKEY.Key, 1);
	}
    
    private void DelayEvent_timer()
    {
        Manager.Instance.sc_IconList.ShowTimer(tm_NpcHead, 10, 0.1f);
    }

	private void OnDelayEvent(Delegate_Void _event, float _delay)
	{
		StartCoroutine(IE_DelayEvent (_event, _delay));
	}

	protected IEnumerator IE_DelayEvent(Delegate_Void _evnet, float _dealy)
	{
		yield return new WaitForSeconds (_dealy);
		
		// The delayed event is skipped if play has stopped in the meantime.
		if (gameObject.activeSelf && Manager.Instance.isGamePlay()) 
		{
			_evnet();
		}
	}
}

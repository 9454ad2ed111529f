/*
 * Shows a speech bubble icon above a unit of the chosen kind that enters a box region built from
 * the object's BoxCollider, then turns the trigger off. For Player it also calls the player's
 * OnSpeech.
 */
using UnityEngine;

public class Trigger_SpeechBubble : MonoBehaviour {

	public EnumList.UNITTYPE Type;
	public EnumList.SPEECHBUBBLETYPE SpeechBubble_Type;
	public EnumList.TALK Talk_Type = EnumList.TALK.Help;

	private Vector2 StartPos;
	private Vector2 EndPos;

	void FixedUpdate()
	{
		if (Type == EnumList.UNITTYPE.Player) 
		{
			if(GetAreaEnter(Manager.Instance.GetPlayerPos_Vector2()))
			{
				// The bubble's height offset is the unit's Size.y.
				Manager.Instance.ShowIconSpeechBubble(SpeechBubble_Type, Talk_Type, Manager.Instance.GetPlayerFloorNum(), Manager.Instance.sc_Player.transform, Manager.Instance.sc_Player.Size.y);
				Manager.Instance.sc_Player.OnSpeech();
				gameObject.SetActive(false);
			}
		}else if(Type == EnumList.UNITTYPE.Npc)
		{
			// The outer loop runs only for _j = 0, so only NPC type 0 is scanned.
			for(int _j=0;_j<1;_j++)
			{
				EnumList.NPCTYPE _Type = (EnumList.NPCTYPE)_j;
				
				int _Max = Manager.Instance.GetNpcCount(_Type);
				
				for(int _i=0;_i<_Max;_i++)
				{
					if(GetAreaEnter(Manager.Instance.GetNpcPos_Vector2(_Type, _i)))
					{
						Manager.Instance.ShowIconSpeechBubble(SpeechBubble_Type, Talk_Type, Manager.Instance.GetNpcFloorNum(_Type, _i), Manager.Instance.GetNpc(_Type,_i).transform, Manager.Instance.GetNpc(_Type,_i).Size.y);
						// Deactivating does not end the loop, so every NPC inside during the same
						// step gets a bubble.
						gameObject.SetActive(false);
					}
				}
			}
		}
	}

	void OnEnable()
	{
		Area_Init ();
	}
	
	private void Area_Init()
	{
		Vector3 size = gameObject.GetComponent<BoxCollider> ().size;
		Vector3 center = gameObject.GetComponent<BoxCollider> ().center;
		
		Vector2 pos = new Vector2 (transform.position.x + center.x,
		                           transform.position.y + center.y);
		
		StartPos.x = pos.x - size.x * 0.5f;
		EndPos.x = pos.x + size.x * 0.5f;
		
		StartPos.y = pos.y - size.y * 0.5f;
		EndPos.y = pos.y + size.y * 0.5f;
	}

	public bool GetAreaEnter(Vector2 _pos)
	{
		if(StartPos.x < _pos.x && EndPos.x > _pos.x &&
		   StartPos.y < _pos.y && EndPos.y > _pos.y)
		{
			return true;
		}
		
		return false;
	}
}

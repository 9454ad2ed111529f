/*
 * Once the count of item key Key equals exactly KeyNum + 1, plays ActionSound and AniName and
 * disables coll_Box if one is set. bState then stops checking until the object is re-enabled.
 */
using UnityEngine;

public class Trigger_EventKey : MonoBehaviour {

	public EnumList.TRIGGERITEMKEY Key;

	public BoxCollider coll_Box;

	public Animation sc_Ani;

	public int KeyNum;
	public string AniName = string.Empty;

	public Sound.SOUNDMENU ActionSound = Sound.SOUNDMENU.None;

	private bool bState;

	void Update () 
	{
		if (bState) 
		{
			return;
		}

		ItemKey_Check ();
	}

	void OnEnable()
	{
		bState = false;
	}

	private void ItemKey_Check()
	{
		if(Manager.Instance.GetItemKey(Key) == (KeyNum + 1))
		{
			Sound.Instance.Play(ActionSound);

			bState = true;
			sc_Ani.Play(AniName);

			if(coll_Box != null)
			{
				coll_Box.enabled = false;
			}
		}
	}
}

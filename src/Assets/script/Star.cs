/*
 * Collectible star for a stage. When not following, it checks each frame whether the player
 * overlaps its center and is collected if so. After OnFollow it instead rides a zombie's neck bone
 * and is awarded when that zombie dies. SetStarNum picks the earned or unearned look, and Hide
 * freezes all per-frame behaviour.
 */
using UnityEngine;

public class Star : MonoBehaviour {
	bool bFollow = false;
	public bool Hide;
	public int StarNum;
	public Transform tm_Center;
	Transform tm_Follow;
	GameObject TargetGo;

	public GameObject[] go_Star;
	void Update () 
	{
		if (Hide)
			return;
		
		if (bFollow)
			run_Follow ();
		else
			run_PlayerCheck ();
	}

	void run_PlayerCheck()
	{
		if (Manager.Instance.GetPlayerEnter (tm_Center.position.x, tm_Center.position.y)) 
		{
			// Spawns the pooled hit effect at the center; Acquire_Star plays the sound, reports
			// StarNum to the Manager and deactivates.
			PoolManager.Instance.Show_ObjectPool ( "fx_money_Hit02", tm_Center.position );
			Acquire_Star ();
			gameObject.SetActive (false);
		}
	}

	// Use this for initialization
	void OnEnable () {
	}
	public void SetStarNum( int _n)
	{
		StarNum = _n;
		ShowStar ();
	}

	void ShowStar()
	{
		int _idx = 0;//보여줄때 이미 얻은거면 회색으로
		var _star = Manager.Instance.GetStageStar (Manager.Instance.GetPlayerNum (), Manager.Instance.GetStageLv (), Manager.Instance.GetCurrentStageNum ());
		// Numbers 3 and above keep their current look; lower ones index the earned flags, where
		// index 1 is the already-earned look.
		if (StarNum >= 3)
			return;

		if (Info.GetStar_bool(_star) [StarNum])
			_idx = 1;
		else
			_idx = 0;

		for (int i = 0; i < go_Star.Length; i++) {
			if (i == _idx )
				go_Star [i].SetActive (true);
			else
				go_Star [i].SetActive (false);

		}

	}

	void OnDisable()
	{
		// bFollow is cleared only while the game is playing.
		if (!Manager.Instance.isGamePlay ()) {
			return;
		}
		bFollow = false;
	}
	public void Acquire_Star ()
	{
		Sound.Instance.Play(Sound.SOUNDMENU.GetStar_0);
		Manager.Instance.AddStar (StarNum);
		gameObject.SetActive (false);
	}
	void run_Follow()
	{
		if (!bFollow)
			return;

		// An inactive zombie target with no HP awards the star, and a non-zombie target just hides
		// it; while active, the star tracks the neck bone.
		if (!TargetGo.activeSelf) {
			UnitZombie _zby = TargetGo.GetComponent<UnitZombie> ();
			if (_zby != null) {	// 좀비가
				if(_zby.CurrentHp <= 0)
				{
					Acquire_Star ();
				}
			}
			else
				gameObject.SetActive (false);

		} else {
			transform.position = tm_Follow.position;
		}
	}
	public void OnFollow( int _num, GameObject _targetGo )
	{
		bFollow = true;
		TargetGo = _targetGo;
		SetStarNum (_num);
		UnitZombie _zb = TargetGo.GetComponent<UnitZombie> ();
		// Needs a UnitZombie on the target: marks it named and registers Acquire_Star for its
		// death.
		_zb.SetNamed();
		_zb.Event_AddDeath( new Delegate_Void( Acquire_Star ) );
		tm_Follow = Info.GetFindTm ( "Bip001 Neck", _targetGo.transform );
	}
}

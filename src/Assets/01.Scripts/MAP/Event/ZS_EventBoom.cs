/*
 * A player-triggered explosion event that works out its 2D trigger area once on enable from
 * CollCheckBox's centre and size, offset by the object's position. Each FixedUpdate in Ready it
 * may spawn copies of a ready effect and tests the player's box, taken from Manager, against that
 * area. An overlap moves it to Play, where it counts up to CT_CollderHideTime.TimeList[0]. It then
 * plays the boom, starts the collider-hiding chain and the death-box coroutine, raises the event
 * and settles in Hit. Camera shake and the delayed sound run every tick whatever the state, once
 * they have been armed.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ZS_EventBoom : MonoBehaviour {
	public bool AnimationPlay = false;
	public bool ShowReadyFx = false;
	public bool ShowHitFx = false;

	public Animation sc_Ani = null;
	bool bAniAction = false;

	public Transform tm_FxPos = null;

	public float ReadyFxSpawnDelay;
	protected float ReadFxSpawnTime = 0f;
	public GameObject go_ReadFx = null;
	public GameObject go_HitFx = null;
	
	public float ReadTime = 0.1f;

	/// <summary>
	/// Goes Ready, then Play, then Hit; nothing here leaves Hit, so only a new OnEnable re-arms the
	/// event.
	/// </summary>
	EnumList.EVENTSTATE State = EnumList.EVENTSTATE.Ready;
	//star
	bool bShowStar = false;
	int StarNum = 0;

	public BoxCollider CollCheckBox = null;
	public BoxCollider[] BoxCollderList = null;
	public CheckTimer CT_CollderHideTime = null;

	public DeathCollBox[] sc_DeathCollBox = null;

	Vector2 StartAreaPos;
	Vector2 EndAreaPos;

	//카메라지진을 쓸 것인가
	bool bCameraShake = false;
	int CameraShakeNum = 0;
	float CameraShakeTime = 0;
	//Event
	public IngameEventList Info_EventList = null;

	public Sound.SOUNDMENU PlaySound = Sound.SOUNDMENU.None;
	//사운드
	bool bSound = false;
	public float PlaySoundTime = 0;
	float StartSoundTime = 0;

	IEnumerator co_DeathCollBox;
	IEnumerator co_Collder_Hide;

	void OnEnable(){
		if(AnimationPlay == true){
			if(sc_Ani.GetClip("ready") != null){
				sc_Ani.Play("ready");
			}

			bAniAction = false;
		}
		State = EnumList.EVENTSTATE.Ready;
		ReadFxSpawnTime = 0;

		Star_Check();
		Collder_Init();
		DeathCollBox_Init();
		Area_Update();

		bSound = false;
	}
	void OnSoundPlayTime(){
		StartSoundTime = PlaySoundTime;
		if(PlaySound != Sound.SOUNDMENU.None){
			bSound = true;
		}else{
			bSound = false;
		}
	}
	void run_SoundPlay(){
		if(bSound == false){
			return;
		}
		if(PlaySound == Sound.SOUNDMENU.None){
			return;
		}
		StartSoundTime -= Time.deltaTime;
		if(StartSoundTime <= 0){
			Sound.Instance.Play(PlaySound);
			bSound = false;
		}
	}
	void run_CameraShake(){
		if(bCameraShake == false){
			return;
		}
		CameraShakeTime += Time.deltaTime;
		// Each entry waits its own gap after the previous shake: with times {0.2, 0.5}, shake 0
		// fires after 0.2s, the timer resets, and shake 1 fires 0.5s later; CameraShakePower needs
		// at least as many entries as CameraShakeTimeList.
		if(CameraShakeTime > CT_CollderHideTime.CameraShakeTimeList[CameraShakeNum]){
			Manager.Instance.OnCameraShake(CT_CollderHideTime.CameraShakePower[CameraShakeNum], true);
			CameraShakeNum++;
			CameraShakeTime = 0;
		}
		// Clearing the flag once the index reaches Length keeps CameraShakeNum a valid index on
		// every later call.
		if(CameraShakeNum >= CT_CollderHideTime.CameraShakeTimeList.Length){
			bCameraShake = false;
		}
	}
	void OnCameraShake_Init(){
		if(CT_CollderHideTime.CameraShakeTimeList == null){
			bCameraShake = false;
		}else if(CT_CollderHideTime.CameraShakeTimeList.Length == 0){
			bCameraShake = false;
		}else{
			bCameraShake = true;
		}
		CameraShakeNum = 0;
		CameraShakeTime = 0;
	}

	/// <summary>
	/// The area is fixed at enable time: position (10,0), centre (1,2) and size (4,2) give corners
	/// (9,1) and (13,3).
	/// </summary>
	void Area_Update(){
		float x = transform.position.x + CollCheckBox.center.x;
		float y = transform.position.y + CollCheckBox.center.y;

		Vector2 half = new Vector2(CollCheckBox.size.x * 0.5f, CollCheckBox.size.y * 0.5f);

		StartAreaPos = new Vector2(x - half.x, y - half.y);
		EndAreaPos = new Vector2(x + half.x, y + half.y);
	}

	/// <summary>
	/// Both handles stay null if the boom never fired during this activation.
	/// </summary>
	void OnDisable(){
		Manager.Instance.OnStopCoroutine(co_Collder_Hide);
		Manager.Instance.OnStopCoroutine(co_DeathCollBox);
	}
	//Object 초기화(생성, 무효화등)
	void DeathCollBox_Init(){
		for(int i = 0; i < sc_DeathCollBox.Length; i++){
			sc_DeathCollBox[i].Active(false);
		}
	}
	void Collder_Init(){
		for(int i = 0; i < BoxCollderList.Length; i++){
			BoxCollderList[i].enabled = true;
		}
	}
	//별 표시 여부
	void Star_Check(){
		Star star = GetComponent<Star>();
		if(star != null){
			bShowStar = true;
			StarNum = star.StarNum;
		}else{
			bShowStar = false;
		}
	}

	//------------------------------------------------
	//스폰 될 형식에 맞춰서 파티클과 FX를 띄운다
	//------------------------------------------------
	void OnShowReadyFx(){
		if(ShowReadyFx == false){
			return;
		}
		ReadFxSpawnTime += Time.deltaTime;
		if(ReadFxSpawnTime > ReadyFxSpawnDelay){
			ReadFxSpawnTime = 0;
			GameObject go_Fx = Instantiate(go_ReadFx, tm_FxPos.position, Quaternion.identity);
			go_Fx.SetActive(true);

		}
	}
	void OnShowHitFx(){
		if(ShowHitFx == false){
			return;
		}
		GameObject go_Fx = Instantiate(go_HitFx, tm_FxPos.position, Quaternion.identity);
		go_Fx.SetActive(true);
	}

	bool run_CollCheck(){
		Vector4 Coll = Manager.Instance.GetPlayerCollBoxSize();
		// The player box is split into its xy and zw halves and passed alongside the two area
		// corners.
		if(Info.GetBoxColl(StartAreaPos, EndAreaPos, new Vector2(Coll.x, Coll.y), new Vector2(Coll.z, Coll.w)) == true){
			return true;
		}
		return false;
	}

	void FixedUpdate () {
		run_CameraShake();
		run_SoundPlay();
		if(State == EnumList.EVENTSTATE.Ready){
			OnShowReadyFx();
			if(run_CollCheck() == true){
				ReadTime = 0;
				State = EnumList.EVENTSTATE.Play;
			}
		}else if(State == EnumList.EVENTSTATE.Play){
			// These run on every Play tick, resetting the shake index and the sound countdown each
			// step, so both really start counting from the tick that switches to Hit.
			OnCameraShake_Init();
			OnSoundPlayTime();
			ReadTime += Time.deltaTime;
			// TimeList[0] is used here as the trigger delay and again by OnCollder_Hide(0), so the
			// first collider turns off about twice that long after the player entered.
			if(ReadTime >= CT_CollderHideTime.TimeList[0]){
				if(AnimationPlay == true) sc_Ani.Play("boom");
				OnShowHitFx();
				bAniAction = true;
				OnCollder_Hide(0);
				OnDeathCollBox();
				OnEvent();
				State = EnumList.EVENTSTATE.Hit;
			}
		}
	}
	//이벤트 발동
	void OnEvent(){
		if(Info_EventList == null){
			return;
		}
		Manager.Instance.OnIngameEvent(gameObject, Info_EventList, 0);
	}

	//콜라이더 연출
	void OnCollder_Hide(int _hideNum){
		co_Collder_Hide = IE_Collder_Hide(_hideNum, CT_CollderHideTime.TimeList[_hideNum]);
		StartCoroutine(co_Collder_Hide);
	}
	/// <summary>
	/// Each step waits its own TimeList entry, disables one collider and schedules the next, so
	/// TimeList needs at least as many entries as BoxCollderList; only the running step is ever
	/// stored in co_Collder_Hide.
	/// </summary>
	public IEnumerator IE_Collder_Hide(int _hideNum, float _delay){
		yield return new WaitForSeconds(_delay);
		if(gameObject.activeSelf == true){
			if(_hideNum < BoxCollderList.Length){

				BoxCollderList[_hideNum].enabled = false;

				if(_hideNum + 1 < BoxCollderList.Length){
					OnCollder_Hide(_hideNum + 1);
				}

			}
		}
	}

	void OnDeathCollBox(){
		co_DeathCollBox = IE_DeathCollBox(CT_CollderHideTime.DeathCollBoxShowTime);
		StartCoroutine(co_DeathCollBox);
	}
	/// <summary>
	/// After the show delay, every death box is switched on with the same DeathCollBoxLifeTime.
	/// </summary>
	public IEnumerator IE_DeathCollBox(float _delay){
		yield return new WaitForSeconds(_delay);
		if(gameObject.activeSelf == true){
			for(int i = 0; i < sc_DeathCollBox.Length; i++){
				sc_DeathCollBox[i].OnDeathCollBox(CT_CollderHideTime.DeathCollBoxLifeTime);
			}
		}
	}
}

/*
 * Shows and hides the in-game icons and floating labels for a Unity scene, mapping world positions
 * seen by the game camera onto the UI camera. Init must run first: it resolves both cameras and
 * then fills fixed-size pools of inactive FollowText instances, each given those cameras. Every
 * Show method takes the first inactive entry of its pool, or entry 0 when all are busy, places it
 * and activates it. Several Show methods return the slot index so a caller can later move or hide
 * that same icon. Money and cash icons credit the player through Manager when their flight
 * callback fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class IconList : MonoBehaviour {
	/// <summary>
	/// Pre-placed icon objects, addressed by the slot numbers that ShowIcon returns and IconHide
	/// takes.
	/// </summary>
	public GameObject[]		go_Icon_HammerList;
	public GameObject[]		go_Icon_JumpList;
	public GameObject[]		go_Icon_AttackList;
	public GameObject[]		go_Icon_PushList;
	public GameObject[]		go_Icon_KeyList;		// 아이템 키 리스트

	public GameObject		go_ui_Bullet;
	public GameObject		go_ui_Money;
	public GameObject		go_ui_Cash;
	public GameObject		go_ui_Damage;
	public GameObject		go_ui_FinishIcon;
	public GameObject		go_ui_FinishHintIcon;
	public GameObject		go_ui_MineCount;

	/// <summary>
	/// Pre-placed pools assigned in the inspector; only the private lists below are filled by the
	/// Spawn methods.
	/// </summary>
	public FollowText[]		FollowText_GunLoad;
	public FollowText		FollowText_BulletZero;
	public SpeechBubble[]	sc_SpeechBubble_Think;
	public SpeechBubble[]	sc_SpeechBubble_Talk;
	public SpeechBubble[]	sc_SpeechBubble_Angry;
	public Icon_ItemKey		sc_Icon_ItemKey;
	public MoveMoneyCtl		sc_MoveMoney;

	public Camera	gameCamera;
	public Camera	uiCamera;

	public ui_IngameTimer	sc_ui_IngameTimer;
	public ui_IngameBulletCount sc_BulletCount;

	/// <summary>
	/// Kept parallel to FollowText_BulletList: the same index refers to the same spawned bullet
	/// instance, so the two lists must be cleared and added to together.
	/// </summary>
	private List<MoveMoney> sc_MoveMoney_BulletList = new List<MoveMoney>();
	/// <summary>
	/// Pools filled once by Init; their sizes are fixed by the Spawn loops (5, 8, 10 or 20).
	/// </summary>
	private List<FollowText> FollowText_BulletList = new List<FollowText>();
	private List<FollowText> FollowText_MoneyList = new List<FollowText>();
	private List<FollowText> FollowText_CashList = new List<FollowText>();
	private List<FollowText> FollowText_DamageList = new List<FollowText>();
	private List<FollowText> FollowText_FinishHintIconList = new List<FollowText>();
	private List<FollowText> FollowText_FinishIconList = new List<FollowText>();
	private List<FollowText> FollowText_MineCountList = new List<FollowText>();
	/// <summary>
	/// Cameras must be resolved before spawning, because each spawned FollowText receives them
	/// through SetCamera_Init; an inspector value is kept and only a null one falls back to
	/// Manager's camera array (index 0 game, index 1 UI).
	/// </summary>
	public void Init() {
		if(gameCamera == null) {
			gameCamera = Manager.Instance.go_Camera[0];
		}
		if(uiCamera == null) {
			uiCamera = Manager.Instance.go_Camera[1];
		}

		SpawnIcon_Money();
		SpawnIcon_Cash();
		SpawnIcon_Bullet();
		SpawnIcon_Damage();
		SpawnIcon_FinishIcon();
		SpawnIcon_FinishHintIcon();
		SpawnIcon_MineCount();
		// Hammer icons start hidden so that the free-slot search in ShowIcon and ShowIconHammer
		// finds them.
		for(int n = 0; n < go_Icon_HammerList.Length; n++) {
			go_Icon_HammerList[n].SetActive(false);
		}
	}

	/// <summary>
	/// Converts a world point to the game camera's viewport (0..1 on each axis), then to a
	/// UI-camera world point; a target in the centre of the game view gives (0.5, 0.5) and lands in
	/// the centre of the UI view. z is cleared so the game camera's depth does not carry over as
	/// distance from the UI camera.
	/// </summary>
	private void SetIconPos(GameObject _go, Vector3 _targetPos) {
		Vector3 p = gameCamera.WorldToViewportPoint(_targetPos);
		p.z = 0;
		_go.transform.position = uiCamera.ViewportToWorldPoint(p);
	}

	/// <summary>
	/// Only negative slots are rejected, with a logged error; callers pass the index returned by
	/// ShowIconHammer.
	/// </summary>
	public void IconHammerHide(int _n) {
		if(_n < 0) {
			Debug.LogError("IconHammerHide Num Error");
			return;
		}
		go_Icon_HammerList[_n].SetActive(false);
	}

	/// <summary>
	/// MoveLeft and MoveRight share the attack icon array; a type not listed here does nothing.
	/// </summary>
	public void IconHide(EnumList.BTNLIST _type, int _n) {
		switch(_type) {
			case EnumList.BTNLIST.btn_Hammer:
				go_Icon_HammerList[_n].SetActive(false);
				break;
			case EnumList.BTNLIST.btn_Jump:
				go_Icon_JumpList[_n].SetActive(false);
				break;
			case EnumList.BTNLIST.btn_MoveLeft:
			case EnumList.BTNLIST.btn_MoveRight:
				go_Icon_AttackList[_n].SetActive(false);
				break;
			case EnumList.BTNLIST.btn_Push:
				go_Icon_PushList[_n].SetActive(false);
				break;
			case EnumList.BTNLIST.TriggetItem_Key:
				go_Icon_KeyList[_n].SetActive(false);
				break;
		}
	}

	// Finish Text
	public void ShowFinishIcon(Transform _tm, float _y, float _lifeTime) {
		// Showing the finish icon removes every finish hint first, so the two are never shown at
		// once from this path.
		HideFinishHintIcon(); // FinishHint메시지 숨기기
		// When all five finish icons are active, the loop finds none and nothing is shown.
		for(int n = 0; n < FollowText_FinishIconList.Count; n++) {
			if(!FollowText_FinishIconList[n].gameObject.activeSelf) {
				FollowText_FinishIconList[n].gameObject.SetActive(true);
				FollowText_FinishIconList[n].SetTarget(_tm, _y);
				break;
			}
		}
	}

	/// <summary>
	/// A null prefab leaves the pool empty, which makes ShowFinishIcon a no-op.
	/// </summary>
	private void SpawnIcon_FinishIcon() {
		if(go_ui_FinishIcon == null) {
			return;
		}
		FollowText_FinishIconList.Clear();

		// Each clone is parented here and its local transform reset, so it inherits this object's
		// space and scale before it is hidden.
		for(int n = 0; n < 5;n ++) {
			GameObject go = Instantiate(go_ui_FinishIcon,transform.position,Quaternion.identity);
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.SetActive(false);
			FollowText text = go.GetComponent<FollowText>();
			text.SetCamera_Init(gameCamera, uiCamera);
			FollowText_FinishIconList.Add(text);
		}
	}
	private void HideFinishHintIcon() {
		for(int n = 0; n < FollowText_FinishHintIconList.Count; n++) {
			FollowText_FinishHintIconList[n].gameObject.SetActive(false);
		}
	}
	// FinishHint Text
	public void ShowFinishHintIcon(Transform _tm, float _y, float _lifeTime) {
		// Same first-free search as ShowFinishIcon; with all five hints active, the request is
		// dropped.
		for(int n = 0; n < FollowText_FinishHintIconList.Count; n++) {
			if(!FollowText_FinishHintIconList[n].gameObject.activeSelf) {
				FollowText_FinishHintIconList[n].gameObject.SetActive(true);
				FollowText_FinishHintIconList[n].SetTarget(_tm, _y);
				break;
			}
		}
	}

	private void SpawnIcon_FinishHintIcon() {
		if(go_ui_FinishHintIcon == null) {
			return;
		}
		FollowText_FinishHintIconList.Clear();

		for(int n = 0; n < 5;n ++) {
			GameObject go = Instantiate(go_ui_FinishHintIcon,transform.position,Quaternion.identity);
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.SetActive(false);
			FollowText text = go.GetComponent<FollowText>();
			text.SetCamera_Init(gameCamera, uiCamera);
			FollowText_FinishHintIconList.Add(text);
		}
	}

	// Main
	public int ShowIcon(EnumList.BTNLIST _type, int _n, Vector3 _pos) {
		int iconNum = 0;
		switch(_type) {
			case EnumList.BTNLIST.btn_Hammer:
				if(_n == -1) { // UI망치가 SetActive일 경우
					for(int n = 0; n < go_Icon_HammerList.Length; n++) {
						if(!go_Icon_HammerList[n].activeSelf) {
							iconNum = n;
							break;
						}
					}
				} else {
					iconNum = _n;
				}
				// Activation is skipped for an icon already shown, so repeated calls with the same
				// slot only move it.
				if( !go_Icon_HammerList[iconNum].activeSelf ) {
					go_Icon_HammerList[iconNum].SetActive(true);
				}
				SetIconPos(go_Icon_HammerList[iconNum], _pos);
				break;

			case EnumList.BTNLIST.btn_Jump:
				if(_n == -1) {
					for(int n = 0; n < go_Icon_JumpList.Length; n++) {
						if(!go_Icon_JumpList[n].activeSelf) {
							iconNum = n;
							break;
						}
					}
				} else {
					iconNum = _n;
				}
				if( !go_Icon_JumpList[iconNum].activeSelf ) {
					go_Icon_JumpList[iconNum].SetActive(true);
				}
				SetIconPos(go_Icon_JumpList[iconNum], _pos);
				break;

			case EnumList.BTNLIST.btn_Push:
				if(_n == -1) {
					for(int n = 0; n < go_Icon_PushList.Length; n++) {
						if(!go_Icon_PushList[n].activeSelf) {
							iconNum = n;
							break;
						}
					}
				} else {
					iconNum = _n;
				}
				if( !go_Icon_PushList[iconNum].activeSelf ) {
					go_Icon_PushList[iconNum].SetActive(true);
				}
				SetIconPos(go_Icon_PushList[iconNum], _pos);
				break;

			case EnumList.BTNLIST.TriggetItem_Key:
				if(_n == -1) {
					for(int n = 0; n < go_Icon_KeyList.Length; n++) {
						if(!go_Icon_KeyList[n].activeSelf) {
							iconNum = n;
							break;
						}
					}
				} else {
					iconNum = _n;
				}
				if( !go_Icon_KeyList[iconNum].activeSelf ) {
					go_Icon_KeyList[iconNum].SetActive(true);
				}
				SetIconPos(go_Icon_KeyList[iconNum], _pos);
				break;
				
			// Both move directions use the attack icons, matching IconHide.
			case EnumList.BTNLIST.btn_MoveLeft:
			case EnumList.BTNLIST.btn_MoveRight:
				if(_n == -1) {
					for(int n = 0; n < go_Icon_AttackList.Length; n++) {
						if(!go_Icon_AttackList[n].activeSelf) {
							iconNum = n;
							break;
						}
					}
				} else {
					iconNum = _n;
				}
				if( !go_Icon_AttackList[iconNum].activeSelf ) {
					go_Icon_AttackList[iconNum].SetActive(true);
				}
				SetIconPos(go_Icon_AttackList[iconNum], _pos);
				break;
		}
		// A type outside the switch returns 0 without showing anything.
		return iconNum;
	}

	/// <summary>
	/// Hammer-only form of ShowIcon's hammer case, with the same slot rules and return value.
	/// </summary>
	public int ShowIconHammer(int _n, Vector3 _pos) {
		int iconNum = 0;
		if(_n == -1) { // UI망치가 SetActive일 경우
			for(int n = 0; n < go_Icon_HammerList.Length; n++) {
				if(!go_Icon_HammerList[n].activeSelf) {
					iconNum = n;
					break;
				}
			}
		} else {
			iconNum = _n;
		}
		if( !go_Icon_HammerList[iconNum].activeSelf ) {
			go_Icon_HammerList[iconNum].SetActive(true);
		}
		SetIconPos(go_Icon_HammerList[iconNum], _pos);
		return iconNum;
	}

	private void SpawnIcon_MineCount() {
		if(go_ui_MineCount == null) {
			return;
		}
		FollowText_MineCountList.Clear();
		for(int n = 0; n < 5; n ++) {
			GameObject go = Instantiate(go_ui_MineCount,transform.position,Quaternion.identity);
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.SetActive(false);
			FollowText text = go.GetComponent<FollowText>();
			text.SetCamera_Init(gameCamera, uiCamera);
			FollowText_MineCountList.Add(text);
		}
	}

	/// <summary>
	/// A negative _showNum claims the first inactive label (or slot 0 when all five are busy);
	/// otherwise the given slot is updated in place. The returned index is what HideIconMineCount
	/// expects. The pool must have been spawned, since indexing an empty list throws.
	/// </summary>
	public int ShowIconMineCount(int _showNum, Vector3 _pos, int _mineCount) {
		int uiNum = 0;
		if(_showNum < 0) {
			for(int n = 0; n < FollowText_MineCountList.Count; n ++) {
				if(!FollowText_MineCountList[n].gameObject.activeSelf) {
					uiNum = n;
					break;
				}
			}
			FollowText_MineCountList[uiNum].SetPos(_pos);
			// The count is written to the UILabel on the FollowText object itself, unlike the
			// damage label, which sits on the first child.
			FollowText_MineCountList[uiNum].GetComponent<UILabel>().text = _mineCount.ToString();
			FollowText_MineCountList[uiNum].gameObject.SetActive(true);
			return uiNum;
		}

		FollowText_MineCountList[_showNum].SetPos(_pos);
		FollowText_MineCountList[_showNum].GetComponent<UILabel>().text = _mineCount.ToString();
		FollowText_MineCountList[_showNum].gameObject.SetActive(true);
		return _showNum;
    }

	/// <summary>
	/// Negative indices are ignored, so a caller can pass its unassigned -1 back without effect.
	/// </summary>
	public void HideIconMineCount(int _uiNum) {
		if(_uiNum >= 0) {
			FollowText_MineCountList[_uiNum].gameObject.SetActive(false);
		}
    }

	public void HideIconMineCount_All() {
		for(int n = 0 ; n < FollowText_MineCountList.Count; n++) {
			FollowText_MineCountList[n].gameObject.SetActive(false);
		}
	}

	// 아이콘 데미지
	private void SpawnIcon_Damage() {
		FollowText_DamageList.Clear();

		for(int n = 0; n < 20;n ++) {
			GameObject go = Instantiate(go_ui_Damage,transform.position,Quaternion.identity);
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.SetActive(false);
			FollowText text = go.GetComponent<FollowText>();
			text.SetCamera_Init(gameCamera, uiCamera);
			FollowText_DamageList.Add(text);
		}
	}
	/// <summary>
	/// No index is returned, so a damage number cannot be addressed later; when all twenty are
	/// active, slot 0 is reused and its text overwritten.
	/// </summary>
	public void ShowIconDamage(Vector3 _pos, int _n) {
		int uiNum = 0;
		for(int n = 0; n < FollowText_DamageList.Count; n ++) {
			if(!FollowText_DamageList[n].gameObject.activeSelf) {
				uiNum = n;
				break;
			}
		}
		FollowText_DamageList[uiNum].SetPos(_pos);
		// The number text lives on the first child of the damage prefab.
		FollowText_DamageList[uiNum].transform.GetChild(0).GetComponent<UILabel>().text = _n.ToString();
		FollowText_DamageList[uiNum].gameObject.SetActive(true);

    }
	public void HideIconDamage_All() {
		for(int n = 0 ; n < FollowText_DamageList.Count; n++) {
			FollowText_DamageList[n].gameObject.SetActive(false);
		}
	}

	// 아이콘
	private void SpawnIcon_Bullet() {
		if(go_ui_Bullet == null) {
			Debug.LogError("go_ui_Bullet Null");
			return;
		}
		// Both parallel lists are cleared together so their indices stay aligned.
		FollowText_BulletList.Clear();
		sc_MoveMoney_BulletList.Clear();
		for(int n = 0; n < 8;n ++) {
			GameObject go = Instantiate(go_ui_Bullet,transform.position,Quaternion.identity);
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.SetActive(false);
			FollowText text = go.GetComponent<FollowText>();
			text.SetCamera_Init(gameCamera, uiCamera);
			FollowText_BulletList.Add(text);
			// The MoveMoney on the first child drives the bullet's flight and is stored at the
			// same index as its FollowText.
			sc_MoveMoney_BulletList.Add(go.transform.GetChild(0).GetComponent<MoveMoney>());
		}
	}
	/// <summary>
	/// Unlike money and cash, a bullet's end point and death callback are supplied per call.
	/// </summary>
	public void ShowIconBullet(Vector3 _startPos, Vector3 _endPos, Delegate_Void _deathEvent) {
		int uiNum = 0;
		for(int n = 0; n < FollowText_BulletList.Count; n ++) {
			if(!FollowText_BulletList[n].gameObject.activeSelf) {
				uiNum = n;
				break;
			}
		}
		FollowText_BulletList[uiNum].SetPos(_startPos);
		FollowText_BulletList[uiNum].gameObject.SetActive(true);
		sc_MoveMoney_BulletList[uiNum].SetEndPos(FollowText_BulletList[uiNum].gameObject, _endPos, _deathEvent); // SetActive를 true로 놓고 해야함 중요
    }

	private void SpawnIcon_Cash() {
		if(go_ui_Cash == null) {
			Debug.LogError("go_ui_Cash Null");
			return;
		}
		FollowText_CashList.Clear();
		for(int n = 0; n < 10;n ++) {
			GameObject go = Instantiate(go_ui_Cash,transform.position,Quaternion.identity);
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.SetActive(false);
			// The destination is read from the cash label once, at spawn time, and bound with
			// OnCashAddOne; a later move of that label is not reflected in these instances.
			Vector3 endPos = Manager.Instance.sc_Ui_InGameInfo.Label_CashCount.transform.position;
			go.transform.GetChild(0).GetComponent<MoveMoney>().SetEndPos(go, endPos, OnCashAddOne);
			FollowText text = go.GetComponent<FollowText>();
			text.SetCamera_Init(gameCamera, uiCamera);
			FollowText_CashList.Add(text);
		}
	}
	/// <summary>
	/// Runs once per cash icon that finishes its flight: each arrival adds 1 to the cash count and
	/// to the obtained-cash total, then refreshes the cash display.
	/// </summary>
	private void OnCashAddOne() {
		Manager.Instance.SetBaseInfo( EnumList.BASEINFOTYPE.CashCount, 1, true);
		Manager.Instance.AddObtainCash(1);
		Manager.Instance.ui_IngameCashUpdate();
	}
	/// <summary>
	/// No null check here, unlike cash and bullet. Money spawns first in Init, so a missing prefab
	/// or Manager UI reference stops the remaining spawns.
	/// </summary>
	private void SpawnIcon_Money() {
		FollowText_MoneyList.Clear();
		for(int n = 0; n < 10;n ++) {
			GameObject go = Instantiate(go_ui_Money,transform.position,Quaternion.identity);
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.SetActive(false);
			Vector3 endPos = Manager.Instance.sc_Ui_InGameInfo.Label_MoneyCount.transform.position;
			go.transform.GetChild(0).GetComponent<MoveMoney>().SetEndPos(go, endPos, OnMoneyAddOne);
			FollowText text = go.GetComponent<FollowText>();
			text.SetCamera_Init(gameCamera, uiCamera);
			FollowText_MoneyList.Add(text);
		}
		// The template is itself a scene object and is hidden after cloning so only the pooled
		// copies appear.
		go_ui_Money.SetActive(false);
	}
	/// <summary>
	/// Each arriving money icon grants 1, or 2 when GetAllStageLv returns true; three arrivals in
	/// that state add 6 to Money_0 and to the obtained-money total.
	/// </summary>
	private void OnMoneyAddOne() {
		int n = 1;
		if(Manager.Instance.GetAllStageLv()) {
			n = 2;
		}
		Manager.Instance.SetBaseInfo( EnumList.BASEINFOTYPE.Money_0, n, true);
		Manager.Instance.AddObtainMoney(EnumList.BASEINFOTYPE.Money_0, n);
		Manager.Instance.ui_IngameMoneyUpdate();
	}

	/// <summary>
	/// Only position and activation are set; destination and callback were bound once in
	/// SpawnIcon_Cash.
	/// </summary>
	public void ShowIconCash(Vector3 _pos) {
		int uiNum = 0;
		for(int n = 0; n < FollowText_CashList.Count; n ++) {
			if(!FollowText_CashList[n].gameObject.activeSelf) {
				uiNum = n;
				break;
			}
		}
		FollowText_CashList[uiNum].SetPos(_pos);
		FollowText_CashList[uiNum].gameObject.SetActive(true);
    }
	public void ShowIconMoney(Vector3 _pos) {
		int uiNum = 0;
		for(int n = 0; n < FollowText_MoneyList.Count; n ++) {
			if(!FollowText_MoneyList[n].gameObject.activeSelf) {
				uiNum = n;
				break;
			}
		}
		FollowText_MoneyList[uiNum].SetPos(_pos);
		FollowText_MoneyList[uiNum].gameObject.SetActive(true);
    }
	/// <summary>
	/// A _btnNum of 0 shows the left-hand load icon and any other value the right-hand one; with
	/// every entry active, entry 0 is reused.
	/// </summary>
	public void ShowIconGunLoad(int _btnNum, Transform _tm, float _sizeY, float _time) {
		int n = 0;
		for(int i = 0; i < FollowText_GunLoad.Length; i ++) {
			if(!FollowText_GunLoad[i].gameObject.activeSelf) {
				n = i;
				break;
			}
		}
		FollowText_GunLoad[n].SetTarget(_tm, _sizeY);
		FollowText_GunLoad[n].gameObject.SetActive(true);
		if(_btnNum == 0) {
			FollowText_GunLoad[n].GetComponent<Icon_GunLoad>().Show(EnumList.DIR.Left, _time);
		} else {
			FollowText_GunLoad[n].GetComponent<Icon_GunLoad>().Show(EnumList.DIR.Right, _time);
		}
    }
	/// <summary>
	/// Screen-anchored bubble: the caller chooses the direction and position, and each bubble type
	/// has its own pool searched for the first inactive entry (entry 0 when none is free).
	/// </summary>
	public void ShowIconSpeechBubble_Ui(EnumList.SPEECHBUBBLETYPE _type, EnumList.TALK _talk, EnumList.DIR _bubbleDir,Vector3 _pos, float _lifeTime) {
		int n = 0;
		switch(_type) {
		case EnumList.SPEECHBUBBLETYPE.Think:
			for(int i = 0; i < sc_SpeechBubble_Think.Length; i ++) {
				if(!sc_SpeechBubble_Think[i].gameObject.activeSelf) {
					n = i;
					break;
				}
			}
			sc_SpeechBubble_Think[n].Show_Ui(_bubbleDir, _talk, _pos);
			break;

		case EnumList.SPEECHBUBBLETYPE.Talk:
			for(int i = 0; i < sc_SpeechBubble_Talk.Length; i ++) {
				if(!sc_SpeechBubble_Talk[i].gameObject.activeSelf) {
					n = i;
					break;
				}
			}
			sc_SpeechBubble_Talk[n].Show_Ui(_bubbleDir, _talk, _pos);
			break;

		case EnumList.SPEECHBUBBLETYPE.Angry:
			for(int i = 0; i < sc_SpeechBubble_Angry.Length; i ++) {
				if(!sc_SpeechBubble_Angry[i].gameObject.activeSelf) {
					n = i;
					break;
				}
			}
			sc_SpeechBubble_Angry[n].Show_Ui(_bubbleDir, _talk, _pos);
			break;
		}
     }


	/// <summary>
	/// Direction defaults to Up. When the speaker's floor is above the player's, Down is used and
	/// the vertical offset is zeroed: floor 3 with the player on floor 2 gives Down with offset 0,
	/// while floor 2 or lower keeps Up with _sizeY.
	/// </summary>
	public void ShowIconSpeechBubble(EnumList.SPEECHBUBBLETYPE _type, EnumList.TALK _talk, int _floorNum, Transform _tm, float _sizeY) {
		int n = 0;

		// 자신층위보다 클 경우 => Down으로 표시
		EnumList.DIR dir = EnumList.DIR.Up;
		if(_floorNum > Manager.Instance.GetPlayerFloorNum()) {
			dir = EnumList.DIR.Down;
			_sizeY = 0;
		}

		switch(_type) {
		case EnumList.SPEECHBUBBLETYPE.Think:
			for(int i = 0; i < sc_SpeechBubble_Think.Length; i ++) {
				if(!sc_SpeechBubble_Think[i].gameObject.activeSelf) {
					n = i;
					break;
				}
			}
			sc_SpeechBubble_Think[n].Show(dir, _talk, _tm, _sizeY);
			break;

		case EnumList.SPEECHBUBBLETYPE.Talk:
			for(int i = 0; i < sc_SpeechBubble_Talk.Length; i ++) {
				if(!sc_SpeechBubble_Talk[i].gameObject.activeSelf) {
					n = i;
					break;
				}
			}
			sc_SpeechBubble_Talk[n].Show(dir, _talk, _tm, _sizeY);
			break;

		case EnumList.SPEECHBUBBLETYPE.Angry:
			for(int i = 0; i < sc_SpeechBubble_Angry.Length; i ++) {
				if(!sc_SpeechBubble_Angry[i].gameObject.activeSelf) {
					n = i;
					break;
				}
			}
			sc_SpeechBubble_Angry[n].Show(dir, _talk, _tm, _sizeY);
			break;
		}
     }

	/// <summary>
	/// The single timer is started first and then attached to the target, so each call restarts and
	/// retargets the same widget.
	/// </summary>
	public void ShowTimer(Transform _tm, float _timer, float _offsetY) {

		sc_ui_IngameTimer.OnStart(_timer);
		sc_ui_IngameTimer.GetComponent<FollowText>().SetTarget(_tm, _offsetY);

	}

	public void ShowMoveMoney(Vector3 _startPos, Vector3 _endPos, Delegate_Void _deathEvent) {
		sc_MoveMoney.Show(_startPos, _endPos, _deathEvent);
	}

	public void ShowIconBulletZero(Transform _tm, float _sizeY) {
		FollowText_BulletZero.SetTarget(_tm, _sizeY);
		FollowText_BulletZero.gameObject.SetActive(true);
	}

	/// <summary>
	/// Hides the bullet count widget and tolerates it being unassigned.
	/// </summary>
	public void HideIconGunLoad() {
		if(sc_BulletCount != null) {
			sc_BulletCount.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// These members pass straight through to the bullet count widget, which must be assigned.
	/// </summary>
	public void ShowIconBulletCount(Transform _tmTarget, float _offsetY, int _currentCount, int _totalCount) {
		sc_BulletCount.BulletCount_Update(_tmTarget, _offsetY, _currentCount, _totalCount);
	}
	public void ShowIconGunLoad(Transform _tmTarget, float _offsetY, int _currentCount, int _totalCount, float _time) {
		sc_BulletCount.Bullet_GunLoad(_tmTarget, _offsetY, _currentCount, _totalCount, _time);
	}
	public void SetHammerGunLoad_Init(bool _state) {
		sc_BulletCount.SetHammerGunLoad_Init(_state);
	}
	public void SetHammerGunLoad(int _amount) {
		sc_BulletCount.SetHammerGunLoad(_amount);
	}

	/// <summary>
	/// The single key icon is shown for the given key and follows _tm.
	/// </summary>
	public void ShowIconItemKey(EnumList.TRIGGERITEMKEY _key, Transform _tm) {
		sc_Icon_ItemKey.Show(_key, _tm);
    }

	/// <summary>
	/// Resets every icon this component manages except the damage numbers, which HideIconDamage_All
	/// clears. Hammer, jump, attack, gun-load, speech-bubble and BulletZero references are used
	/// without null checks and must be assigned; push, key and the prefab-backed pools are checked
	/// first.
	/// </summary>
	public void IconHideAll() {
		for(int n = 0; n < go_Icon_HammerList.Length; n++) {
			go_Icon_HammerList[n].SetActive(false);
		}
		for(int n = 0; n < go_Icon_JumpList.Length; n++) {
			go_Icon_JumpList[n].SetActive(false);
		}
		for(int n = 0; n < go_Icon_AttackList.Length; n++) {
			go_Icon_AttackList[n].SetActive(false);
		}
		for(int n = 0; n < FollowText_MoneyList.Count; n++) {
			FollowText_MoneyList[n].gameObject.SetActive(false);
		}
		for(int n = 0; n < FollowText_CashList.Count; n++) {
			FollowText_CashList[n].gameObject.SetActive(false);
		}
		for(int n = 0; n < FollowText_BulletList.Count; n++) {
			FollowText_BulletList[n].gameObject.SetActive(false);
		}
		for(int n = 0; n < FollowText_GunLoad.Length; n++) {
			FollowText_GunLoad[n].gameObject.SetActive(false);
		}
		for(int n = 0; n < sc_SpeechBubble_Think.Length; n++) {
			sc_SpeechBubble_Think[n].gameObject.SetActive(false);
		}
		for(int n = 0; n < sc_SpeechBubble_Talk.Length; n++) {
			sc_SpeechBubble_Talk[n].gameObject.SetActive(false);
		}
		for(int n = 0; n < sc_SpeechBubble_Angry.Length; n++) {
			sc_SpeechBubble_Angry[n].gameObject.SetActive(false);
		}
		if(go_Icon_PushList != null) {
			for(int n = 0; n < go_Icon_PushList.Length; n++) {
				go_Icon_PushList[n].SetActive(false);
			}
		}
		if(go_Icon_KeyList != null) {
			for(int n = 0; n < go_Icon_KeyList.Length; n++) {
				go_Icon_KeyList[n].SetActive(false);
			}
		}

		// 완 료
		if(go_ui_FinishIcon != null) {
			for(int n = 0; n < FollowText_FinishIconList.Count; n++) {
				FollowText_FinishIconList[n].gameObject.SetActive(false);
			}
		}

		if(go_ui_FinishHintIcon != null) {
			for(int n = 0; n < FollowText_FinishHintIconList.Count; n++) {
				FollowText_FinishHintIconList[n].gameObject.SetActive(false);
			}
		}

		// 지 뢰 수
		if(go_ui_MineCount != null) {
			for(int n = 0; n < FollowText_MineCountList.Count; n++) {
				FollowText_MineCountList[n].gameObject.SetActive(false);
			}
		}

		// 총알장착 아이콘
		if(sc_BulletCount != null) {
			sc_BulletCount.gameObject.SetActive(false);
		}

		// 키 아이콘
		if(sc_Icon_ItemKey != null) {
			sc_Icon_ItemKey.gameObject.SetActive(false);
		}
		// The flying-money widget is hidden through its own Hide rather than SetActive.
		if(sc_MoveMoney != null) {
			sc_MoveMoney.Hide();
		}
		FollowText_BulletZero.gameObject.SetActive(false);
	}
}

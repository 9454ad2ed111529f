/*
 * Shows an item's level and experience bar and a four-row table of the stat bonus that each level
 * tier grants, and holds the static per-item bonus tables that other code can read. A tier is the
 * highest entry in LvList that the item level has reached, so level 0 has no tier and earns no
 * bonus. InfoOpen refreshes the header and then fills the rows, where row i is tier i.
 * GetItemLvStat looks up the raw table value, GetItemLvStatInfoText formats it for display, and
 * GetBaseStatToItemLvStat folds it into a caller's three-slot stat array.
 */
using UnityEngine;

public class up_ItemLvInfo : MonoBehaviour {

	public UILabel Label_Lv;
	public UISprite img_Exp;
		
	public UILabel[]	Label_LvList;
	public UISprite[]	img_IconList;
	public UILabel[]	Label_ValueList;
	public UILabel[]	img_cm_LvLine;
	public UISprite[]	img_LineList;

	/// <summary>
	/// Zero-based level thresholds, one per tier; a level at or above LvList[i] reaches tier i, and
	/// rows show LvList[i]+1 (2, 4, 6, 8).
	/// </summary>
	private static int[] LvList = {1,3,5,7};
	private Color color_CurrentLv = Info.GetColor (253, 255, 98);
	private Color color_NoneLv = Info.GetColor (255, 255, 255);
	
	public void Hide() {
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The level header and exp bar are refreshed before the type check, so they update even for
	/// type 4, which then keeps the panel hidden.
	/// </summary>
	public void InfoOpen(int _invenType, int _itemNum, int _lv) {
		LvExpInfo_Update (_invenType, _itemNum, _lv);

		gameObject.SetActive (false);
		
		if(_invenType == 4) {
			return;
		}
		
		gameObject.SetActive (true);
		
		int currentLv = GetCurrentLvStat(_lv);
		
		// Every list field needs at least four entries, because both loops index up to 3 without
		// checking.
		for(int i=0; i<4; i++) {
			Label_LvList[i].text 	= (LvList[i]+1).ToString();
			img_IconList[i].spriteName 		= GetImg(_invenType, _itemNum);
			// Passing LvList[i] as the level makes GetCurrentLvStat return exactly i, so each row
			// shows its own tier's value; for example LvList[2]=5 gives tier 2.
			Label_ValueList[i].text = GetItemLvStatInfoText( _invenType, _itemNum, LvList[i]);
		}
		
			
		// When the item has no tier yet (currentLv is -1), no row matches and all rows stay white.
		for(int i=0; i<4; i++) {
			if(i == currentLv) {
				Label_LvList[i].color = color_CurrentLv;
				img_IconList[i].color = color_CurrentLv;
				Label_ValueList[i].color = color_CurrentLv;
				img_cm_LvLine[i].color = color_CurrentLv;
				img_LineList[i].color = color_CurrentLv;
			}
			else {
				Label_LvList[i].color = color_NoneLv;
				img_IconList[i].color = color_NoneLv;
				Label_ValueList[i].color = color_NoneLv;
				img_cm_LvLine[i].color = color_NoneLv;
				img_LineList[i].color = color_NoneLv;				
			}
		}
		
	}
	
	/// <summary>
	/// A negative level is clamped to 0, so the label never reads below 1.
	/// </summary>
	void LvExpInfo_Update(int _invenType,  int _itemNum, int _lv) {
		if(_lv < 0) {
			_lv = 0;
		}
		Label_Lv.text = (_lv+1).ToString();
		int 	maxExp 	= Stat.GetLvExp( _invenType,  _itemNum,  _lv);
		// The bar fills as the inventory record's field 1 over maxExp+1; for example, maxExp 9 and
		// field 1 equal to 5 give 5 * 0.1 = 0.5.
		float 	maxExpValue = 1.0f/((float)maxExp+1);
		
		int[] data = Manager.Instance.GetInventory(Manager.Instance.GetPlayerNum(), _invenType, _itemNum);
		
		img_Exp.fillAmount = (float)data[1]*maxExpValue;
	}
	
	/// <summary>
	/// Returns a sprite name per item type and number; types 0 and 1 share one table, and any
	/// unlisted pair (all of type 4 included) yields an empty string.
	/// </summary>
	string GetImg(int _invenType,  int _itemNum) {
		string str= string.Empty;
		
		switch(_invenType) {
		case 0:
		case 1:
			// 건
			switch(_itemNum) {
			case 0: str = "img_up_attack0";break;// 슈팅		-> 파워
			case 1: str = "img_up_stun";break;// 무비		-> 스턴
			case 2: str = "img_up_attack0";break;// 샷건		-> 파워
			case 3: str = "img_up_attack0";break;// 점프		-> 파워
			case 4: str = "img_up_attack0";break;// 라인		-> 파워
			case 5: str = "img_up_stun";break;// 클럭		-> 스턴
			case 6: str = "img_up_attack0";break;// 동그라미	-> 파워
			}
			break;
		
		case 2:
			// 방어구
			switch(_itemNum) {
			case 0: str = "img_up_hp";break;// 노말		-> 체력
			case 1: str = "79";break;// 민첩		-> 민첩
			case 2: str = "img_up_def";break;// 튼튼		-> 방어력
			case 3: str = "img_up_hp";break;// 특수(노마) -> 체력
			case 4: str = "img_up_bullet";break;// 게임설명 -> 토탄포인트
			}			
			break;
		
		case 3:
			// 망치
			switch(_itemNum) {
			
			case 0: str = "img_up_attack1";break;// 노말		-> 데미지
			case 1: str = "img_up_attack1";break;// 기운		-> 데미지
			case 2: str = "img_up_attack1";break;// 면면		-> 데미지
			case 3: str = "79";break;//큰 로봇	-> 민첩
			case 4: str = "img_up_bullet";break;// 튜토리얼 -> 토탄포인트
			}			
			break;
		
		case 4:
			// 아이템
			switch(_itemNum) {
			case 0: str = string.Empty;break;// 별가루	-> null
			case 1: str = string.Empty;break;
			case 2: break;
			case 3: break;
			case 4: break;
			}	
			break;
		}
		
		return str;
	}
		
	/// <summary>
	/// Looks up one of four table values by tier. No tier, type 4, or an unlisted item number
	/// leaves the value at 0; for example, type 0 item 0 at level 4 reaches tier 1 and returns 30.
	/// </summary>
	public static int GetItemLvStat( int _invenType,  int _itemNum, int _lv) {
		int value = 0;
		
		int[] tempData = new int[4];
		int currentLv = GetCurrentLvStat(_lv);
		
		if(currentLv == -1) {
			return 0;
		}
		
		switch(_invenType) {
		case 0:
		case 1:
			// 건
			switch(_itemNum) {
			case 0: // 슈팅
				tempData[0] = 15;
				tempData[1] = 30;
				tempData[2] = 50;
				tempData[3] = 80;
				break;
			case 1: // 무비
				tempData[0] = 1;
				tempData[1] = 2;
				tempData[2] = 3;
				tempData[3] = 4;
				break;
			case 2: // 샷건
				tempData[0] = 20;
				tempData[1] = 40;
				tempData[2] = 60;
				tempData[3] = 100;
				break;
			case 3: // 점프
				tempData[0] = 10;
				tempData[1] = 20;
				tempData[2] = 30;
				tempData[3] = 50;
				break;
			case 4: // 라인
				tempData[0] = 10;
				tempData[1] = 20;
				tempData[2] = 30;
				tempData[3] = 40;
				break;
			case 5: // 클럭
				tempData[0] = 2;
				tempData[1] = 4;
				tempData[2] = 7;
				tempData[3] = 10;
				break;
			case 6: // 동그라미
				tempData[0] = 10;
				tempData[1] = 20;
				tempData[2] = 30;
				tempData[3] = 50;
				break;
			}
			
			break;
		
		case 2:
			// 방어구
			switch(_itemNum) {
			case 0: // 노말
				tempData[0] = 10;
				tempData[1] = 25;
				tempData[2] = 45;
				tempData[3] = 70;
				break;
			case 1: // 민첩
				tempData[0] = 2;
				tempData[1] = 4;
				tempData[2] = 6;
				tempData[3] = 8;
				break;	
			case 2: // 튼튼
				tempData[0] = 10;
				tempData[1] = 20;
				tempData[2] = 30;
				tempData[3] = 40;
				break;	
			case 3: // 특수(노마)
				tempData[0] = 20;
				tempData[1] = 40;
				tempData[2] = 75;
				tempData[3] = 100;
				break;	
			case 4: // 게임설명
				tempData[0] = 14;
				tempData[1] = 17;
				tempData[2] = 20;
				tempData[3] = 25;
				break;	
			}
			
			break;
		
		case 3:
			// 망치
			switch(_itemNum) {
			case 0: // 노말
				tempData[0] = 15;
				tempData[1] = 30;
				tempData[2] = 50;
				tempData[3] = 80;
				break;
			case 1: // 기운
				tempData[0] = 5;
				tempData[1] = 15;
				tempData[2] = 30;
				tempData[3] = 50;
				break;	
			case 2: // 면면
				tempData[0] = 3;
				tempData[1] = 6;
				tempData[2] = 10;
				tempData[3] = 20;
				break;
			case 3: // 큰 로봇
				tempData[0] = 1;
				tempData[1] = 2;
				tempData[2] = 3;
				tempData[3] = 4;
				break;
			case 4: // 튜토리얼
				tempData[0] = 14;
				tempData[1] = 18;
				tempData[2] = 23;
				tempData[3] = 28;
				break;
			}	
			break;
		
		case 4:
			// 아이템
			switch(_itemNum) {
			case 0: // 별가루
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			}	
			break;
		}
		
		// currentLv is 0 to 3 here, so the index always fits the four-entry table.
		value = tempData[currentLv];
		
		return value;
	}
	
	/// <summary>
	/// Scans every threshold and keeps the last one reached, for example level 4 passes 1 and 3 but
	/// not 5, giving 1; a level below 1 returns -1.
	/// </summary>
	static int GetCurrentLvStat(int _lv) {
		int value = -1;
		
		for(int i=0; i<LvList.Length; i++) {
			if( _lv >= LvList[i]) {
				value = i;
			}
		}
		
		if(value == -1) {
			return -1;
		}

		return value;
	}
	
	/// <summary>
	/// Picks a display format per item: a minus sign with the value scaled by 0.1 for two gun
	/// items, a bare number or a percent for a few others, and "+value" for everything else.
	/// </summary>
	string GetItemLvStatInfoText(int _invenType,  int _itemNum, int _lv) {
		string value = string.Empty;
		switch(_invenType) {
		case 0:
		case 1:
			// 건
			switch(_itemNum) {
			case 1: // 무비
			case 5: // 클럭
				// For example, a table value of 2 is shown as "-" followed by 0.2.
				value = "-" + (float)GetItemLvStat( _invenType,  _itemNum, _lv)*0.1f;
				return value;
			}
			break;		
		case 2:
			// 방어구
			switch(_itemNum) {
			case 1: // 민첩
				value = GetItemLvStat( _invenType,  _itemNum, _lv).ToString();
				return value;
			case 4: // 게임설명
				value = GetItemLvStat( _invenType,  _itemNum, _lv) + "%";
				return value;
			}
			
			break;
		
		case 3:
			// 망치
			switch(_itemNum) {

			case 4: // 튜토리얼
				value = GetItemLvStat( _invenType,  _itemNum, _lv) + "%";
				return value;
			}			
			break;		
		}
		
		// This fallback also covers type 4 and unknown items, which show "+0".
		value = "+" + GetItemLvStat( _invenType,  _itemNum, _lv);
		
		return value;
	}
	
	/// <summary>
	/// Changes the given array in place and returns the same array, so repeated calls on one array
	/// add up; with no tier it is returned untouched.
	/// </summary>
	public static float[] GetBaseStatToItemLvStat(int _invenType,  int _itemNum, int _lv, float[] _data) {
		// 0 파워 %
		// 1 체력 %
		// 2 민첩 %
		
		int currentLv = GetCurrentLvStat(_lv);
		
		if(currentLv == -1) {
			return _data;
		}

		
		switch(_invenType) {
		case 0:
		case 1:
			// 건
			switch(_itemNum) {
			case 0: // 슈팅
				_data[0] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				_data[1] += GetItemLvStat( _invenType,  _itemNum, _lv);
				break;
			case 1: // 무비
				// Two gun items lower slot 2 by a tenth of the table value instead of raising a
				// slot.
				_data[2] -= GetItemLvStat( _invenType,  _itemNum, _lv)*0.1f;		
				break;
			case 2: // 샷건
				_data[0] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				_data[1] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				break;
			case 3: // 점프
				_data[0] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				_data[1] += GetItemLvStat( _invenType,  _itemNum, _lv);		
				break;
			case 4: // 라인
				_data[0] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				_data[1] += GetItemLvStat( _invenType,  _itemNum, _lv);		
				break;
			case 5: // 클럭
				_data[2]  -= GetItemLvStat( _invenType,  _itemNum, _lv)*0.1f;		
				break;
			case 6: // 동그라미
				_data[0] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				_data[1] += GetItemLvStat( _invenType,  _itemNum, _lv);		
				break;
			}
			
			break;
		
		case 2:
			// 방어구
			switch(_itemNum) {
			case 0: // 노말
				_data[0] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				break;
			case 1: // 민첩
				_data[2] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				break;	
			case 2: // 튼튼
				_data[1] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				break;	
			case 3: // 특수(노마)
				_data[1] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				break;	
			case 4: // 게임설명
				// Percent-style items add a hundredth of the value, for example tier 2 of type 2
				// item 4 adds 20 * 0.01 = 0.2 to slot 2.
				_data[2] += GetItemLvStat( _invenType,  _itemNum, _lv)*0.01f;	
				break;	
			}
			
			break;
		
		case 3:
			// 망치
			switch(_itemNum) {
			case 0: // 노말
				_data[0] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				_data[1] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				break;
			case 1: // 기운
				_data[0] += GetItemLvStat( _invenType,  _itemNum, _lv);
				_data[1] += GetItemLvStat( _invenType,  _itemNum, _lv);
				break;	
			case 2: // 면면
				_data[0] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				_data[1] += GetItemLvStat( _invenType,  _itemNum, _lv);	
				break;
			case 3: // 큰 로봇
				_data[2] += GetItemLvStat( _invenType,  _itemNum, _lv);
				break;
			case 4: // 튜토리얼
				_data[2] += GetItemLvStat( _invenType,  _itemNum, _lv)*0.01f;	
				break;
			}	
			
			break;
		
		case 4:
			// 아이템
			switch(_itemNum) {
			case 0: // 별가루
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			}	
			break;
		}
		
		// Type 4 and unlisted item numbers fall through to here with the array unchanged.
		return _data;
	}
	
}

/*
 * Runs the item row of the upgrade screen. Show fills up to seven up_Item slots for a character
 * and inventory type, hiding extra or unowned slots and locking a gun already equipped in the
 * other gun slot. btn_Click reads the slot number from the button name and notifies the two
 * callbacks from Init. Unless the slot is locked, it then equips the item through up_Manager,
 * refreshes the highlight and opens the level info panel. Init must run before any click.
 */
using UnityEngine;
using System.Collections.Generic;

public class up_Inventory : MonoBehaviour {
	public up_Manager sc_up_Manager = null;
	public Transform tm_StartPos;
	public up_ItemLvInfo sc_up_ItemLvInfo;

	public List<up_Item> ItemList = new List<up_Item>(); 

	int InvenType = 0;
	Delegate_Void_SetInt2 dg_ClickEvent;
	Delegate_Void_SetInt2 dg_DummyPlayerActionEvent;

	public void Init(Delegate_Void_SetInt2 _clickEvent, Delegate_Void_SetInt2 _dummyActionEvent)
	{
		dg_ClickEvent = _clickEvent;
		dg_DummyPlayerActionEvent = _dummyActionEvent;
		sc_up_ItemLvInfo.Hide();
	}

	public void btn_Click(GameObject _go)
	{
		// Turning the button off and on again runs its OnDisable and OnEnable handlers.
		_go.SetActive(false);
		_go.SetActive(true);
		// The slot index follows '@' in the button name, so a name ending in @3 gives 3; a name
		// without '@' throws.
		int Num = int.Parse(_go.name.Split('@')[1]);
		dg_ClickEvent(InvenType, Num);
		dg_DummyPlayerActionEvent(InvenType, Num);

		Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);

		// Both callbacks run before this check, so a locked item is still previewed; only
		// equipping is skipped, and the blocking slot's type button shakes.
		if(ItemList[Num].GetLock())
		{
			sc_up_Manager.Shake_ItemTypeBtn(EnumList.CAMERASHAKE.strong, ItemList[Num].GetLockInvenType());
			return;
		}

		sc_up_Manager.SetEquipItem((EnumList.EQUIPWEAPON)InvenType, Num);
		sc_up_Manager.InvenTypeBtnActive_Update();
		sc_up_Manager.ItemColor_Update();
		sc_up_Manager.ui_EquipItemStat_Update();

		// This loop expects ItemList to hold at least seven slots.
		for(int i=0; i<7; i++)
		{
			if(i == Num)
			{
				ItemList[i].Select(i, true);
			}
			else
			{
				ItemList[i].Select(i, false);
			}
		}

		int[] info = Manager.Instance.GetInventory(Manager.Instance.GetPlayerNum(), InvenType, Num);
		sc_up_ItemLvInfo.InfoOpen(InvenType, Num, info[0]);
	}

	public void Show(int _chrNum, int _invenType, int _selectItem)
	{
		// Gun_1 reads Gun_0's inventory, so both gun slots share one item list, while _invenType
		// still sets the slot count and icons.
		int _invenTypeSub = _invenType == 1 ? 0 : _invenType;
		int _itemCount = Info.GetInvenItemCount(_invenType);
		InvenType = _invenType;
		for(int i=0; i<7; i++)
		{
			if(i >= _itemCount) // 칸을 없앨때
			{
				ItemList[i].gameObject.SetActive(false);
			}
			else
			{
				ItemList[i].gameObject.SetActive(true);
				int[] info = Manager.Instance.GetInventory(_chrNum, _invenTypeSub, i);
				// A negative level marks an item that is not owned, which shows as a hidden slot.
				if(info[0] < 0)
				{
					ItemList[i].Hide(i);
				}
				else
				{
					bool Unlock = false;
					int UnlockNum = _invenType;
					// An item equipped in the other gun slot is locked and stores that slot, so
					// clicking it shakes that slot's button.
					if(_invenType == 0)
					{
						if(sc_up_Manager.GetEquipItem(EnumList.EQUIPWEAPON.Gun_1) == i)
						{
							Unlock = true;
							UnlockNum = 1;
						}
					}
					else if(_invenType == 1)
					{
						if(sc_up_Manager.GetEquipItem(EnumList.EQUIPWEAPON.Gun_0) == i)
						{
							Unlock = true;
							UnlockNum = 0;
						}
					}
					ItemList[i].Lock(UnlockNum, Unlock);

					bool bSelect = _selectItem == i;
					ItemList[i].Show(_invenType, info[0], i);
					ItemList[i].Select(i, bSelect);
					SetItemUseStar(_chrNum, _invenTypeSub, i);

					if(i == _selectItem)
					{
						sc_up_ItemLvInfo.InfoOpen(_invenTypeSub, _selectItem, info[0]);
					}
				}
			}
		}
	}

	public void SetItemUseStar(int _chrNum, int _invenType, int _selectItem)
	{
		ItemList[_selectItem].SetUseStarCount(Manager.Instance.GetUseStarCount(_chrNum, _invenType, _selectItem));
	}

	Vector3 GetPos(int _n)
	{
		return Vector3.zero;
	}
}

/*
 * Draws one inventory slot. Show and Hide set its icon, level text and visibility, and place the
 * slot along x by its index, 120 units apart. Lock and Select set its background colour, and a
 * locked slot shows the lock colour whether or not it is selected.
 */
using UnityEngine;

public class up_Item : MonoBehaviour {
	public UILabel ItemLv;
	public UILabel ItemStarUseCount;
	public UIButton ItemImgList;
	public GameObject go_img_Hide;
	public UISprite ItemBgList;

	public UISprite img_Color;

	bool bLock = false;
    int InvenType = 0;
	
	Color SelectBg = Info.GetColor(80, 182, 87);
	Color LockSelectBg = Info.GetColor(133, 94, 174);
	Color NoneSelectBg = Info.GetColor(100, 100, 100);

	public void Hide(int _num)
	{
		Init(_num, false);
	}
	
	public void Show(int _invenType, int _lv, int _num)
	{
		ItemImgList.normalSprite = Info.GetItemImgName((EnumList.EQUIPWEAPON)_invenType, _num);
		// Levels are stored from zero, so a stored 0 shows as LV 1.
		ItemLv.text = "LV " + (_lv + 1);
		Init(_num, true);
	}

	void Init(int _num, bool _show)
	{
		ItemLv.gameObject.SetActive(_show);
		ItemStarUseCount.gameObject.SetActive(_show);
		ItemImgList.gameObject.SetActive(_show);
		ItemBgList.gameObject.SetActive(_show);
		go_img_Hide.SetActive(!_show);
		// The slot index sets the horizontal offset, so slot 3 sits at x 360.
		transform.localPosition = new Vector3(120.0f * _num, 0, 0);

		if(_show)
		{
			img_Color.color = Info.GetItemColor(_num);
		}
		else
		{
			img_Color.color = Info.GetItemColor(-1);
		}
	}
	
	public void Select(int _btnNum, bool _select)
	{
		// Lock has to run before Select for the lock colour to take effect, which is the order
		// up_Inventory.Show uses.
		if(bLock)
		{
			ItemBgList.color = LockSelectBg;
		}
		else if(_select)
		{
			ItemBgList.color = Info.GetItemColor(_btnNum);
		}
		else
		{
			ItemBgList.color = NoneSelectBg;
		}
	}

	public void Lock(int _invenType, bool _select)
	{
		bLock = _select;
		InvenType = _invenType;
	}

	public bool GetLock()
	{
		return bLock;
	}

	public int GetLockInvenType()
	{
		return InvenType;
	}

	public void SetUseStarCount(int _n)
	{
		ItemStarUseCount.text = _n.ToString();
	}
}

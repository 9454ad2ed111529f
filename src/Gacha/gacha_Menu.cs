using UnityEngine;

// Gacha screen: opens the item box Menu.btn_GetItemBox paid for and shows the item it held
public class gacha_Menu : MonoBehaviour {

	public gacha_ShowItemBar sc_gacha_ShowItemBar;
	public GameObject go_btn_Close;

	static int[] InvenTypeList = { 0, 2, 3, 4 };	// both gun slots share the gun inventory 0

	public void Show(){
		gameObject.SetActive(true);
		int invenType	= InvenTypeList[Random.Range(0, InvenTypeList.Length)];
		int itemNum		= Random.Range(0, Info.GetInvenItemCount(invenType));

		sc_gacha_ShowItemBar.SetEventBtn(ShowBtn, HideBtn);
		HideBtn();
		sc_gacha_ShowItemBar.Init(Manager.Instance.GetPlayerNum(), invenType, itemNum);
	}

	public void btn_Close(){
		sc_gacha_ShowItemBar.Hide();
		gameObject.SetActive(false);
	}

	void ShowBtn(){
		go_btn_Close.SetActive(true);
	}
	void HideBtn(){
		go_btn_Close.SetActive(false);
	}
}

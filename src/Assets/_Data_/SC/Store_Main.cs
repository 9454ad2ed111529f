/*
 * Drives the store panel: opening it hides characters, highlights one tab line, shows the purchase
 * buttons that fit the player's progress, and refreshes the cash and money labels. A buy button's
 * name carries an index after '@' that selects a product ID for InAppPurchaser. Purchase is
 * registered as the callback and, while a purchase is pending, refreshes the labels, refreshes the
 * button list for index 4, and hides the loading cover.
 */
using UnityEngine;

public class Store_Main : MonoBehaviour {

	public GameObject[] go_BuyList;
	public UILabel Label_Money;
	public UILabel Label_Cash;
	public UISprite[] img_Line;
	public GameObject go_EffectCamera;
	public GameObject go_Restore;

	private bool bCloseChrShow;
	
	public GameObject go_Loading;

	/// <summary>
	/// -1 means no purchase is pending, and Purchase ignores callbacks while it is -1.
	/// </summary>
	private int PurchaseNum = -1;

	public void btn_Close()
	{
		Sound.Instance.Play (Sound.SOUNDMENU.Btn_Samll);

		// True only when the panel was opened through Open; OpenGacha leaves the characters alone.
		if(bCloseChrShow)
		{
			Manager.Instance.sc_ChrList.NoPlayChr_Hide(-1);
		}

		go_EffectCamera.SetActive (true);
		gameObject.SetActive (false);
	}

	public void Open(int _impactNum)
	{
		go_Restore.SetActive(false);

		PurchaseNum = -1;
		
		Sound.Instance.Play (Sound.SOUNDMENU.Btn_Samll);

		Manager.Instance.sc_ChrList.NoPlayChr_Hide(-1);
		bCloseChrShow = true;
		gameObject.SetActive (true);
		OnBtnList_Update ();
		LineImpact (_impactNum);
		CashAndMoney_Update ();

		go_EffectCamera.SetActive (false);
	}

	public void OpenGacha()
	{
		Sound.Instance.Play (Sound.SOUNDMENU.Btn_Samll);
		bCloseChrShow = false;
		gameObject.SetActive (true);
		OnBtnList_Update ();
		LineImpact (1);
		CashAndMoney_Update ();

		go_EffectCamera.SetActive (false);
	}

	private void LineImpact(int _n)
	{
		for(int i=0;i<img_Line.Length;i++)
		{
			if(_n == i)
			{
				// The tab at index _n turns white and the others dark grey. An _n outside the
				// array leaves all of them grey.
				img_Line[i].color = Color.white;
			}else img_Line[i].color = new Color(0.192f,0.192f,0.192f);
		}
	}

	private void OnBtnList_Update()
	{
		bool isAllStageClear = Manager.Instance.GetAllStageLv ();

		// After all stages are cleared, entries 2 and 1 replace entry 0, so go_BuyList needs at
		// least three elements.
		if(isAllStageClear)
		{
			go_BuyList[2].gameObject.SetActive(true);
			go_BuyList[1].gameObject.SetActive(true);
			go_BuyList[0].gameObject.SetActive(false);
		}else{
			go_BuyList[2].gameObject.SetActive(false);
			go_BuyList[1].gameObject.SetActive(false);
			go_BuyList[0].gameObject.SetActive(true);
		}
	}



	public void btn_Buy(GameObject _go)
	{
		// Example: a button named Buy@3 gives 3. A name without '@' throws
		// IndexOutOfRangeException and a non-numeric part throws FormatException, both before the
		// loading cover shows.
		int _n = int.Parse(_go.name.Split('@')[1]); 

		go_Loading.SetActive (true);
		PurchaseNum = _n;
		InAppPurchaser.Instance.SetPurchaseEvent (new Delegate_Void_SetInt(Purchase));

		switch(PurchaseNum)
		{
			case 0:
			InAppPurchaser.Instance.BuyProductID ("velvetec.deadrain.money_0");
			break;
			
			case 1:
			InAppPurchaser.Instance.BuyProductID ("velvetec.deadrain.money_1");
			break;
			
			case 2:
			InAppPurchaser.Instance.BuyProductID ("velvetec.deadrain.cash_0");
			break;
			
			case 3:
			InAppPurchaser.Instance.BuyProductID ("velvetec.deadrain.cash_1");
			break;			
			
			case 4:
			InAppPurchaser.Instance.BuyProductID ("velvetec.deadrain.unlock_0");
			break;
		}
	}

	public void btn_RestorePurchase()
	{
		// PurchaseNum is not set here, so the callback acts only if an earlier buy left it
		// non-negative.
		btn_Close ();
		InAppPurchaser.Instance.SetPurchaseEvent (new Delegate_Void_SetInt(Purchase));
		InAppPurchaser.Instance.RestorePurchase ();
	}

	public void Purchase(int _num)
	{
		if(PurchaseNum == -1)
			return;

		switch(PurchaseNum)
		{
			case 0:
			break;
			
			case 1:
			break;
			
			case 2:
			break;
			
			case 3:
			break;			
			
			case 4:
            // Only index 4 refreshes the button list.
            OnBtnList_Update();
			break;
        }
        
        CashAndMoney_Update ();

        go_Loading.SetActive (false);
	}

	private void CashAndMoney_Update()
	{
		// Shown with thousands separators, for example 12345 as 12,345.
		Label_Cash.text = Manager.Instance.GetBaseInfo (EnumList.BASEINFOTYPE.CashCount).ToString ("#,##0");
		Label_Money.text = Manager.Instance.GetBaseInfo (EnumList.BASEINFOTYPE.Money_0).ToString ("#,##0");
	}
}

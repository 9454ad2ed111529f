/*
 * Handles store purchases and restores through a singleton that survives scene loads. A product ID
 * is turned into its index in ProductIDs. A paid or restored product adds money, cash or the
 * all-stage unlock to Manager's base info and saves it. The callback set by SetPurchaseEvent then
 * receives that index, or -1 when nothing was paid or restored.
 */
using UnityEngine;

public class InAppPurchaser : MonoBehaviour {
	static InAppPurchaser instance_ = null;

	public static InAppPurchaser Instance
	{
		get
		{
			if(instance_ == null)
			{
				// Uses an instance already in the scene and creates its own object only if none is
				// found.
				instance_ = FindObjectOfType(typeof(InAppPurchaser)) as InAppPurchaser;
				if(instance_ == null)
				{
					GameObject go = new GameObject("7_InAppPurchaser");
					instance_ = go.AddComponent(typeof(InAppPurchaser)) as InAppPurchaser;
				}
			}
			return instance_;
		}
	}

	// the store's products in Store_Main's order; unlock_0 is the one non-consumable
	static readonly string[] ProductIDs = new string[] {
		"velvetec.deadrain.money_0", "velvetec.deadrain.money_1",
		"velvetec.deadrain.cash_0", "velvetec.deadrain.cash_1", "velvetec.deadrain.unlock_0" };
	const int UnlockNum = 4;
	static readonly int[] MoneyValue = new int[] { 10000, 30000 };
	static readonly int[] CashValue = new int[] { 20, 60 };

	Delegate_Void_SetInt dg_PurchaseEvent = null;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void SetPurchaseEvent(Delegate_Void_SetInt _event)
	{
		dg_PurchaseEvent = _event;
	}

	public void BuyProductID(string _productId)
	{
		int _num = System.Array.IndexOf(ProductIDs, _productId);
		string _signature;
		// The flag is false only for the unlock product; an ID missing from the list gets index -1
		// and is passed true.
		string _receipt = BillingService.Buy(_productId, _num != UnlockNum, out _signature);
		if(_receipt == null)
		{
			OnPurchaseEvent(-1);	// unpaid
			return;
		}
		// The product is credited before the receipt goes to Web.
		GiveProduct(_num);
		Web.Instance.Receipt(_receipt, _signature, _productId);
		OnPurchaseEvent(_num);
	}

	public void RestorePurchase()
	{
		string[] _owned = BillingService.Restore();
		if(_owned.Length == 0)
		{
			OnPurchaseEvent(-1);
			return;
		}
		for(int i = 0; i < _owned.Length; i++)
		{
			int _num = System.Array.IndexOf(ProductIDs, _owned[i]);
			// An unknown owned ID gives -1, which GiveProduct ignores, but the callback is still
			// called with -1 for it.
			GiveProduct(_num);
			OnPurchaseEvent(_num);
		}
	}

	void GiveProduct(int _num)
	{
		switch(_num)
		{
		case 0:
		case 1:
			// Example: product 1 adds MoneyValue[1], which is 30000, to Money_0.
			Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0, MoneyValue[_num], true);
			break;
		case 2:
		case 3:
			// Example: product 3 adds CashValue[3 - 2], which is 60, to CashCount.
			Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.CashCount, CashValue[_num - 2], true);
			break;
		case UnlockNum:
			Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.AllStageLv, 1, false);
			break;
		default:
			// Unknown numbers return here, so nothing is saved for them.
			return;
		}
		Manager.Instance.Save_BaseInfo();
	}

	// the product's number when paid, -1 when not
	void OnPurchaseEvent(int _num)
	{
		if(dg_PurchaseEvent != null)
			dg_PurchaseEvent(_num);
	}
}

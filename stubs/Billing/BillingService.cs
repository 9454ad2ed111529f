// Billing stand-in: the app store's billing service; every purchase is answered unpaid unless a test sets AnswerPaid.
using System.Collections.Generic;

public static class BillingService
{
	// only a test's own call sets this
	public static bool AnswerPaid;

	static readonly List<string> owned = new List<string>();

	// true when the purchase is paid; a paid non-consumable stays owned for Restore
	public static bool Buy(string _productId, bool _consumable)
	{
		if (!AnswerPaid)
			return false;
		if (!_consumable && !owned.Contains(_productId))
			owned.Add(_productId);
		return true;
	}

	// the non-consumables this account owns
	public static string[] Restore()
	{
		return owned.ToArray();
	}

	public static void Reset()
	{
		AnswerPaid = false;
		owned.Clear();
	}
}

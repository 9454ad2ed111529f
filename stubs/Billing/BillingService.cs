// Billing stand-in: the app store's billing service; every purchase is answered unpaid unless a test sets AnswerPaid.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public static class BillingService
{
	// only a test's own call sets this
	public static bool AnswerPaid;

	// the app's package (its store page: market://details?id=com.VelveTec.DeadRain) and the store's signing key
	const string PackageName = "com.VelveTec.DeadRain";
	/// <summary>
	/// This key is new on every run; a real store signs with one fixed key per app.
	/// </summary>
	static readonly RSA StoreKey = RSA.Create(2048);

	static readonly List<string> owned = new List<string>();

	// a paid purchase's receipt (the store's JSON: package, product, time, token) with its signature, null when unpaid;
	// a paid non-consumable stays owned for Restore
	public static string Buy(string _productId, bool _consumable, out string _signature)
	{
		_signature = null;
		if (!AnswerPaid)
			return null;
		if (!_consumable && !owned.Contains(_productId))
			owned.Add(_productId);
		string receipt = "{\"packageName\":\"" + PackageName + "\",\"productId\":\"" + _productId + "\",\"purchaseTime\":"
			+ DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ",\"purchaseState\":0,\"purchaseToken\":\"" + Guid.NewGuid().ToString("N") + "\"}";
		_signature = Convert.ToBase64String(StoreKey.SignData(Encoding.UTF8.GetBytes(receipt), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
		return receipt;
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

// Stand-in for the app store's billing service behind StoreManager; not the real thing.
// It answers unpaid: a purchase fails as not paid unless a test called MarkPaid for it, and a
// restore, which cannot fail, gives back only paid purchases not yet consumed.
using System;
using System.Collections.Generic;

public class BillingProduct
{
	public string productId;
	public string price;
	public string currency;
}

public static class BillingService
{
	public static List<BillingProduct> products = new List<BillingProduct>();
	public static List<string> consumed = new List<string>();

	static List<string> _marked = new List<string>();
	static List<string> _owned = new List<string>();

	public static void Purchase(string productId, Action<string> succeeded, Action<string, string> failed)
	{
		string error = null;
		if (products.Find(p => p.productId == productId) == null)
			error = "unknown product";
		else if (_owned.Contains(productId))
			error = "already owned";
		else if (!_marked.Remove(productId))
			error = "not paid";
		if (error != null)
		{
			failed(productId, error);
			return;
		}
		_owned.Add(productId);
		succeeded(productId);
	}

	public static void MarkPaid(string productId)
	{
		if (!_marked.Contains(productId))
			_marked.Add(productId);
	}

	public static void Consume(string productId)
	{
		if (_owned.Remove(productId))
			consumed.Add(productId);
	}

	public static void RestorePurchases(Action<List<string>> succeeded)
	{
		succeeded(new List<string>(_owned));
	}
}

// Stand-in for the store's in-app billing service. It is reachable and answers unpaid: a purchase
// fails with the store's message and nothing is owned, unless a test's own call marks an item
// owned or the store unreachable.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InAppBilling
{
	private static InAppBilling _instance;

	private readonly List<string> _owned = new List<string>();

	public static InAppBilling Instance
	{
		get { return _instance ?? (_instance = new InAppBilling()); }
	}

	public bool IsReachable { get; set; } = true;

	public void MarkOwned(string sku)
	{
		_owned.Add(sku);
	}

	/// <summary>
	/// Answers with whether the item is bought, and the store's message.
	/// </summary>
	public void Purchase(string sku, Action<bool, string> onResult)
	{
		Debug.Log("Store: purchase of " + sku);
		if (!IsReachable)
		{
			onResult(false, "The store can't be reached");
		}
		else if (_owned.Contains(sku))
		{
			onResult(true, "Purchase completed");
		}
		else
		{
			onResult(false, "Payment declined: no payment method on this device");
		}
	}

	/// <summary>
	/// Answers with whether the store was reached, and the items owned.
	/// </summary>
	public void QueryPurchases(Action<bool, List<string>> onResult)
	{
		Debug.Log("Store: purchases queried");
		onResult(IsReachable, IsReachable ? new List<string>(_owned) : new List<string>());
	}
}

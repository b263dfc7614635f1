using UnityEngine;

/// <summary>
/// Lazily created singleton that buys and restores the premium version through the store.
/// </summary>
public class PurchasesManager
{
	private const string PremiumSku = "premium_version";

	private static PurchasesManager _instance;

	public static PurchasesManager Instance
	{
		get
		{
			return _instance ?? (_instance = new PurchasesManager());
		}
	}

	/// <summary>
	/// A failed purchase shows the store's message.
	/// </summary>
	public void PurchaseItem(string sku)
	{
		InAppBilling.Instance.Purchase(sku, (success, message) =>
		{
			if (!success)
			{
				DialogFactory.PurchaseError(message);
			}
			else if (sku == PremiumSku)
			{
				UnlockPremium();
			}
		});
	}

	/// <summary>
	/// Restores premium when the store has it; nothing owned changes nothing.
	/// </summary>
	public void RestorePurchases()
	{
		InAppBilling.Instance.QueryPurchases((reached, owned) =>
		{
			if (!reached)
			{
				DialogFactory.RestoreError();
			}
			else if (owned.Contains(PremiumSku))
			{
				UnlockPremium();
				DialogFactory.RestoreSucceeded();
			}
		});
	}

	/// <summary>
	/// Stores the flag under the key BuildManager reads, then switches the build.
	/// </summary>
	private void UnlockPremium()
	{
		SecurePlayerPrefs.SetString("Premium", "1", Global.WSKey + SystemInfo.deviceUniqueIdentifier);
		BuildManager.Instance.BuildVersion = BuildManager.BuildType.PREMIUM;
	}
}

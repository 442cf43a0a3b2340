using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoBehaviour, IPurchaseDelegate
{
	public static PurchaseManager Instance;

	public NoAdsBar NoAdsBar;

	void Awake()
	{
		Instance = this;
		VoodooSauce.RegisterPurchaseDelegate(this);
	}

	void Start()
	{
		if (VoodooSauce.IsPremium())
		{
			NoAdsBar.gameObject.SetActive(false);
		}
	}

	#region IPurchaseDelegate
	public 	void OnInitializeSuccess()
	{
		// The plugin initialized successfully and is ready to make purchases.
	}

	public 	void OnInitializeFailure(InitializationFailureReason reason)
	{
		// Something wrong happen during the initialization, the plugin is not ready to make purchases.
	}

	public 	void OnPurchaseComplete(string productId)
	{
		if (productId == "io.voodoo.paper2.iap.noads")
		{
			VoodooSauce.EnablePremium();
			NoAdsBar.gameObject.SetActive(false);
		}
	}

	public 	void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
	{
		if (productId == "io.voodoo.paper2.iap.noads")
		{
			NoAdsBar.NoAdsBuyFailed();
		}
	}
	#endregion

	public void BuyNoAds()
	{
		VoodooSauce.Purchase("io.voodoo.paper2.iap.noads");
	}

	public 	void RestoreIap()
	{
		VoodooSauce.RestorePurchases();
	}
}

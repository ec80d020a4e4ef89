using UnityEngine;

/// <summary>
/// In-app purchases through the store's billing. The game sells one product, the ads' removal: once it is
/// paid, no more ads are shown.
/// </summary>
public static class StoreKitHandler
{
	private static bool s_listening = false;
	
	public static bool IsPurchasePossible()
	{
		return StoreKitBinding.canMakePayments();
	}
	
	public static void PurchaseProduct(string p_productId, int p_quantity)
	{
		if(s_listening == false)
		{
			StoreKitBinding.purchaseSuccessfulEvent += PurchaseSuccessful;
			s_listening = true;
		}
		
		StoreKitBinding.purchaseProduct(p_productId, p_quantity);
	}
	
	private static void PurchaseSuccessful(string p_productId)
	{
		PlayerPrefs.SetInt("adsDisabled", 1);
	}
}

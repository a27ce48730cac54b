// Stand-in for the Prime31 Google IAB plugin (GoogleIAB), Google Play billing: it answers unpaid to every purchase
// unless a test has set it to pay.
using MelriLor.Store;

public static class GoogleIAB
{
	internal static bool pays;

	// Stand-in only: called by tests alone.
	public static void SetTestPurchasesPay(bool pay)
	{
		pays = pay;
	}

	public static void consumeProduct(string sku)
	{
		StoreManager.Consume(sku);
	}
}

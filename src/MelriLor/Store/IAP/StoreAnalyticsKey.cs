namespace MelriLor.Store.IAP
{
	public enum StoreAnalyticsKey
	{
		Receipt,
		Signature
	}
}

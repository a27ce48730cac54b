// Stand-in for the Prime31 Google IAB plugin's product details (GoogleSkuInfo).
public class GoogleSkuInfo
{
	public string price;
	public long priceAmountMicros;
	public string priceCurrencyCode;
}

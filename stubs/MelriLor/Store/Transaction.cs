// Stand-in for the SDK's store transaction (MelriLor.Store.Transaction): the product bought.
namespace MelriLor.Store
{
	public class Transaction
	{
		public string ProductId { get; private set; }

		public Transaction(string productId)
		{
			ProductId = productId;
		}
	}
}

namespace MelriLor.Store
{
	public class StoreTransactionManager
	{
		public StoreTransactionManager()
		{

		}

		public void FinishTransaction(Transaction transaction)
		{
			GoogleIAB.consumeProduct (transaction.ProductId);
		}
	}
}

namespace Data
{
	public class Database
	{
		public static Database Instance { get; } = new Database();

		private readonly StringTableData string_table_data = new StringTableData();

		// The only data the game asks for is the string table.
		public T GetData<T>() where T : class
		{
			return string_table_data as T;
		}
	}
}

namespace Data
{
	public class Database
	{
		private static Database instance;

		private StringTableData string_table_data;

		public static Database Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Database();
				}
				return instance;
			}
		}

		// The only data the game asks for is the string table.
		public T GetData<T>() where T : class
		{
			if (string_table_data == null)
			{
				string_table_data = new StringTableData();
			}
			return string_table_data as T;
		}
	}
}

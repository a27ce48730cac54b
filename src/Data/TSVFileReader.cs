using System.Collections.Generic;

namespace Data
{
	// Rows of tab-separated cells, one row a line (\n or \r\n); empty lines are skipped.
	public class TSVFileReader
	{
		private List<string[]> rows = new List<string[]>();

		public TSVFileReader(string text, bool has_header_row)
		{
			foreach (string line in text.Split('\n'))
			{
				string row = line.TrimEnd('\r');
				if (row.Length > 0)
				{
					rows.Add(row.Split('\t'));
				}
			}

			if (has_header_row && rows.Count > 0)
			{
				rows.RemoveAt(0);
			}
		}

		public int NumRows
		{
			get { return rows.Count; }
		}

		public string GetString(int row, int column)
		{
			string[] cells = rows[row];
			return column < cells.Length ? cells[column] : string.Empty;
		}
	}
}

using System.Collections.Generic;

namespace Data
{
	// Rows of tab-separated cells, one row a line; empty lines are skipped.
	public class TSVFileReader
	{
		private List<string[]> rows = new List<string[]>();

		public TSVFileReader(string text, bool has_header_row)
		{
			foreach (string line in text.Split('\n'))
			{
				if (line.Length > 0)
				{
					rows.Add(line.Split('\t'));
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
			return rows[row][column];
		}
	}
}

using System.Collections.Generic;
using System.Text;

public static class CSVReader
{
	/// <summary>
	/// Splits the text into grid[column, row]. Lines end with \n or \r\n and a final newline adds
	/// no line; a quoted cell may hold commas, and "" in it stands for a quote. The grid holds one
	/// empty column and one empty row more than the text.
	/// </summary>
	public static string[,] SplitCsvGrid(string csvText)
	{
		string[] lines = csvText.Replace("\r\n", "\n").Split('\n');
		int lineCount = lines.Length;
		if (lineCount > 0 && lines[lineCount - 1].Length == 0)
			lineCount--;

		List<string[]> rows = new List<string[]>();
		int width = 0;
		for (int i = 0; i < lineCount; i++)
		{
			string[] row = SplitCsvLine(lines[i]);
			rows.Add(row);
			if (row.Length > width)
				width = row.Length;
		}

		string[,] grid = new string[width + 1, lineCount + 1];
		for (int y = 0; y < rows.Count; y++)
		{
			for (int x = 0; x < rows[y].Length; x++)
				grid[x, y] = rows[y][x];
		}
		return grid;
	}

	static string[] SplitCsvLine(string line)
	{
		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
			{
				cell.Append('"');
				i++;
			}
			else if (c == '"')
			{
				quoted = !quoted;
			}
			else if (c == ',' && !quoted)
			{
				cells.Add(cell.ToString());
				cell.Length = 0;
			}
			else
			{
				cell.Append(c);
			}
		}
		cells.Add(cell.ToString());
		return cells.ToArray();
	}
}

using System;

namespace MyLibrary_CSVLoad
{
	public static class MyCSVLoad
	{
		//----------------------------------------//
		// One row a line, cells split on commas; a row shorter than the longest is padded with empty
		// cells, so every cell is a string.
		public static string[,] _CsvLoad(string m_Text)
		{
			string[] lines = m_Text.Replace("\r", string.Empty).TrimEnd('\n').Split('\n');
			int len = 0;
			foreach(string line in lines)
			{
				len = Math.Max(len, line.Split(',').Length);
			}

			string[,] data = new string[lines.Length, len];
			for(int i = 0; i < lines.Length; i++)
			{
				string[] cells = lines[i].Split(',');
				for(int j = 0; j < len; j++)
				{
					data[i, j] = (j < cells.Length) ? cells[j] : string.Empty;
				}
			}
			return data;
		}

		//----------------------------------------//
		// The mark becomes a line break.
		public static string _TextReplacement(string m_Text, char m_Mark)
		{
			return m_Text.Replace(m_Mark, '\n');
		}

		//----------------------------------------//
		// One string a page, split at the mark.
		public static string[] _TextSplit(string m_Text, char m_Mark)
		{
			return m_Text.Split(m_Mark);
		}
	}
}

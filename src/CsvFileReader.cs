/*
 * Reads CSV records in which one record may span several lines and ends on a line whose last
 * character is '~'. ReadRow joins those lines into row.LineText and then walks it field by field,
 * quoted or unquoted. It overwrites the row's existing entries and removes any left over from a
 * longer previous row. The '~' is not stripped, so an unquoted last field keeps it.
 */
using System;
using System.IO;

public class CsvFileReader : StreamReader
{
	public CsvFileReader(Stream stream) : base(stream)
	{
	}
	public CsvFileReader(string filename) : base(filename)
	{
	}

	/// Reads a row of data from a CSV file
	public bool ReadRow(CsvRow row)
	{
		row.LineText = ReadLine();
		if (string.IsNullOrEmpty(row.LineText))
			return false;
		
		// Spans multiple lines
		while(row.LineText[row.LineText.Length-1] != '~') 
		{
			// At end of stream the record is accepted without its '~' terminator.
			if (EndOfStream)
			{
				break;
			}
			
			row.LineText += "\n";
			row.LineText += ReadLine();
		}

		if (string.IsNullOrEmpty(row.LineText))
			return false;

		int pos = 0;
		int rows = 0;

		while (pos < row.LineText.Length)
		{
			string value;
			
			// Special handling for quoted field
			if (row.LineText[pos] == '"') 
			{
			    ParseQuotedField(row, ref pos, out value);	
			}	
			// Parsing of non-quoted field 
			else 
			{
			    ParseUnquotedField(row, ref pos, out value);	
			}

		    AddFieldToList(row, ref rows, value);

		    EatUpToAndIncludingNextComma(row, ref pos);
		}

		// Delete any unused items
		DeleteAnyUnusedItems(row, rows);

		// Return true if any columns read
		return (row.Count > 0);
	}

	static void ParseQuotedField(CsvRow row, ref int pos, out string value)
	{
		pos++;

		int start = pos;

		// A quote followed by another quote is kept and collapsed afterwards; a lone quote ends
		// the field. Example: "a""b" gives a"b.
		while (pos < row.LineText.Length)
		{
			if (row.LineText[pos] == '"') 
			{
				pos++;
				if (pos >= row.LineText.Length || row.LineText[pos] != '"')
				{
					// Steps back so pos sits on the closing quote; EatUpToAndIncludingNextComma
					// then skips it and anything before the comma.
					pos--;
					break;  // Single quote ends quoted sequence
				}
			}
			pos++;
		}
		
		value = row.LineText.Substring(start, pos - start);
		value = value.Replace("\"\"", "\"");
	}

	static void ParseUnquotedField(CsvRow row, ref int pos, out string value)
	{
		int start = pos;

		while (pos < row.LineText.Length && row.LineText[pos] != ',')
		{
			pos++;
		}
		
		value = row.LineText.Substring(start, pos - start);
	}

	static void AddFieldToList(CsvRow row, ref int rows, string value)
	{
		if (rows < row.Count)
		{
			// Reusing earlier entries lets one CsvRow be passed to ReadRow again and again.
			row[rows] = value;
		}
		else
		{
			row.Add(value);
		}
		rows++;
	}

	static void EatUpToAndIncludingNextComma(CsvRow row, ref int pos)
	{
		while (pos < row.LineText.Length && row.LineText[pos] != ',')
		{
			pos++;
		}
		if (pos < row.LineText.Length)
		{
			pos++;
		}
	}

	static void DeleteAnyUnusedItems(CsvRow row, int rows)
	{
		while (row.Count > rows)
		{
			row.RemoveAt(rows);
		}
	}

	public enum eResult
	{
		ReadNormalRow = 0, // reader executed normally
		ReachedEndOfFile,
	};
}

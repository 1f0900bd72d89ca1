using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

/// <summary>
/// Writes rows that CsvFileReader can read back.
/// </summary>
public class CsvFileWriter : StreamWriter
{
	public CsvFileWriter(Stream stream)
		: base(stream)
	{
	}

	public CsvFileWriter(string filename)
		: base(filename)
	{
	}

    // Writes a row to a CSV file
    public void WriteRow(CsvRow row)
    {
        StringBuilder builder = new StringBuilder();

        bool firstColumn = true;
        foreach (string value in row)
        {
            // Add separator if this isn't the first value
            if (!firstColumn)
                builder.Append(',');

            // Implement special handling for values that contain comma or quote
            // Enclose in quotes and double up any double quotes
            if (value.IndexOfAny(new char[] { '"', ',' }) != -1)
                builder.AppendFormat("\"{0}\"", value.Replace("\"", "\"\""));
            else
                builder.Append(value);

            firstColumn = false;
        }

        // LineText keeps the text that was written.
        row.LineText = builder.ToString();
        WriteLine(row.LineText);
    }
}

public class CsvRow : List<string>
{
    public string LineText { get; set; }

	/// <summary>
	/// Also true for a row with no columns.
	/// </summary>
	public bool IsEmpty()
	{
		for(int count=0; count<Count; count++)
		{
			if (!string.IsNullOrEmpty(this[count]))
			{
				return false;
			}
		}
		
		return true;
	}
}

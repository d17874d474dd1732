using System.Collections.Generic;

/// <summary>
/// Reads a header line and then separated records; quoted fields may hold one separator.
/// </summary>
public class CSVData
{
	public string separator = ";";
	public string new_line = "\r\n";
	
	private List<string> header = new List<string>();
	private List<Dictionary<string, string>> data = new List<Dictionary<string, string>>();
	
	public CSVData() 
	{            
    }

    public CSVData(string Separator, string NewLineString) 
	{
		separator = Separator;
		new_line = NewLineString;
    }

    public void Read(string dataString)
	{
		string[] separators = { separator };
		string[] new_line_separators = { new_line };
		
		//should be only one '\n' character in file
		string[] lines = dataString.Split(new_line_separators, 2, System.StringSplitOptions.None);
		
		//retrieve table header from first line
		string[] header_components = lines[0].Split(separators, System.StringSplitOptions.None);
		foreach (string component in header_components)
		{
		    header.Add(component);
		}
		
		//read records
		int i = 0;
		var record = new Dictionary<string, string>();
		string[] record_components = lines[1].Split(separators, System.StringSplitOptions.None);
		string record_component = string.Empty;
		bool quoted = false;
		for (int j = 0; j < record_components.Length; j++)
		{
			if (quoted)
			{
				// A quoted field split at the separator is joined back from exactly two pieces; a
				// field with two separators inside is not rebuilt.
				record_component = record_component + separator + record_components[j];
				quoted = false;
			}
			else
			{
			    record_component = record_components[j];
			}
			
			//should be parsed on quote here, but let's handle only simple quotes; a quote closed
			//right before a line break ends the record's last field
			if ((record_component.StartsWith("\"") && !record_component.EndsWith("\"") ||
				record_component.StartsWith("'") && !record_component.EndsWith("'")) &&
				!record_component.Contains(record_component[0] + new_line))
			{
				quoted = true;
				continue;
			}
			
			//if current record didn't end with '\n' but this record ends with '\n'
			if ((!record_component.StartsWith("\"") && !record_component.StartsWith("'") ||
				record_component.Contains(record_component[0] + new_line)) && record_component.Contains(new_line))
			{
				//working with empty lines
				string[] record_and_next_header = record_component.Split(new_line_separators, 2, System.StringSplitOptions.None);
				string last_component = record_and_next_header[0];
				if (last_component.StartsWith("\"") || last_component.StartsWith("'"))
					last_component = last_component.Substring(1, last_component.Length - 2);
				record.Add(header[i], last_component);
								
				data.Add(record);
				record = new Dictionary<string, string>();

				i = 0;
				// The next record starts again at the first header column.
				record.Add(header[i++], record_and_next_header[1]);
			}
			else
			{
				//remove unnecessary quotes
				if (record_component.StartsWith("\"") || record_component.StartsWith("'"))
				{
					// Takes off the first and last character, assuming they are the matching
					// quotes.
					record_component = record_component.Substring(1, record_component.Length - 2);
				}
				// More fields than header columns throws an index error, and a key used twice
				// throws as well.
				record.Add(header[i++], record_component);
			}
		}
		// A last record with no line break after it is stored as well.
		if (!dataString.EndsWith(new_line))
			data.Add(record);
	}

	//provides access to individual records
	public Dictionary<string, string> GetRecord(int index)
	{		
		return data[index];
	}
	/// <summary>
	/// Returns the first record whose field matches, or null; a missing column name throws.
	/// </summary>
	public Dictionary<string, string> FindRecord(string paramName, string paramValue)
	{
	    foreach (Dictionary<string, string> record in data)
	    {
	        if(record[paramName] == paramValue)
	        {
	            return record;
	        }
	    }
	    return null;
	}

	//returns entire column values sequence
	public string GetColumn(string columnName)
	{
		string result = string.Empty;
		foreach (Dictionary<string, string> r in data)
		{
			// Every value is followed by ", ", including the last, e.g. "a, b, ".
			result = result + r[columnName] + ", ";
		}
		return result;
	}
}

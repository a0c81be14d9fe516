/*
 * Collects column-name/value pairs and renders them as two comma-separated lists, one of column
 * names and one of SQL-style literal values, in matching order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class DatabaseValuePair
{
	/// <summary>
	/// Initial capacity 8; Add throws ArgumentException on a repeated column name, so each column
	/// can be put only once.
	/// </summary>
	private Dictionary<string, object> mValues;

	public DatabaseValuePair()
	{
		this.mValues = new Dictionary<string, object>(8);
	}

	public void put(string colName, int value)
	{
		this.mValues.Add(colName, value);
	}

	public void put(string colName, string value)
	{
		this.mValues.Add(colName, value);
	}

	public void put(string colName, float value)
	{
		this.mValues.Add(colName, value);
	}

	public string getColumns()
	{
		int count = this.mValues.Count;
		// getColumns and getValues walk the same dictionary, so their orders match as long as no
		// put happens between the two calls.
		Dictionary<string,object>.Enumerator enumerator = this.mValues.GetEnumerator();
		string columnsText = string.Empty;
		for (int i = 0; i < count; i++)
		{
			enumerator.MoveNext();
			KeyValuePair<string, object> current = enumerator.Current;
			columnsText += current.Key;
			if (i < count - 1)
			{
				columnsText += " , ";
			}
		}
		return columnsText;
	}

	public string getValues()
	{
		int count = this.mValues.Count;
		Dictionary<string,object>.Enumerator enumerator = this.mValues.GetEnumerator();
		string valuesText = string.Empty;
		for (int i = 0; i < count; i++)
		{
			enumerator.MoveNext();
			KeyValuePair<string, object> current = enumerator.Current;
			object value = current.Value;
			// Numbers use the invariant culture, so 1.5f prints 1.5 on any locale; strings are
			// quoted and inner quotes doubled, so it's becomes 'it''s'.
			string valueText = Convert.ToString(value, CultureInfo.InvariantCulture);
			if (value is string)
			{
				valueText = "'" + value.ToString().Replace("'", "''") + "'";
			}
			valuesText += valueText;
			if (i < count - 1)
			{
				valuesText += " , ";
			}
		}
		return valuesText;
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;

public class DatabaseValuePair
{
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
		Dictionary<string,object>.Enumerator enumerator = this.mValues.GetEnumerator();
		string text = string.Empty;
		for (int i = 0; i < count; i++)
		{
			enumerator.MoveNext();
			KeyValuePair<string, object> current = enumerator.Current;
			text += current.Key;
			if (i < count - 1)
			{
				text += " , ";
			}
		}
		return text;
	}

	public string getValues()
	{
		int count = this.mValues.Count;
		Dictionary<string,object>.Enumerator enumerator = this.mValues.GetEnumerator();
		string text = string.Empty;
		for (int i = 0; i < count; i++)
		{
			enumerator.MoveNext();
			KeyValuePair<string, object> current = enumerator.Current;
			object value = current.Value;
			string str = Convert.ToString(value, CultureInfo.InvariantCulture);
			if (value is string)
			{
				str = "'" + value.ToString().Replace("'", "''") + "'";
			}
			text += str;
			if (i < count - 1)
			{
				text += " , ";
			}
		}
		return text;
	}
}

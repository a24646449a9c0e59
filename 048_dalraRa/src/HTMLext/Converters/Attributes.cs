/*
 * Holds name/value string pairs, filled either from alternating constructor arguments or from the
 * attributes of an XPath node. It returns each value as a string, int or float, falling back to a
 * default when the name is absent or the text does not parse.
 */
using System.Xml.XPath;

namespace HTMLext.Converters;

public class Attributes
{
	private readonly Dictionary<string, string> diction = new();

	public Attributes(params string[] namesAndValues)
	{
		if (namesAndValues == null)
		{
			return;
		}

		// An odd trailing argument has no partner and is dropped, and a repeated name keeps its
		// last value.
		for (var i = 0; i < namesAndValues.Length / 2; i++)
		{
			Add(namesAndValues[2 * i], namesAndValues[2 * i + 1]);
		}
	}

	public Attributes(XPathNavigator nav)
	{
		var t = nav.Clone();
		if (t.HasAttributes)
		{
			t.MoveToFirstAttribute();
			diction.Add(t.Name, t.Value);
			while (t.MoveToNextAttribute())
			{
				diction.Add(t.Name, t.Value);
			}
		}
	}

	public void Add(string name, string value)
	{
		diction[name] = value;
	}

	public float GetFloat(string name)
	{
		return GetFloat(name, 0.0f);
	}

	public int GetInt(string name)
	{
		return GetInt(name, 0);
	}

	public string GetString(string name)
	{
		return GetString(name, "");
	}

	public float GetFloat(string name, float def)
	{
		if (!diction.ContainsKey(name))
		{
			return def;
		}

		return !dalraRa.ReportingCoreBase.Utilities.TryParse(diction[name], out float value) ? def : value;
	}

	public int GetInt(string name, int def)
	{
		if (!diction.ContainsKey(name))
		{
			return def;
		}

		return !int.TryParse(diction[name], out var value) ? def : value;
	}

	public string GetString(string name, string def)
	{
		return diction.ContainsKey(name) ? diction[name] : def;
	}
}

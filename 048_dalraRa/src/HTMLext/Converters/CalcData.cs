/*
 * Evaluates a small arithmetic script against one XML record. Execute first copies each child
 * element's text into a lower-cased string table and, when the text parses as a number, into a
 * numeric table. It then runs each define element of the script node. ExecuteCommon parses a
 * define's params recursively, splitting at the rightmost operator outside brackets, so operators
 * apply left to right with no precedence: "2+3*4" splits at '*' into (2+3)*4 = 20. In that syntax
 * {name} reads a value and (...) groups; results are stored under the var attribute and read back
 * through GetValue and GetString.
 */
using System.Xml.XPath;

namespace HTMLext.Converters;

public class CalcData
{
	private readonly Dictionary<string, string> sourData = new();
	private readonly Dictionary<string, double> calcData = new();
	private XPathNavigator record;
	private XPathNavigator scripts;

	/// <summary>
	/// The tables are not cleared between calls, so a second Execute keeps earlier numeric values
	/// for record names already present.
	/// </summary>
	public void Execute(XPathNavigator record, XPathNavigator scripts)
	{
		this.record = record;
		this.scripts = scripts;
		ExecuteInitial();
		if (scripts != null)
		{
			ExecuteScripts();
		}
	}

	private void ExecuteInitial()
	{
		var child = record.SelectChildren(XPathNodeType.Element);
		while (child.MoveNext())
		{
			try
			{
				var node = child.Current;
				var name = node.Name;
				var value = node.Value;
				sourData[name.ToLower()] = value;
				// The string table keeps the last duplicate element, while the numeric table keeps
				// the first and uses the original case, so GetValue lookups are case-sensitive and
				// GetString lookups are not.
				if (dalraRa.ReportingCoreBase.Utilities.TryParse(value, out double d) &&
				    !calcData.ContainsKey(name))
				{
					calcData.Add(name, d);
				}
			}
			catch
			{
				// ignored
			}
		}
	}

	private void ExecuteScripts()
	{
		var child = scripts.SelectChildren(XPathNodeType.Element);
		while (child.MoveNext())
		{
			var node = child.Current;
			if (node.Name == @"define")
			{
				var var = node.GetAttribute("var", "").Trim();
				var op = node.GetAttribute("op", "");
				var parameters = node.GetAttribute("params", "");
				var value = 0.0;
				// Only an empty or "com" op computes a value; any other op stores 0.0.
				switch (op)
				{
					case "":
					case "com":
						value = ExecuteCommon(parameters);
						break;
				}

				var rond = node.GetAttribute("round", "").ToLower();
				switch (rond)
				{
					case @"lower":
						value = Math.Floor(value);
						break;
					case @"upper":
						value = Math.Ceiling(value);
						break;
				}

				// Defines run in document order, so a later one can read an earlier result through
				// {var}, and a repeated var is overwritten.
				calcData[var] = value;
			}
		}
	}

	private double Get(string key)
	{
		var d = GetValue(key);
		if (d != null)
		{
			return d.Value;
		}

		// A key that is not a stored name is read as a numeric literal, else as 0.0.
		return !dalraRa.ReportingCoreBase.Utilities.TryParse(key, out double r) ? 0.0 : r;
	}

	private double ExecuteCommon(string script)
	{
		script = script.Trim();
		if (StringInBrackets(script, '{', '}'))
		{
			return Get(script[1..^1]);
		}

		if (StringInBrackets(script, '(', ')'))
		{
			return ExecuteCommon(script[1..^1]);
		}

		var iSep = LastSeparator(script);
		if (iSep == -1)
		{
			return Get(script);
		}

		var left = script[..iSep];
		var right = script[(iSep + 1)..];
		var separator = script[iSep];
		var first = ExecuteCommon(left);
		var second = ExecuteCommon(right);
		// Division by zero yields 0.0 instead of infinity.
		return separator switch
		{
			'+' => first + second,
			'-' => first - second,
			'*' => first * second,
			'/' => second != 0 ? first / second : 0.0,
			_ => 0.0
		};
	}

	private static int LastSeparator(string script)
	{
		char[] separates = ['+', '-', '*', '/'];

		var end = script.Length - 1;
		while (true)
		{
			end = script.LastIndexOfAny(separates, end);
			if (end == -1)
			{
				return -1;
			}

			// Equal bracket counts from this index to the end mean the operator is not inside any
			// ( ) or { } pair.
			if (Number(script, '(', end) == Number(script, ')', end) &&
			    Number(script, '{', end) == Number(script, '}', end))
			{
				return end;
			}

			// Stops before end would become -1, which is not a valid start index for
			// LastIndexOfAny.
			if (end == 0)
			{
				return -1;
			}

			end--;
		}
	}

	private static int Number(string script, char any)
	{
		return Number(script, any, 0);
	}

	private static int Number(string script, char any, int startIndex)
	{
		var n = 0;
		for (var i = startIndex; i < script.Length; i++)
		{
			if (script[i] == any)
			{
				n++;
			}
		}

		return n;
	}

	/// <summary>
	/// True only when the bracket at index 0 is matched by the one at the end: for "(a)+(b)" the
	/// count reaches 0 at the first ')', so it returns false.
	/// </summary>
	private static bool StringInBrackets(string script, char open, char close)
	{
		var len = script.Length;
		if (len == 0)
		{
			return false;
		}

		if (script[0] != open || script[len - 1] != close)
		{
			return false;
		}

		var brackets = 1;
		for (var i = 1; i < len - 1; i++)
		{
			if (script[i] == open)
			{
				brackets++;
			}
			else if (script[i] == close)
			{
				brackets--;
			}

			if (brackets == 0)
			{
				return false;
			}
		}

		return true;
	}

	public double? GetValue(string key)
	{
		key = key.Trim();
		return calcData.ContainsKey(key) ? calcData[key] : null;
	}

	public string GetString(string key)
	{
		key = key.Trim().ToLower();
		return sourData.ContainsKey(key) ? sourData[key] : null;
	}
}

/*
 * An in-memory element tree. Each SimpleTag holds a local name, an attribute dictionary, text and
 * an ordered list of child tags. It offers child lookup by name, slash-separated path selection,
 * recursive descendant search and typed attribute reads with defaults. Trees are built through
 * addNode; the XPathNavigator constructor copies only the name and attributes. Name matching is
 * exact, and searches walk children in insertion order.
 */
using HTMLext.Converters.Base;
using System.Collections.Generic;
using System.Xml.XPath;

namespace HTMLext.Converters.Template;

public class SimpleTag
{
	private readonly Dictionary<string, string> attributes = new Dictionary<string, string>();

	private readonly List<SimpleTag> nodes = new List<SimpleTag>();

	private string text = "";

	private string localName = "";

	public string LocalName
	{
		get
		{
			return localName;
		}
		set
		{
			localName = value;
		}
	}

	public void putAttribute(string key, string value)
	{
		attributes[key] = value;
	}

	public SimpleTag(string name)
	{
		LocalName = name;
	}

	/// <summary>
	/// A null navigator gives a tag with an empty name and no attributes.
	/// </summary>
	public SimpleTag(XPathNavigator reader)
	{
		if (reader == null)
			return;
		LocalName = reader.LocalName;
		readAttributes(reader);
	}

	/// <summary>
	/// Copies the name and attributes only; children and text are not copied.
	/// </summary>
	public SimpleTag(SimpleTag tag)
	{
		LocalName = tag.LocalName;
		foreach (KeyValuePair<string, string> keyValuePair in tag.attributes)
			putAttribute(keyValuePair.Key, keyValuePair.Value);
	}

	public void addNode(SimpleTag tag)
	{
		nodes.Add(tag);
	}

	/// <summary>
	/// Copies every attribute into the dictionary, then moves the navigator back to its element so
	/// the caller's position is unchanged. With no attributes, MoveToFirstAttribute fails and the
	/// navigator never moves.
	/// </summary>
	private void readAttributes(XPathNavigator reader)
	{
		LocalName = reader.LocalName;
		if (LocalName == "workbook")
			LocalName = LocalName;
		else if (LocalName == "sheet")
			LocalName = LocalName;
		if (!reader.MoveToFirstAttribute())
			return;
		do
		{
			attributes[reader.LocalName] = reader.Value;
		} while (reader.MoveToNextAttribute());

		reader.MoveToParent();
	}

	public int GetTagsCount()
	{
		return nodes.Count;
	}

	public SimpleTag GetTag(int index)
	{
		return nodes[index];
	}

	public string SelectAttribute(string name)
	{
		// Throws KeyNotFoundException for a missing attribute, unlike GetString, which returns a
		// default.
		return attributes[name];
	}

	public string GetAttribute(string name)
	{
		return GetString(name);
	}

	public string GetString(string name)
	{
		return GetString(name, "");
	}

	public bool HaveAttribute(string name)
	{
		return attributes.ContainsKey(name);
	}

	public string GetString(string name, string def)
	{
		if (attributes.ContainsKey(name))
			return attributes[name];
		return def;
	}

	public string getAttributeValue(string name)
	{
		if (name == null)
			return null;
		if (attributes.ContainsKey(name))
			return attributes[name];
		return null;
	}

	public float GetFloat(string name)
	{
		return GetFloat(name, 0f);
	}

	/// <summary>
	/// An absent or empty attribute returns def; any other text goes to UNumerics.parseFloat.
	/// </summary>
	public float GetFloat(string name, float def)
	{
		string str = GetString(name, "");
		if (str.Length != 0)
			return UNumerics.parseFloat(str);
		return def;
	}

	public int GetInt(string name)
	{
		return GetInt(name, 0);
	}

	public int GetInt(string name, int def)
	{
		string str = GetString(name, "");
		if (str.Length != 0)
			return UNumerics.parseInt(str);
		return def;
	}

	public string get_Name()
	{
		return LocalName;
	}

	public bool named(string s)
	{
		return LocalName.Equals(s);
	}

	public SimpleTag SelectSingleNode(string pattern)
	{
		return SelectFirstChild(pattern);
	}

	public SimpleTag SelectFirstChild(string pattern)
	{
		foreach (var next in nodes)
			if (next.named(pattern))
				return next;
		return null;
	}

	/// <summary>
	/// index is 1-based: 1 returns the first matching child and 2 the second. Zero or a negative
	/// index never reaches 0 after decrementing, so it returns null.
	/// </summary>
	public SimpleTag SelectFirstChild(string pattern, int index)
	{
		foreach (var next in nodes)
			if (next.named(pattern))
				if (--index == 0) return next;
		return null;
	}

	public SimpleTag SelectFirstChild()
	{
		return nodes.Count <= 0 ? null : nodes[0];
	}

	public SimpleTag[] SelectChildren()
	{
		var result = new SimpleTag[nodes.Count];
		for (var i = 0; i < nodes.Count; i++) result[i] = nodes[i];
		return result;
	}

	public void DeleteNodes()
	{
		nodes.Clear();
	}

	/// <summary>
	/// i advances only when nothing is removed, so adjacent matching children are all deleted.
	/// </summary>
	public void DeleteNodes(string childName)
	{
		var i = 0;
		while (i < nodes.Count)
			if (nodes[i].named(childName))
				nodes.RemoveAt(i);
			else
				i++;
	}

	public SimpleTag SelectChild(int num)
	{
		return nodes[num];
	}

	public List<SimpleTag> SelectChildren(string pattern)
	{
		var results = new List<SimpleTag>();
		foreach (var node in nodes) if (node.named(pattern)) results.Add(node);

		return results;
	}

	/// <summary>
	/// A matching child is added without searching inside it, so matches nested under another match
	/// are not collected.
	/// </summary>
	public List<SimpleTag> SelectDescendants(string pattern)
	{
		var results = new List<SimpleTag>();
		foreach (var node in nodes)
			if (node.named(pattern))
				results.Add(node);
			else
			{
				var descendants = node.SelectDescendants(pattern);
				results.AddRange(descendants);
			}
		return results;
	}

	/// <summary>
	/// Each segment selects direct children, so "row/cell" collects the cell children of every row
	/// child. An empty segment, as in "a//b", matches only children whose name is empty.
	/// </summary>
	public List<SimpleTag> Select(string pattern)
	{
		var index = pattern.IndexOf('/');
		if (index < 0) return SelectChildren(pattern);

		var results = new List<SimpleTag>();
		var childPattern = pattern.Substring(0, index);
		var restPattern = pattern.Substring(index + 1);
		var children = SelectChildren(childPattern);
		foreach (var child in children) results.AddRange(child.Select(restPattern));

		return results;
	}

	public bool isTextNode()
	{
		return text.Length > 0;
	}

	public string Text()
	{
		return text;
	}

	/// <summary>
	/// Depth-first search for the tag whose children include node. It returns null when node is not
	/// below this tag, including when node is this tag itself.
	/// </summary>
	private SimpleTag getParent(SimpleTag node)
	{
		foreach (var next in nodes)
		{
			if (next == node) return this;

			var simpleTag = next.getParent(node);
			if (simpleTag != null) return simpleTag;
		}
		return null;
	}

	private SimpleTag getNextSiblingFromParent(SimpleTag node)
	{
		for (var i = 0; i < nodes.Count; i++)
			if (nodes[i] == node && i < nodes.Count - 1)
				return nodes[i + 1];
		return null;
	}

	/// <summary>
	/// Throws NullReferenceException when node is not found below this tag, because getParent then
	/// returns null. It returns null when node is the last child.
	/// </summary>
	public SimpleTag getNextSibling(SimpleTag node)
	{
		var parent = getParent(node);
		return parent.getNextSiblingFromParent(node);
	}

	public Dictionary<string, string> GetAttributes()
	{
		// Returns the live dictionary, so changes made by callers alter this tag.
		return attributes;
	}

	public static SimpleTag CloneSimpleChild(SimpleTag node, string childName)
	{
		var simpleChild = node.SelectFirstChild(childName);
		return simpleChild != null ? new SimpleTag(simpleChild) : null;
	}
}

/*
 * Builds a filtered SimpleTag tree from either an XPath source or another SimpleTag. Child
 * elements named in the simple list are added as leaf tags without their own children. Those named
 * in the nested list are added as UserNodes that recurse with the same lists. All other children
 * are dropped along with their subtrees, and a name in both lists is treated as simple.
 */
using HTMLext.Converters.Base;
using System.Xml.XPath;

namespace HTMLext.Converters.Template;

public class UserNode : SimpleTag
{
	public UserNode(XPathNavigator source, string[] supportedNestedTags, string[] supportedSimpleTags)
		: base(source)
	{
		ReadNode(source, supportedNestedTags, supportedSimpleTags);
	}

	private void ReadNode(XPathNavigator source, string[] supportedNestedTags, string[] supportedSimpleTags)
	{
		// Iterating over a clone leaves the caller's navigator untouched.
		source = source.Clone();
		var it = source.SelectChildren(XPathNodeType.Element);
		while (it.MoveNext())
		{
			XPathNavigator selectedNode = it.Current;
			var localName = selectedNode.LocalName;
			if (UStrings.Contains(supportedSimpleTags, localName))
				addNode(new SimpleTag(selectedNode));
			else if (UStrings.Contains(supportedNestedTags, localName))
				addNode(new UserNode(selectedNode, supportedNestedTags, supportedSimpleTags));
		}
	}

	public UserNode(SimpleTag source, string[] supportedNestedTags, string[] supportedSimpleTags)
		: base(source)
	{
		ReadNode(source, supportedNestedTags, supportedSimpleTags);
	}

	private void ReadNode(SimpleTag source, string[] supportedNestedTags, string[] supportedSimpleTags)
	{
		foreach (SimpleTag selectedNode in source.SelectChildren())
		{
			var localName = selectedNode.LocalName;
			if (UStrings.Contains(supportedSimpleTags, localName))
				addNode(new SimpleTag(selectedNode));
			else if (UStrings.Contains(supportedNestedTags, localName))
				addNode(new UserNode(selectedNode, supportedNestedTags, supportedSimpleTags));
		}
	}
}

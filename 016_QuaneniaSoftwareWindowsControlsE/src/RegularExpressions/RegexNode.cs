using System.Collections.Generic;

namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	/// <summary>
	/// A node of a parsed mask pattern: a leaf that matches characters, or a construct over child nodes.
	/// </summary>
	internal class RegexNode
	{
		/// <summary>Initializes a node of a kind (a <see cref="RegexNodeType"/> value).</summary>
		public RegexNode(int nodeType)
		{
			this.NodeType = nodeType;
			this.Children = new List<RegexNode>();
		}

		/// <summary>Initializes a node that holds text: a comment or the name of a referenced group.</summary>
		public RegexNode(int nodeType, string stringData) : this(nodeType)
		{
			this.StringData = stringData;
		}

		/// <summary>Initializes a literal string node.</summary>
		public RegexNode(int nodeType, string stringData, CaseSensitivity caseSensitivity) : this(nodeType, stringData)
		{
			this.CaseSensitivity = caseSensitivity;
		}

		/// <summary>Initializes a one-character node.</summary>
		public RegexNode(int nodeType, char ch, CaseSensitivity caseSensitivity) : this(nodeType, ch.ToString(), caseSensitivity)
		{
		}

		/// <summary>Initializes a construct over one child, such as a look-ahead.</summary>
		public RegexNode(int nodeType, RegexNode child) : this(nodeType)
		{
			this.Children.Add(child);
		}

		/// <summary>Initializes a character class node: <paramref name="charClass"/> holds the characters that match,
		/// case variants included, <paramref name="originalCharClass"/> the characters as written.</summary>
		public RegexNode(CharClass charClass, CharClass originalCharClass, bool isNegated, CaseSensitivity caseSensitivity) : this((int)RegexNodeType.Set)
		{
			this.StringData = charClass.ToLookupString(isNegated);
			this.OriginalStringData = originalCharClass.ToLookupString(isNegated);
			this.CaseSensitivity = caseSensitivity;
		}

		/// <summary>Gets how letters of the node match.</summary>
		public CaseSensitivity CaseSensitivity { get; private set; }

		/// <summary>Gets the child nodes.</summary>
		public List<RegexNode> Children { get; private set; }

		/// <summary>Gets whether the node has child nodes.</summary>
		public bool HasChildren => this.Children.Count > 0;

		/// <summary>Gets or sets the most repeats of a loop.</summary>
		public int Maximum { get; set; }

		/// <summary>Gets or sets the fewest repeats of a loop; the compiler keeps a capture's number here.</summary>
		public int Minimum { get; set; }

		/// <summary>Gets the kind of the node (a <see cref="RegexNodeType"/> value).</summary>
		public int NodeType { get; private set; }

		/// <summary>Gets the lookup string of a character class as written.</summary>
		public string OriginalStringData { get; private set; }

		/// <summary>Gets the characters, the string or the lookup string the node matches.</summary>
		public string StringData { get; private set; }

		/// <summary>Returns a loop that repeats this node between <paramref name="minimum"/> and <paramref name="maximum"/> times.</summary>
		public RegexNode Quantify(int minimum, int maximum)
		{
			var loop = new RegexNode((int)RegexNodeType.Loop, this);
			loop.Minimum = minimum;
			loop.Maximum = maximum;
			return loop;
		}

		/// <summary>Returns the node with nested concatenations flattened and single-child concatenations replaced by
		/// their child; an empty concatenation or group becomes a node that matches nothing.</summary>
		public RegexNode Reduce()
		{
			for (int i = 0; i < this.Children.Count; i++)
				this.Children[i] = this.Children[i].Reduce();

			if (this.NodeType == (int)RegexNodeType.Concatenate)
			{
				var flattened = new List<RegexNode>();
				foreach (RegexNode child in this.Children)
				{
					if (child.NodeType == (int)RegexNodeType.Concatenate)
						flattened.AddRange(child.Children);
					else
						flattened.Add(child);
				}
				this.Children = flattened;
				if (this.Children.Count == 1)
					return this.Children[0];
			}

			if ((this.Children.Count == 0) && ((this.NodeType == (int)RegexNodeType.Concatenate) || (this.NodeType == (int)RegexNodeType.Group)))
				return new RegexNode((int)RegexNodeType.CommentGroup, string.Empty);
			return this;
		}
	}
}

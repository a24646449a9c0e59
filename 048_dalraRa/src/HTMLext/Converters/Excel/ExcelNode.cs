/*
 * Builds, queries, edits and serializes a mutable XML tree. Each node is an element, a text node
 * whose text is held in its name, or a declaration wrapper whose first child is the document
 * element. Parent links point to the node itself at a root, and that self-link is where Root
 * stops. A tree comes from the XmlReader constructor, or from CreateUtf8, AddUtf8 and the
 * child-adding methods, which set parent links. The Select methods then query it and the Remove
 * and Replace methods reshape it. ToFullXmlString walks it through an XmlWriter and resolves
 * prefixed names against xmlns attributes on the same node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using dalraRa.ReportingCoreBase;

namespace HTMLext.Converters.Excel
{
    /// <summary>
    /// Enumerating a node yields its direct children, so foreach over a node walks one level only.
    /// </summary>
    public class ExcelNode : IEnumerable
    {
        /// <summary>
        /// A node made here is an unnamed element that is its own parent, so Root and Father return
        /// itself until AddChild or InsertChild attaches it.
        /// </summary>
        public ExcelNode()
        {
            father = this;
        }

        /// <summary>
        /// The declaration node carries version 1.0 and UTF-8 encoding and holds one empty element
        /// named tagName. The declaration gets the same name, but output ignores it because a
        /// declaration is written as a processing instruction.
        /// </summary>
        public static ExcelNode CreateUtf8(string tagName)
        {
            var root = new ExcelNode(tagName, XmlNodeType.XmlDeclaration) {["version"] = "1.0", ["encoding"] = "UTF-8"};
            root.AddChild(new ExcelNode(tagName));
            return root;
        }

        /// <summary>
        /// Wraps node unless it already is a declaration. The wrapped node's parent becomes the new
        /// declaration, so its Root changes as well.
        /// </summary>
        public static ExcelNode AddUtf8(ExcelNode node)
        {
            if (node.nodeType == XmlNodeType.XmlDeclaration)
            {
                return node;
            }
            var root = new ExcelNode("", XmlNodeType.XmlDeclaration) {["version"] = "1.0", ["encoding"] = "UTF-8"};
            root.AddChild(node);
            return root;
        }

        public ExcelNode(string tagName, XmlNodeType nodeType)
        {
            this.nodeType = nodeType;
            name = tagName;
            father = this;
        }

        public ExcelNode(string tagName)
        {
            name = tagName;
            father = this;
        }

        /// <summary>
        /// Attributes come as name/value pairs: ("row", "r", "1", "ht", "15") sets r=1 and ht=15.
        /// The loop runs Length/2 times, so an odd trailing name is dropped.
        /// </summary>
        public ExcelNode(string tagName, params string[] attributes)
        {
            name = tagName;
            father = this;
            for (var i = 0; i < (attributes.Length / 2); i++)
            {
                this[attributes[2 * i]] = attributes[2 * i + 1];
            }
        }

        /// <summary>
        /// CreateSimpleNode("v", "5") gives &lt;v&gt;5&lt;/v&gt;, and its Text reads "5".
        /// </summary>
        public static ExcelNode CreateSimpleNode(string tagName, string text)
        {
            var n = new ExcelNode(tagName);
            n.AddChild(new ExcelNode(text, n));
            return n;
        }

        /// <summary>
        /// The parent link is set here, but the node is not added to fnode's children.
        /// </summary>
        public ExcelNode(string text, ExcelNode fnode)
        {
            name = text;
            father = fnode;
            nodeType = XmlNodeType.Text;
        }

        /// <summary>
        /// Consumes the reader's first node; a declaration's version and encoding pairs become this
        /// node's attributes. IsStartElement then moves to the document element, which is parsed
        /// recursively as the single child. Without a declaration, this root stays an unnamed
        /// element that wraps the document element.
        /// </summary>
        public ExcelNode(XmlReader reader)
        {
            father = this;

            reader.Read();
            if (reader.NodeType == XmlNodeType.XmlDeclaration)
            {
                nodeType = XmlNodeType.XmlDeclaration;
                ReadAttributes(reader);
            }

            if ( reader.IsStartElement() )
            {
                nodes.Add(new ExcelNode(reader, this));
            }
        }

        /// <summary>
        /// Builds one node at the reader's current position. An element reads its attributes and
        /// then consumes everything up to its own end tag, leaving the reader there for the
        /// caller's loop.
        /// </summary>
        private ExcelNode(XmlReader reader, ExcelNode fnode)
        {
            father = fnode;

            nodeType = reader.NodeType;
            if (nodeType == XmlNodeType.Text)
            {
                Name = reader.Value;
                return;
            }

            Name = reader.Name;
            ReadAttributes(reader);
            ReadChildren(reader);
        }

        /// <summary>
        /// XmlReader reaches attributes by moving onto them, so MoveToElement returns to the
        /// element; IsEmptyElement in ReadChildren reads false while the reader sits on an
        /// attribute.
        /// </summary>
        private void ReadAttributes(XmlReader reader)
        {
            if ( reader.MoveToFirstAttribute() )
            {
                do
                {
                    attributes[reader.Name] = reader.Value;
                } while ( reader.MoveToNextAttribute() );
            }
            reader.MoveToElement();
        }

        private void ReadChildren(XmlReader reader)
        {
            // A self-closing element has no end tag, so reading on would consume the parent's
            // following content.
            if ( reader.IsEmptyElement )
            {
                return;
            }

            // Nested elements consume their own end tags through recursion, so the first
            // EndElement met at this level closes this element. Comments, whitespace, CDATA and
            // other node types are dropped.
            while ( reader.Read() )
            {
                if ( reader.NodeType == XmlNodeType.Element || reader.NodeType == XmlNodeType.Text )
                {
                    nodes.Add(new ExcelNode(reader, this));
                }
                else if ( reader.NodeType == XmlNodeType.EndElement )
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Gives the name followed by each attribute as key(value), e.g. "c r(A1) s(2)".
        /// </summary>
        public override string ToString()
        {
            var res = Name;
            foreach (var p in attributes)
            {
                res += $" {p.Key}({p.Value})";
            }
            return res;
        }

        /// <summary>
        /// Writes the subtree into the writer pair from HtmlWriter.CreateStringWriter and flushes
        /// before reading the accumulated text back.
        /// </summary>
        public string ToFullXmlString()
        {
            var writer = HtmlWriter.CreateStringWriter();
            AddToWriter(writer.Writer);
            writer.Flush();
            return writer.Result.ToString();
        }

        /// <summary>
        /// A declaration writes its attribute string as the xml processing instruction and then
        /// only its first child; any other node goes straight to element output.
        /// </summary>
        private void AddToWriter(XmlWriter writer)
        {
            if ( nodeType == XmlNodeType.XmlDeclaration )
            {
                writer.WriteProcessingInstruction("xml", PrepareAttributes());
                if ( nodes != null )
                {
                    Nodes[0].AddToWriter(writer);
                }
            }
            else
            {
                AddElementToWriter(writer);
            }
        }

        private const string Quotes = "\"";

        /// <summary>
        /// Joins attributes as key="value" with single spaces and trims the trailing space, giving
        /// e.g. version="1.0" encoding="UTF-8".
        /// </summary>
        private string PrepareAttributes()
        {
            var res = String.Empty;
            foreach (var a in Attributes)
            {
                res += $"{a.Key}={Quotes}{a.Value}{Quotes} ";
            }
            if ( res.Length > 0 )
            {
                res = res.Substring(0, res.Length - 1);
            }
            return res;
        }

        /// <summary>
        /// A text node writes its text, which XmlWriter escapes. An element picks its namespace
        /// from its own attributes, then writes attributes, children and the end tag in that order.
        /// </summary>
        private void AddElementToWriter(XmlWriter writer)
        {
            if ( nodeType == XmlNodeType.Text )
            {
                writer.WriteString(name);
                return;
            }

            // An unprefixed element carrying its own xmlns is written in that default namespace.
            if ( attributes.ContainsKey("xmlns") && Name.IndexOf(":", StringComparison.Ordinal) < 0 )
            {
                if ( Name.IndexOf(":", StringComparison.Ordinal) >= 0 )
                {
                    return;
                }

                writer.WriteStartElement(null, Name, Attributes["xmlns"]);
            }
            else
            {
                // A name such as x:row splits into prefix x and local name row, and the namespace
                // comes from an xmlns:x attribute on this node. Without that attribute, a null URI
                // is passed and XmlWriter resolves the prefix from enclosing scope.
                if ( Name.IndexOf(":",StringComparison.Ordinal) >= 0 )
                {
                    var names = Name.Split(':');
                    var prefix = "xmlns:" + names[0];
                    string uri = Attributes.ContainsKey(prefix) ? Attributes[prefix] : null;
                    writer.WriteStartElement(names[0], names[1], uri);
                }
                else
                {
                    writer.WriteStartElement(Name);
                }
            }

            AddAttributesToWriter(writer);
            AddChildrenToWriter(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The xmlns key is written as a default namespace declaration matching the namespace its
        /// element was opened in. A key with a colon is split, so xmlns:x declares prefix x, while
        /// r:id goes under prefix r, resolved from scope because no URI is passed.
        /// </summary>
        private void AddAttributesToWriter(XmlWriter writer)
        {
            if ( attributes.Count == 0 )
            {
                return;
            }
            foreach (var pair in attributes)
            {
                string parameter = pair.Key;
                if ( parameter == "xmlns" )
                {
                    writer.WriteAttributeString(null, "xmlns", null, pair.Value);
                    continue;
                }

                if ( parameter.IndexOf(':') < 0 )
                {
                    writer.WriteAttributeString(parameter, pair.Value);
                }
                else
                {
                    var names = parameter.Split(':');
                    writer.WriteAttributeString(names[0], names[1], null, pair.Value);
                }
            }
        }

        /// <summary>
        /// Children go to AddElementToWriter directly, so declaration handling applies only at the
        /// node where ToFullXmlString starts.
        /// </summary>
        private void AddChildrenToWriter(XmlWriter writer)
        {
            if ( nodes.Count == 0 )
            {
                return;
            }
            foreach (var ch in nodes)
            {
                ch.AddElementToWriter(writer);
            }
        }


        /// <summary>
        /// A node with children reads or replaces its first child's name, which is the text of a
        /// simple node such as &lt;v&gt;5&lt;/v&gt;. A childless node, including a text node, uses
        /// its own name.
        /// </summary>
        public string Text
        {
            get => nodes != null && nodes.Count >= 1 ? nodes[0].name : name;
            set
            {
                if (nodes == null || nodes.Count < 1)
                {
                    name = value;
                }
                else
                {
                    nodes[0].name = value;
                }
            }
        }

        public string Name
        {
            get => name;
            set => name = value;
        }


        /// <summary>
        /// Assigning a new list leaves the children's parent links as they were; UpdateLinks
        /// repoints them.
        /// </summary>
        public List<ExcelNode> Nodes
        {
            get => nodes;

            set => nodes = value;
        }

        /// <summary>
        /// Recreates an empty dictionary if the field was set to null.
        /// </summary>
        public Dictionary<string, string> Attributes
        {
            get => attributes ?? (attributes = new Dictionary<string, string>());

            set => attributes = value;
        }

        public ExcelNode SelectChild(string pattern)
        {
            foreach (var p in nodes)
            {
                if (p.Name == pattern)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first direct child whose name contains pattern as a substring, or null.
        /// </summary>
        public ExcelNode SelectChildByNamePart(string pattern)
        {
            return nodes.Find(p => p.Name.Contains(pattern));
        }

        public ExcelNode SelectDescendant(string pattern)
        {
            return SelectBySimpleName(pattern);
        }

        /// <summary>
        /// Tests every direct child for an exact name before descending into each child in turn. A
        /// direct child therefore wins over any deeper match, but below that level the first match
        /// is found depth-first. Returns null when nothing matches.
        /// </summary>
        public ExcelNode SelectBySimpleName(string pattern)
        {
            foreach (var p in nodes)
            {
                if (p.Name == pattern)
                {
                    return p;
                }
            }

            foreach (var p in nodes)
            {
                var d = p.SelectBySimpleName(pattern);
                if (d != null)
                {
                    return d;
                }
            }

            return null;
        }

        /// <summary>
        /// True when no child has children of its own; a node with no children also yields true.
        /// </summary>
        public bool ContainsOnlySimpleChildren()
        {
            foreach (var p in nodes)
            {
                if (!p.IsSimple())
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsSimple()
        {
            return NodesCount == 0;
        }

        public string GetAttributeValue(string key)
        {
            if (attributes != null && attributes.ContainsKey(key))
            {
                return attributes[key];
            }
            return null;
        }

        /// <summary>
        /// An absent key gives def, but a present non-numeric value makes int.Parse throw.
        /// </summary>
        public int GetAttributeValueInt(string key, int def)
        {
            var v = GetAttributeValue(key);
            return v != null ? int.Parse(v) : def;
        }

        public double GetAttributeValueDouble(string key, double def)
        {
            var v = GetAttributeValue(key);
            double res;
            return (Utilities.TryParse(v, out res)) ? res : def;
        }

        public float GetAttributeValueFloat(string key, float def)
        {
            var v = GetAttributeValue(key);
            float res;
            return (Utilities.TryParse(v, out res)) ? res : def;
        }

        /// <summary>
        /// Counts nodes exactly depth levels down. Depth 1 counts the children, depth 2 sums each
        /// child's child count, and a depth below 1 yields 0.
        /// </summary>
        public int GetElementCountOfGivenDepth(int depth)
        {
            if ((depth < 1) || (nodes == null))
            {
                return 0;
            }
            if (depth == 1)
            {
                return nodes.Count;
            }
            var sum = 0;
            foreach (var p in nodes)
            {
                sum += p.GetElementCountOfGivenDepth(depth - 1);
            }
            return sum;
        }

        public int NodesCount
        {
            get
            {
                return nodes?.Count ?? 0;
            }
        }

        public ExcelNode CreateClone()
        {
            return CreateClone(null);
        }

        /// <summary>
        /// MemberwiseClone copies the name and node type. Attributes and children are then rebuilt,
        /// so the clone shares no dictionary or list with the source. Each cloned child points to
        /// the clone, and with no fnode the clone becomes its own root.
        /// </summary>
        public ExcelNode CreateClone(ExcelNode fnode)
        {
            var res = (ExcelNode)MemberwiseClone();
            res.father = fnode ?? res;
            res.attributes = new Dictionary<string, string>();
            foreach (var p in attributes)
            {
                res.Attributes[p.Key] = p.Value;
            }
            res.nodes = new List<ExcelNode>();
            foreach (var p in nodes)
            {
                res.Nodes.Add(p.CreateClone(res));
            }
            return res;
        }

        /// <summary>
        /// Repoints only the direct children, for use after Nodes has been replaced; grandchildren
        /// keep their links.
        /// </summary>
        public void UpdateLinks()
        {
            if ( nodes == null )
            {
                return;
            }

            foreach (var p in nodes)
            {
                p.father = this;
            }
        }

        /// <summary>
        /// Reparents child without removing it from a previous parent's list, and returns this for
        /// chaining.
        /// </summary>
        public ExcelNode AddChild(ExcelNode child)
        {
            child.father = this;
            nodes.Add(child);
            return this;
        }

        /// <summary>
        /// Follows parent links up to a node that is its own parent.
        /// </summary>
        public ExcelNode Root => ReferenceEquals(this, father) ? this : father.Root;

        public ExcelNode Father => father;

        /// <summary>
        /// The struct enumerator lets foreach over a node avoid boxing; the IEnumerable version
        /// boxes it for non-generic callers.
        /// </summary>
        public List<ExcelNode>.Enumerator GetEnumerator()
        {
            return nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public ExcelNode this[int i]
        {
            get => nodes[i];
            set => nodes[i] = value;
        }

        /// <summary>
        /// Reading a missing key gives null; writing adds or overwrites the attribute.
        /// </summary>
        public string this[string key]
        {
            get => attributes.ContainsKey(key) ? attributes[key] : null;
            set => attributes[key] = value;
        }

        /// <summary>
        /// Stores value.ToString(), so node["s", null] = 3 stores "3".
        /// </summary>
        public object this[string key, object def]
        {
            set => attributes[key] = value.ToString();
        }
        
        /// <summary>
        /// Parses the attribute as an int, or returns def when it is absent; a non-numeric value
        /// throws.
        /// </summary>
        public int this[string key, int def] => attributes.ContainsKey(key) ? int.Parse(attributes[key]) : def;

        /// <summary>
        /// Collects matches in document order but never looks inside a matching node, so in nested
        /// same-named elements only the outer one is returned.
        /// </summary>
        public List<ExcelNode> SelectNodesBySimpleName(string tagName)
        {
            var res = new List<ExcelNode>();
            foreach (var p in nodes)
            {
                if (p.Name == tagName)
                {
                    res.Add(p);
                }
                else
                {
                    var d = p.SelectNodesBySimpleName(tagName);
                    res.AddRange(d);
                }
            }
            return res;
        }

        /// <summary>
        /// Returns every text descendant in document order.
        /// </summary>
        public List<ExcelNode> SelectAllTextNodes()
        {
            var res = new List<ExcelNode>();
            foreach (var p in nodes)
            {
                if (p.nodeType == XmlNodeType.Text)
                {
                    res.Add(p);
                }
                else
                {
                    var d = p.SelectAllTextNodes();
                    res.AddRange(d);
                }
            }
            return res;
        }

        /// <summary>
        /// Prefers a direct text child; otherwise it returns the first text node found depth-first
        /// through the children.
        /// </summary>
        public ExcelNode SelectTextNode()
        {
            foreach (var p in nodes)
            {
                if (p.nodeType == XmlNodeType.Text)
                {
                    return p;
                }
            }
            foreach (var p in nodes)
            {
                var d = p.SelectTextNode();
                if (d != null)
                {
                    return d;
                }
            }
            return null;
        }

        /// <summary>
        /// p[key] returns null for a missing key, so without the ContainsKey test a null value
        /// would match nodes lacking the attribute.
        /// </summary>
        public ExcelNode SelectChildByAttributeValue(string key, string value)
        {
            foreach (var p in Nodes)
            {
                if (p.Attributes.ContainsKey(key) && p[key] == value)
                {
                    return p;
                }
            }
            return null;
        }
        public ExcelNode SelectChildByAttributeValuePart(string key, string value)
        {
            foreach (var p in Nodes)
            {
                // ContainsKey keeps Contains from being called on the null that p[key] returns for
                // a missing key.
                if (p.Attributes.ContainsKey(key) && p[key].Contains(value))
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the first direct child with that name.
        /// </summary>
        public bool RemoveChild(string childName)
        {
            var ch = SelectChild(childName);
            if ( ch == null )
            {
                return false;
            }
            nodes.Remove(ch);
            return true;
        }

        /// <summary>
        /// Replaces the named child with its own children at the same position. For [a, ch, b]
        /// where ch holds [x, y], x and y are inserted after ch, giving [a, ch, x, y, b]. Removing
        /// position pos then leaves [a, x, y, b]. InsertChild reparents the moved nodes to this
        /// node.
        /// </summary>
        public bool RemoveChildBroker(string childName)
        {
            var ch = SelectChild(childName);
            if (ch == null)
            {
                return false;
            }

            var pos = Nodes.IndexOf(ch);
            var insertedCount = 0;
            foreach (ExcelNode b in ch)
            {
                ++insertedCount;
                InsertChild(pos + insertedCount, b);
            }
            nodes.RemoveAt(pos);
            return true;
        }

        public void InsertChild(int index, ExcelNode child)
        {
            child.father = this;
            nodes.Insert(index, child);
        }

        /// <summary>
        /// Works only when this node has exactly one child. That child's attributes are copied up,
        /// overwriting same-named ones, before the child is unwrapped.
        /// </summary>
        public bool RemoveChildBrokerPassAttributes(string childName)
        {
            if (NodesCount != 1)
            {
                return false;
            }
            var ch = SelectChild(childName);
            if (ch == null)
            {
                return false;
            }
            foreach (var at in ch.attributes)
            {
                Attributes[at.Key] = at.Value;
            }
            return RemoveChildBroker(childName);
        }

        /// <summary>
        /// All direct children with exactly this name, in order; if none match, an empty list.
        /// </summary>
        public List<ExcelNode> SelectChildren(string tagName)
        {
            var res = new List<ExcelNode>();
            foreach (var p in nodes)
            {
                if (p.Name == tagName)
                {
                    res.Add(p);
                }
            }
            return res;
        }

        /// <summary>
        /// On a root, Father is the node itself, so nothing is removed.
        /// </summary>
        public void RemoveItself()
        {
            Father.Nodes.Remove(this);
        }

        /// <summary>
        /// Matches by reference and replaces every occurrence; the old node keeps its parent link.
        /// </summary>
        public void ReplaceChild(ExcelNode old, ExcelNode son)
        {
            son.father = this;
            for (var j = 0; j < NodesCount; ++j)
            {
                if ( nodes[j] == old )
                {
                    nodes[j] = son;
                }
            }
        }

        public void ReplaceThisChildByNew(ExcelNode son)
        {
            father.ReplaceChild(this,son);
        }

        /// <summary>
        /// Element or attribute name, or the text itself for a text node.
        /// </summary>
        private string name;
        /// <summary>
        /// Set only by constructors; it stays Element unless the node is built as text or a
        /// declaration.
        /// </summary>
        private readonly XmlNodeType nodeType = XmlNodeType.Element;
        /// <summary>
        /// Refers to the node itself at a root, which is where Root stops.
        /// </summary>
        private ExcelNode father;
        private Dictionary<string, string> attributes = new Dictionary<string, string>();
        private List<ExcelNode> nodes = new List<ExcelNode>();
    }
}

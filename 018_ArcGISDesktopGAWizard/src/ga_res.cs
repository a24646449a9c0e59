using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>
    /// The wizard's string and page table, read once from the assembly's resource table
    /// (Strings/ga_res.xml: &lt;resources&gt;&lt;item key="" name="" helpid=""&gt;info&lt;/item&gt;...).
    /// A key the table lacks reads as an item named by its key, with no node.
    /// </summary>
    internal static class ga_res
    {
        internal sealed class res_item
        {
            internal res_item(string key, string name, string helpid, XElement node)
            {
                this.key = key;
                this.name = name;
                this.helpid = helpid;
                this.node = node;
            }
            public string key { get; }
            /// <summary>The display text.</summary>
            public string name { get; }
            /// <summary>The help topic; null without one.</summary>
            public string helpid { get; }
            /// <summary>The item's element (its info content, also sent to the engine); null without one.</summary>
            public XElement node { get; }
        }

        internal sealed class res_table
        {
            readonly Dictionary<string, res_item> _items = new Dictionary<string, res_item>();

            internal res_table(XElement root)
            {
                if (root == null)
                    return;
                foreach (var e in root.Elements("item"))
                {
                    string key = (string)e.Attribute("key");
                    if (string.IsNullOrEmpty(key))
                        continue;
                    _items[key] = new res_item(key, (string)e.Attribute("name") ?? e.Value, (string)e.Attribute("helpid"), e);
                }
            }

            public res_item this[string key]
            {
                get
                {
                    if (key == null)
                        return null;
                    res_item it;
                    return _items.TryGetValue(key, out it) ? it : new res_item(key, key, null, null);
                }
            }

            public bool Contains(string key) => key != null && _items.ContainsKey(key);
        }

        static readonly Lazy<res_table> _items = new Lazy<res_table>(() => new res_table(load()));

        public static res_table items => _items.Value;

        static XElement load()
        {
            var asm = typeof(ga_res).Assembly;
            var name = asm.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("ga_res.xml", StringComparison.OrdinalIgnoreCase));
            if (name == null)
                return null;
            using (Stream s = asm.GetManifestResourceStream(name))
                return XDocument.Load(s).Root;
        }
    }
}

/*
 * Loads named style sets from XML and looks up a Style by pairing a view style name with an
 * override style name. The XML root holds ReportStyle elements, each with a Name, an Alias and
 * StyleItem children, plus an optional Palette element of colors. One shared instance is built
 * lazily from an embedded resource on first access to GlobalStyles, and Save writes the same
 * element layout back out. Styles are stored under an integer key derived from both names, so
 * every lookup and write recomputes that key.
 */
using dalraRa.ReportingCoreBase.Properties;
using System;
using System.Linq;
using System.Xml;
using System.Collections.Generic;
using System.Drawing;
 

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Represents the global report styles.
    /// </summary>
    public class ReportStyles
    {
        public const string Default = "Screen";
        private static ReportStyles globalStyles;

        public static ReportStyles GlobalStyles
        {
            get
            {
                if (globalStyles == null)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(Resources.ReportStyles);
                    globalStyles = new ReportStyles(doc.DocumentElement);
                }
                return globalStyles;
            }
        }

        /// <summary>
        /// Keyed by GetHashCode(viewStyle, overrideStyle) rather than by the names themselves.
        /// </summary>
        SortedList<int, Style> items = new SortedList<int, Style>();
        HashSet<string> viewStyles = new HashSet<string>();
        /// <summary>
        /// Union of override names across all view styles; Save tries each of them against every
        /// view style.
        /// </summary>
        HashSet<string> overrideStyles = new HashSet<string>();
        SortedList<string, string> aliases = new SortedList<string, string>();
        PaletteIterator palette = new PaletteIterator();

        internal ReportStyles()
        {
        }

        internal ReportStyles(XmlElement e)
        {
            foreach (XmlElement child in e.ChildNodes.OfType<XmlElement>())
            {
                if (child.Name == "ReportStyle")
                {
                    string viewStyle = child.GetAttribute("Name");
                    viewStyles.Add(viewStyle);
                    // A repeated Name overwrites its alias, and its StyleItems overwrite earlier
                    // entries with the same key.
                    aliases[viewStyle] = child.GetAttribute("Alias");

                    foreach (XmlElement item in child)
                    {
                        if (item.Name != "StyleItem")
                            continue;

                        string overrideStyle = item.GetAttribute("Name");
                        if (!overrideStyles.Contains(overrideStyle))
                            overrideStyles.Add(overrideStyle);

                        items[GetHashCode(viewStyle, overrideStyle)] = new Style(item.GetAttribute("Value"));
                    }
                }
                else if (child.Name == "Palette")
                {
                    palette.Load(child);
                }
            }
        }

        public Style this[string viewStyle, string overrideStyle]
        {
            get
            {
                int hashCode = GetHashCode(viewStyle, overrideStyle);
                Style style;
                // A missing pair leaves the default Style value, so callers get that instead of an
                // exception.
                items.TryGetValue(hashCode, out style);
                return style;
            }
        }

        public string[] OverrideStyles
        {
            get
            {
                return overrideStyles.ToArray();
            }
        }

        public PaletteIterator Palette
        {
            get
            {
                return palette;
            }
        }

        public string[] ViewStyles
        {
            get
            {
                return viewStyles.ToArray();
            }
        }

        public string GetAlias(string viewStyle)
        {
            // Throws KeyNotFoundException for a view style name that was never loaded.
            return aliases[viewStyle];
        }

        static int GetHashCode(string viewStyle, string overrideStyle)
        {
            // Both name hashes feed the key, so one override name under two view styles gives two
            // entries; neither name may be null, since each is hashed.
            return viewStyle.GetHashCode() ^ ~overrideStyle.GetHashCode();
        }

        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("ReportStyles");

            foreach (string viewStyle in ViewStyles)
            {
                writer.WriteStartElement("ReportStyle");
                writer.WriteAttributeString("Name", viewStyle);
                writer.WriteAttributeString("Alias", GetAlias(viewStyle));

                // Only pairs that have an entry are written, so an override style defined for one
                // view style produces no StyleItem under the others.
                foreach (string overrideStyle in OverrideStyles)
                {
                    Style s;
                    if (items.TryGetValue(GetHashCode(viewStyle, overrideStyle), out s))
                    {
                        writer.WriteStartElement("StyleItem");
                        writer.WriteAttributeString("Name", overrideStyle);
                        // Written with Style.ToString; the constructor reads this Value attribute
                        // back through the Style string constructor.
                        writer.WriteAttributeString("Value", s.ToString());
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Iterates through the colors of the report style's palette.
        /// </summary>
        public class PaletteIterator : IEnumerable<Color>
        {
            Color[] colors;

            internal void Load(XmlElement paletteElement)
            {
                // Only Color children count; each one's text is parsed with
                // ColorTranslator.FromHtml, in document order.
                var colors = paletteElement.ChildNodes.OfType<XmlElement>()
                    .Where(e => e.Name == "Color")
                    .Select(e => ColorTranslator.FromHtml(e.InnerText));

                this.colors = colors.ToArray();
            }

            public Color this[int index]
            {
                get
                {
                    // With no colors loaded, or an empty palette, every index returns Black.
                    if (Count == 0)
                        return Color.Black;
                    // Indices wrap around, so with three colors index 4 returns colors[1]; the
                    // index is expected to be non-negative.
                    return colors[index % colors.Length];
                }
            }

            public int Count
            {
                get
                {
                    if (colors == null)
                        return 0;
                    return colors.Length;
                }
            }

            public IEnumerator<Color> GetEnumerator()
            {
                // Before Load runs, colors is null, so enumeration yields nothing.
                return (colors ?? new Color[0]).Cast<Color>().GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}

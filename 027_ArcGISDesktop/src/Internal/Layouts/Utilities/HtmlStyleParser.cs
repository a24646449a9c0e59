/*
 * Parses the value of an HTML style attribute into CSS property names and values, then turns the
 * font, color, emphasis and alignment properties into a pair of rich text tag strings. The
 * constructor does all the parsing once and fills the property dictionary; HasProperty,
 * GetProperty and PropertyNames only read it. GetFontTags checks the properties in a fixed order,
 * appends each opening tag to the first string and prepends each closing tag to the second, so the
 * second string closes tags in the reverse of their opening order. Colors pass through
 * HtmlColorToTag, which yields the attribute text for the color tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
    using Core = HtmlAgilityPack; // the HTML attribute of the parser the core uses
    /* When tag has style attribute, we need to richtext tags adorned with the equivalent style
     * It could pick font settings and force color (mostly). Might not be worth the trouble
     */
    internal class HtmlStyleParser
    {
        private Core.HtmlAttribute _attr;
        /// <summary>
        /// Maps each trimmed property name to its trimmed value; the default comparer is
        /// case-sensitive, so "Color" and "color" are distinct keys.
        /// </summary>
        private Dictionary<String, String> _props;
        public HtmlStyleParser(Core.HtmlAttribute htmlAttribute)
        {
            this._attr = htmlAttribute;
            // Only an attribute named exactly "style" is accepted; a null attribute or any other
            // name throws ArgumentException before any parsing.
            if (this._attr==null || this._attr.Name != "style")
            {
                throw new System.ArgumentException("Invalid style attribute");
            }
            // &quot; is turned into a double quote before splitting, so font-family:
            // &quot;Arial&quot; reaches the dictionary as "Arial" with its quotes.
            String[] pairs = this.CleanHtml(this._attr.Value).Split(';');
            this._props = new Dictionary<string, string>();
            foreach(string declaration in pairs)
            {
                string[] items = declaration.Split(':');
                // Only declarations with exactly one colon are kept: the empty piece after a
                // trailing semicolon and any value that itself contains a colon are dropped.
                if (items?.Length==2)
                {
                    string name = items[0].Trim();
                    string value = items[1].Trim();
                    // A repeated property overwrites the earlier one, so "color: red; color: blue"
                    // keeps blue.
                    this._props[name] = value;
                }
            }
        }

        public List<String> PropertyNames
        {
            get
            {
                return this._props.Keys.ToList<String>();
            }
        }

        public bool HasProperty(string name)
        {
            return this._props.ContainsKey(name);
        }

        public String GetProperty(string name)
        {
            // A missing name gives null rather than throwing, which the null checks in GetFontTags
            // test for.
            if (this.HasProperty(name)==false)
            {
                return null;
            }
            return this._props[name];
        }

        private string CleanHtml(String html)
        {
            return html.Replace("&quot;", "\"");
        }

        /// <summary>
        /// Builds the attribute text for a color tag: rgb(...) gives red, blue and green
        /// attributes, cmyk(...) gives cyan, magenta, yellow and black, and a value starting with #
        /// is converted through ColorConverter. Any other form, such as a color name, or a
        /// component count other than three or four, returns an empty string.
        /// </summary>
        private String HtmlColorToTag(String htmlColor)
        {
            string tags = "";
            htmlColor = htmlColor.Trim();
            if (htmlColor.ToLower().StartsWith("rgb") || htmlColor.ToLower().StartsWith("cmyk"))
            {
                int left = htmlColor.IndexOf('(');
                int right = htmlColor.IndexOf(')');
                // The components are the text between the first '(' and the first ')', split on
                // commas; for "rgb(255, 128, 0)" they are "255", " 128" and " 0", trimmed when
                // written.
                String[] items = htmlColor.Substring(left + 1, right - left - 1).Split(',');
                if (htmlColor.ToLower().StartsWith("rgb") && items.Length == 3)
                {
                    tags = "red = \"" + items[0].Trim() + "\"";
                    tags += (" blue = \"" + items[2].Trim() + "\"");
                    tags += (" green = \"" + items[1].Trim() + "\"");
                }

                else if (htmlColor.ToLower().StartsWith("cmyk")  && items.Length == 4)
                {
                    tags = "cyan = \"" + items[0].Trim() + "\"";
                    tags += (" magenta = \"" + items[1].Trim() + "\"");
                    tags += (" yellow = \"" + items[2].Trim() + "\"");
                    tags += (" black = \"" + items[3].Trim() + "\"");
                }
            }
            else if (htmlColor.StartsWith("#"))
            {
                ColorConverter cvt = new ColorConverter();
                // For "#FF8000" this yields R=255, G=128, B=0, written as red = "255" blue = "0"
                // green = "128".
                Color? c = cvt.ConvertFromString(htmlColor) as Color?;
                if (c != null)
                {
                    tags = "red = \"" + c.Value.R.ToString() + "\"";
                    tags += (" blue = \"" + c.Value.B.ToString() + "\"");
                    tags += (" green = \"" + c.Value.G.ToString() + "\"");
                }
            }
            return tags;
        }

        /* Create richtext tags based on font styles of tag
         * This is incomplete - missing character spacing formatting, found in CSS.
         * But there are no tags to emulate that in richtext yet
         */
        public Tuple<String, String>GetFontTags()
        {
            // Item1 collects every opening tag and Item2 every closing tag. Example: "font-family:
            // Arial, sans-serif; color: rgb(255,0,0); font-weight: 700" gives Item1 <FNT name =
            // 'Arial'><CLR red = "255" blue = "0" green = "0"><BOL> and Item2 </BOL></CLR></FNT>.
            string fontStyleStart = "";
            //Close tags in reverse order
            string fontStyleEnd = "";

            // Family and size share one FNT tag, so it is opened when either property is present.
            if (this.HasProperty("font-family") || this.HasProperty("font-size"))
            {
                String fontStart = "<FNT";
                String fontEnd = "</FNT>";

                String family = this.GetProperty("font-family");
                if (family != null)
                {
                    family = this.CleanHtml(family);
                    // Only the first family in a comma list is used, so "Arial, sans-serif" gives
                    // name 'Arial'.
                    String[] fonts = family.Split(',');
                    if (fonts != null && fonts.Length > 0)
                    {
                        fontStart += (" name = '" + fonts[0] + "'");
                    }
                }

                String fontSize = this.GetProperty("font-size");
                // The last two characters are taken as the unit, so "12pt" becomes size '12'. A
                // value that starts with a digit but is shorter than two characters is left out.
                if (fontSize?.Length>1 && Char.IsDigit(fontSize[0]))
                {
                    fontSize = fontSize.Remove(fontSize.Length - 2, 2);
                    fontStart += (" size = '" + fontSize + "'");
                }
                fontStart += ">";

                fontStyleStart = fontStart;
                fontStyleEnd = fontEnd;
            }

            if (this.HasProperty("color"))
            {
                String color = this.GetProperty("color");
                // The color tag is written even when HtmlColorToTag returns empty, giving "<CLR
                // >".
                fontStyleStart += "<CLR " + this.HtmlColorToTag(color) + ">";
                fontStyleEnd = "</CLR>" + fontStyleEnd;
            }

            if (this.HasProperty("font-weight"))
            {
                String weight = this.GetProperty("font-weight");
                if (weight != null)
                {
                    // -1 marks a weight that is not an integer; Convert.ToInt32 throws for text
                    // such as "bold" and that exception is ignored.
                    int intWeight = -1;
                    try
                    {
                        intWeight = Convert.ToInt32(weight);
                    }
                    catch (Exception)
                    { };

                    // Weights of 600 and up, or "bold", open BOL; "normal" or 0 to 599 open _BOL,
                    // so 400 gives _BOL; values such as "bolder" match neither and add no tag.
                    if (weight == "bold" || intWeight >= 600)
                    {
                        fontStyleStart += "<BOL>";
                        fontStyleEnd = "</BOL>" + fontStyleEnd;
                    }
                    if (weight == "normal" || (intWeight >= 0 && intWeight < 600))
                    {
                        fontStyleStart += "<_BOL>";
                        fontStyleEnd = "</_BOL>" + fontStyleEnd;
                    }
                }
            }

            if (this.HasProperty("font-style"))
            {
                String fontStyle = this.GetProperty("font-style");
                if (fontStyle != null)
                {
                    // These comparisons are exact and case-sensitive, unlike the lowercased
                    // properties below, so "Italic" adds no tag.
                    if ((fontStyle == "italic" || fontStyle == "oblique"))
                    {
                        fontStyleStart += "<ITA>";
                        fontStyleEnd = "</ITA>" + fontStyleEnd;
                    }
                    if ((fontStyle == "normal"))
                    {
                        fontStyleStart += "<_ITA>";
                        fontStyleEnd = "</_ITA>" + fontStyleEnd;
                    }
                }
            }

            if (this.HasProperty("text-decoration"))
            {
                String decoration = this.GetProperty("text-decoration").ToLower();
                if (decoration != null)
                {
                    // Contains is used, so a list such as "underline overline" still opens UND.
                    if (decoration.Contains("underline"))
                    {
                        fontStyleStart += "<UND>";
                        fontStyleEnd = "</UND>" + fontStyleEnd;
                    }
                    if (decoration == "normal")
                    {
                        fontStyleStart += "<_UND>";
                        fontStyleEnd = "</_UND>" + fontStyleEnd;
                    }
                }
            }

            if (this.HasProperty("text-transform"))
            {
                String transform = this.GetProperty("text-transform").ToLower();
                if (transform != null)
                {
                    if (transform.Contains("uppercase"))
                    {
                        fontStyleStart += "<ACP>";
                        fontStyleEnd = "</ACP>" + fontStyleEnd;
                    }
                }
            }

            if (this.HasProperty("font-variant-caps"))
            {
                String smallCaps = this.GetProperty("font-variant-caps").ToLower();
                if (smallCaps != null)
                {
                    if (smallCaps.Contains("small") || smallCaps.Contains("petite"))
                    {
                        fontStyleStart += "<SCP>";
                        fontStyleEnd = "</SCP>" + fontStyleEnd;
                    }
                }
            }

            if (this.HasProperty("font-variant-position"))
            {
                String position = this.GetProperty("font-variant-position").ToLower();
                if (position != null)
                {
                    if (position=="super")
                    {
                        fontStyleStart += "<SUP>";
                        fontStyleEnd = "</SUP>" + fontStyleEnd;
                    }
                    if (position == "sub")
                    {
                        fontStyleStart += "<SUB>";
                        fontStyleEnd = "</SUB>" + fontStyleEnd;
                    }
                    if (position == "normal")
                    {
                        // normal opens both _SUP and _SUB, closed as </_SUB></_SUP> so the nesting
                        // stays balanced.
                        fontStyleStart += "<_SUP><_SUB>";
                        fontStyleEnd = "</_SUB></_SUP>" + fontStyleEnd;
                    }

                }
            }
            if (this.HasProperty("text-align"))
            {
                String align = this.GetProperty("text-align").ToLower();
                if (align != null)
                {
                    string richTextAlignment = "";
                    // The CSS logical values start and end map to left and right; any value not
                    // listed leaves the alignment empty and no ALIGN tag is added.
                    if (align == "start" || align=="left")
                    {
                        richTextAlignment = "left";
                    }
                    else if (align == "end" || align == "right")
                    {
                        richTextAlignment = "right";
                    }
                    else if (align == "center")
                    {
                        richTextAlignment = "center";
                    }
                    else if (align.Contains("justify"))
                    {
                        richTextAlignment = "justify";
                    }
                    String alignTag = "<ALIGN";
                    if (richTextAlignment.Length > 0)
                    {
                        alignTag += (" horizontal = '" + richTextAlignment + "'>");
                        fontStyleStart += alignTag;
                        fontStyleEnd = "</ALIGN>" + fontStyleEnd;
                    }

                }
            }
            return Tuple.Create(fontStyleStart, fontStyleEnd);
        }
    }
}

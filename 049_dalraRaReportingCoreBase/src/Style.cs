/*
 * Holds a set of style values (font family, size, bold, italic, underline, fore and back colors,
 * border) as Setters keyed by the ReportProperty objects that StyledElement registers. It converts
 * them to and from a semicolon-separated, CSS-like text. The string constructor splits the text
 * into name:value pairs and routes each recognised name through the typed properties, which all
 * end in SetValue. ToString writes the same names back, so its output can be parsed again. Colors
 * travel as #rrggbb hex, and border widths are stored in twips: they are multiplied by 20 when
 * parsed and written through Twips.ToPtString.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace dalraRa.ReportingCoreBase
{
	/// <summary>
	/// Implements common style characteristics, such as size of font, font family, font style (bold, italic, underline) and colors.
	/// </summary>
	public class Style
	{
		/// <summary>
		/// Setters starts empty, so every typed property reads null until it is set.
		/// </summary>
		public Style()
		{
			Setters = new SetterCollection();
		}

		/// <summary>
		/// Unrecognised names, pairs without a colon or value, and values that fail to parse are
		/// ignored. A later pair for the same property overwrites an earlier one.
		/// </summary>
		public Style(string htmlExtStyle) : this()
		{
			if (string.IsNullOrEmpty(htmlExtStyle))
				return;

			// style="color:#FFF8DC;background-color:#B22222;"
			string[] couples = htmlExtStyle.Split(';');

			foreach (string couple in couples)
			{
				string s = couple.Trim();
				if (s == string.Empty)
					continue;

				var i = s.IndexOf(':');
				// i <= 0 drops pairs with no colon or an empty name; the length test drops pairs
				// with nothing after the colon, such as "color:".
				if (i <= 0 || s.Length <= i + 1)
					continue;

				var name = s.Substring(0, i).Trim();
				var value = s.Substring(i + 1, s.Length - i - 1).Trim();

				float f;
				Color color;

				// Names are matched case-sensitively, so "Color" or "FONT-SIZE" falls through
				// without effect.
				switch (name)
				{
					case "font-size":
						if (!Utilities.TryParse(value, out f))
							break;
						FontSize = f;
						break;
					case "color":
						if (!ColorFromString(value, out color))
							break;
						ForeColor = color;
						break;
					case "font-family":
						FontFamilyName = value;
						break;
					case "font-weight":
						// parseBool returns null for anything other than the two keywords, such as
						// "700", and assigning null removes any bold setter already present.
						Bold = parseBool(value, "bold", "normal");
						break;
					case "font-style":
						Italic = parseBool(value, "italic", "normal");
						break;
					case "text-decoration":
						Underline = parseBool(value, "underline", "none");
						break;
					case "background-color":
						if (!ColorFromString(value, out color))
							break;
						BackColor = color;
						break;
					case "border":
						if (!Utilities.TryParse(value, out f))
							break;
						// The width is scaled by 20 and truncated to int, so 1.5 becomes 30 on all
						// four sides.
						Border = new Thick((int)(20.0 * f));
						break;
					case "border-left":
						if (!Utilities.TryParse(value, out f))
							break;
						{
							// Starts from the current border, or a new Thick, so only this side
							// changes. Thick is a value type, so the modified copy must be
							// assigned back. With "border:1; border-left:2" the left side is 40
							// and the others are 20, while the reverse order lets border overwrite
							// the left side.
							var t = Border ?? new Thick();
							t.Left = (int)(20.0 * f);
							Border = t;
						}
						break;
					case "border-top":
						if (!Utilities.TryParse(value, out f))
							break;
						{
							var t = Border ?? new Thick();
							t.Top = (int)(20.0 * f);
							Border = t;
						}
						break;
					case "border-right":
						if (!Utilities.TryParse(value, out f))
							break;
						{
							var t = Border ?? new Thick();
							t.Right = (int)(20.0 * f);
							Border = t;
						}
						break;
					case "border-bottom":
						if (!Utilities.TryParse(value, out f))
							break;
						{
							var t = Border ?? new Thick();
							t.Bottom = (int)(20.0 * f);
							Border = t;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Copies only the eight properties listed in Properties from the given collection; setters
		/// for any other property are not taken.
		/// </summary>
		public Style(SetterCollection setters) : this()
		{
			foreach (var property in Properties)
			{
				Setters[property] = setters[property];
			}
		}

		public static ReadOnlyCollection<ReportProperty> Properties
		{
			get
			{
				// The list is built on first access and then cached in the static field at the end
				// of the class.
				if (properties == null)
				{
					properties = new ReadOnlyCollection<ReportProperty>(new[]
					{
						StyledElement.FontFamilyProperty,
						StyledElement.FontSizeProperty,
						StyledElement.IsBoldProperty,
						StyledElement.IsItalicProperty,
						StyledElement.IsUnderlinedProperty,
						StyledElement.ForeColorProperty,
						StyledElement.BackColorProperty,
						StyledElement.BorderProperty
					});
				}
				return properties;
			}
		}

		public SetterCollection Setters {get; private set;}

		public bool IsEmpty
		{
			// True for a freshly constructed Style or one parsed from an empty string, and again
			// once every setter has been cleared.
			get { return Setters.Count == 0; }
		}

		public static readonly Color DefaultForeColor = Color.FromArgb(unchecked((int) 0xff000000));
		public static readonly Color DefaultBackColor = Color.FromArgb(unchecked((int) 0xffffffff));
		public const float DefaultFontSize = 8f;
		public const string DefaultFontFamily = "Arial";

		/// <summary>
		/// Each typed property reads null when no setter exists, and assigning null through it
		/// clears the setter.
		/// </summary>
		public float? FontSize
		{
			get { return (float?)GetValue(StyledElement.FontSizeProperty); }
			set { SetValue(StyledElement.FontSizeProperty, value); }
		}

		public Color? ForeColor
		{
			get { return (Color?)GetValue(StyledElement.ForeColorProperty); }
			set { SetValue(StyledElement.ForeColorProperty, value); }
		}

		public Color? BackColor
		{
			get { return (Color?)GetValue(StyledElement.BackColorProperty); }
			set { SetValue(StyledElement.BackColorProperty, value); }
		}

		public bool? Bold
		{
			get { return (bool?)GetValue(StyledElement.IsBoldProperty); }
			set { SetValue(StyledElement.IsBoldProperty, value); }
		}

		public bool? Italic
		{
			get { return (bool?)GetValue(StyledElement.IsItalicProperty); }
			set { SetValue(StyledElement.IsItalicProperty, value); }
		}

		public bool? Underline
		{
			get { return (bool?)GetValue(StyledElement.IsUnderlinedProperty); }
			set { SetValue(StyledElement.IsUnderlinedProperty, value); }
		}

		public string FontFamilyName
		{
			get { return (string)GetValue(StyledElement.FontFamilyProperty); }
			set { SetValue(StyledElement.FontFamilyProperty, value); }
		}

		public Thick? Border
        {
			get { return (Thick?)GetValue(StyledElement.BorderProperty); }
			set { SetValue(StyledElement.BorderProperty, value); }
        }

		public object GetValue(ReportProperty property)
		{
			// Returns null rather than a default value when the property has no setter, so callers
			// can tell unset from set.
			Setter setter = Setters[property];
			if (setter == null)
				return null;
			return setter.Value;
		}

		public void SetValue(ReportProperty property, object value)
		{
			// Null clears the entry instead of storing a setter that holds null, which keeps
			// IsEmpty and ToString in line with what was actually set.
			if (value == null)
				Setters[property] = null;
			else
				Setters[property] = new Setter(property, value);
		}

        /// <summary>
        /// Matching ignores case, so "BOLD" counts as true.
        /// </summary>
        private static bool? parseBool(string value, string trueValue, string falseValue)
        {
            if (string.Equals(value, trueValue, StringComparison.OrdinalIgnoreCase))
                return true;
            if (string.Equals(value, falseValue, StringComparison.OrdinalIgnoreCase))
                return false;
            return null;
        }

		/// <summary>
		/// Two missing colors count as equal. Otherwise the packed ARGB values are compared, so a
		/// named color and an unnamed color with the same components match.
		/// </summary>
		private static bool compareColors(Color? c1, Color? c2)
		{
			if (!c1.HasValue && !c2.HasValue)
				return true;
			if (!c1.HasValue || !c2.HasValue)
				return false;
			return c1.Value.ToArgb() == c2.Value.ToArgb();
		}

		/// <summary>
		/// Emits the set properties in a fixed order, each followed by "; ", then trims the
		/// trailing space. For example, size 10 with bold gives "font-size:10; font-weight:bold;".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			if (FontSize != null)
				sb.Append("font-size:" + ((float)FontSize).ToString(NumberFormatInfo.InvariantInfo) + "; ");

			if (ForeColor != null)
				sb.Append("color:" + ColorToString((Color)ForeColor) + "; ");

			if (BackColor != null)
				sb.Append("background-color:" + ColorToString((Color)BackColor) + "; ");

			if (FontFamilyName != null)
				sb.Append("font-family:" + FontFamilyName + "; ");

			if (Bold != null)
				sb.Append("font-weight:" + ((bool) Bold ? "bold" : "normal") + "; ");

			if (Italic != null)
				sb.Append("font-style:" + ((bool)Italic ? "italic" : "normal") + "; ");

			if (Underline != null)
				sb.Append("text-decoration:" + ((bool)Underline ? "underline" : "none") + "; ");

			if (Border != null)
			{
				Thick t = (Thick)Border;
				// Four equal sides, including all zero, collapse into a single border entry;
				// otherwise any side that is zero is omitted.
				if (t.Left == t.Top && t.Top == t.Right && t.Right == t.Bottom)
					sb.Append("border: " + Twips.ToPtString(t.Left) + "; ");
				else
				{
					if (t.Left != 0)
						sb.Append("border-left: " + Twips.ToPtString(t.Left) + "; ");
					if (t.Top != 0)
						sb.Append("border-top: " + Twips.ToPtString(t.Top) + "; ");
					if (t.Right != 0)
						sb.Append("border-right: " + Twips.ToPtString(t.Right) + "; ");
					if (t.Bottom != 0)
						sb.Append("border-bottom: " + Twips.ToPtString(t.Bottom) + "; ");
				}
			}

			return sb.ToString().TrimEnd(' ');
		}

		public static bool ColorFromString(string s, out Color color)
		{
			color = new Color();
			if (string.IsNullOrEmpty(s))
				return false;

			int i;
			// The first character is skipped as the '#' prefix without being checked, and the rest
			// is parsed as hex with alpha forced to opaque, so "#FFF8DC" gives 0xFFFFF8DC. A lone
			// "#" or non-hex text returns false and leaves color as the empty default.
			if (int.TryParse(s.Substring(1), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out i))
			{
				color = Color.FromArgb(unchecked((int)0xff000000) | i);
				return true;
			}
			return false;
		}

		public static string ColorToString(Color color)
		{
			// Masks off alpha and writes six lowercase hex digits, so opaque red gives "#ff0000".
			return string.Format(NumberFormatInfo.InvariantInfo, "#{0:x6}", color.ToArgb() & 0xffffff);
		}

		public static uint ColorToIntReverse(Color color)
		{
			// For a plain RGB color, ColorTranslator.ToOle puts red in the low byte and blue in
			// the third byte, the reverse of ToArgb's order. The result is reinterpreted as
			// unsigned.
			return unchecked((uint)ColorTranslator.ToOle(color));
		}

		private static ReadOnlyCollection<ReportProperty> properties;
	}
}

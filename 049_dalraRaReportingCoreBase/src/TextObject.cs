/*
 * Text content built from a tree of inlines. Its read-only views flatten that tree through
 * InlineFlatIterator. Text joins text runs and numeric values; MultiLineText also turns line
 * breaks into newlines. StyleFlags merges the bold, italic and underline flags of every leaf.
 * Setting Text replaces the whole tree with one plain run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace dalraRa.ReportingCoreBase
{
	public class TextObject : Content
	{
		public TextObject()
		{
			Inlines = new ChildCollection<TextInline>(this);
		}

		public override ContentType ContentType
		{
			get { return ContentType.Text; }
		}

		public String Text
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				// Line breaks, embedded non-text content and other leaves add nothing to this flat
				// string.
				foreach (TextInline run in new InlineFlatIterator(Inlines))
				{
					TextRun textRun = run as TextRun;
					if (textRun != null)
						builder.Append(textRun.Text);
					else
					{
						NumericRun numericRun = run as NumericRun;
						if (numericRun != null)
							builder.Append(numericRun.Value.ToString());
					}
				}
				return builder.ToString();
			}
			set
			{
				Inlines.Clear();
				// Any earlier styling, hyperlinks and nesting are dropped.
				Inlines.Add(new TextRun { Text = value });
			}
		}

		public String MultiLineText
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				foreach (TextInline run in new InlineFlatIterator(Inlines))
				{
					// Br leaves become Environment.NewLine, so a break between "a" and "b"
					// produces two lines.
					if (run is Br)
						builder.Append(Environment.NewLine);
					TextRun textRun = run as TextRun;
					if (textRun != null)
						builder.Append(textRun.Text);
					NumericRun numericRun = run as NumericRun;
					if (numericRun != null)
						builder.Append(numericRun.Value.ToString());
				}
				return builder.ToString();
			}
		}

		public FontStyle StyleFlags
		{
			get
			{
				List<FontStyle> styles = new List<FontStyle>();
				foreach (TextInline run in new InlineFlatIterator(Inlines))
				{
					// A style is included if any single leaf has it. For example, one bold run
					// among plain runs makes the result include Bold.
					if (run.IsBold && !styles.Contains(FontStyle.Bold))
						styles.Add(FontStyle.Bold);
					if (run.IsItalic && !styles.Contains(FontStyle.Italic))
						styles.Add(FontStyle.Italic);
					if (run.IsUnderlined && !styles.Contains(FontStyle.Underline))
						styles.Add(FontStyle.Underline);
				}
				return EnumsToFlags(styles);
			}
		}

		public ChildCollection<TextInline> Inlines { get; private set; }

		public override ReportElement Clone()
		{
			TextObject text = (TextObject)base.Clone();
			// Same pattern as HyperlinkObject.Clone: a new owned collection with cloned children.
			text.Inlines = new ChildCollection<TextInline>(text);
			foreach (TextInline inline in Inlines)
				text.Inlines.Add((TextInline)inline.Clone());
			return text;
		}

		public override String ToString()
		{
			return Text;
		}

		private T EnumsToFlags<T>(IEnumerable<T> enums)
			where T : struct
		{
			T flags;
			// Joins the names with commas (for example "Bold,Italic") and parses them
			// case-insensitively into one combined value. An empty list fails to parse and leaves
			// flags at its default, which is FontStyle.Regular for FontStyle.
			Enum.TryParse(String.Join(",", enums), true, out flags);
			return flags;
		}
	}
}

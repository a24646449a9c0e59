/*
 * The inline element kinds that make up text content. TextInline stores its bold, italic and
 * underline flags under StyledElement's registered properties. TextRun holds a string, NumericRun
 * holds a value and a format, Br marks a line break, and InlineContainer embeds other Content.
 * NumericRun keeps its data in plain auto-properties instead of report properties.
 */
using System;

namespace dalraRa.ReportingCoreBase
{
	public abstract class TextInline : ReportElement
	{
		protected TextInline()
		{ }

		public Boolean IsBold
		{
			get { return (Boolean)GetValue(StyledElement.IsBoldProperty); }
			set { SetValue(StyledElement.IsBoldProperty, Boxes.Box(value)); }
		}

		public Boolean IsItalic
		{
			get { return (Boolean)GetValue(StyledElement.IsItalicProperty); }
			set { SetValue(StyledElement.IsItalicProperty, Boxes.Box(value)); }
		}

		public Boolean IsUnderlined
		{
			get { return (Boolean)GetValue(StyledElement.IsUnderlinedProperty); }
			set { SetValue(StyledElement.IsUnderlinedProperty, Boxes.Box(value)); }
		}
	}

	public class TextRun : TextInline
	{
		public static readonly ReportProperty TextProperty = ReportProperty.Register(
			"Text", typeof(String), typeof(TextRun), "");

		public String Text
		{
			get { return (String)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public override String ToString()
		{
			return Text;
		}
	}

	public class NumericRun : TextInline
	{
		public Object Value { get; set; }

		public String Format { get; set; }
	}

	public class Br : TextInline
	{
		public override String ToString()
		{
			// This marker appears only in ToString. Flattening code detects breaks by type.
			return "{LineBreak}";
		}
	}

	public class InlineContainer : TextInline
	{
		/// <summary>
		/// Reuses TableCell's registered Content property, so both element kinds store content
		/// under the same property key.
		/// </summary>
		public static readonly ReportProperty ContentProperty = TableCell.ContentProperty;

		public Content Content
		{
			get { return (Content)GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}
	}
}

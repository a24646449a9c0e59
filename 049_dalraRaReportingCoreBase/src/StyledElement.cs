/*
 * Declares the style-related report properties of an element and moves values between elements and
 * Style objects. All style properties except Border are registered through RegisterStyled, which
 * gives them a callback that resolves the element's OverrideStyle name in its ReportTemplate and
 * supplies that style's setter when one exists. GetStyle and SetStyle copy the local values of the
 * properties in Style.Properties out of and into an element, and LocalStyle exposes that pair as
 * one property.
 */
using System;
using System.Drawing;

namespace dalraRa.ReportingCoreBase
{
	/// <summary>
	/// An element which can have a style set.
	/// </summary>
	public class StyledElement : ReportElement
	{
		#region Register properties

		/// <summary>
		/// Every property registered here shares the same GetValue callback, so all of them consult
		/// the same override style.
		/// </summary>
		private static ReportProperty RegisterStyled(string name, Type type, object defaultValue)
		{
			return ReportProperty.Register(name,
				type,
				typeof(StyledElement),
				defaultValue,
				null,
				null,
				GetValue,
				PropertyOptions.Inherits | PropertyOptions.IsOverridable);
		}

		/// <summary>
		/// UnsetValue signals that the override style supplies nothing for this property, either
		/// because the element has no override style or because that style has no setter for it.
		/// </summary>
		private static object GetValue(ReportElement element, ReportProperty property)
		{
			Style overrideStyle = GetOverrideStyle(element);
			if (overrideStyle == null)
				return ReportProperty.UnsetValue;

			Setter setter = overrideStyle.Setters[property];
			if (setter == null)
				return ReportProperty.UnsetValue;
			return setter.Value;
		}

		#endregion

		#region Exposed properties

		public static readonly ReportProperty BackColorProperty =
			RegisterStyled("BackColor", typeof(Color), Style.DefaultBackColor);

		public Color BackColor
		{
			get { return (Color)GetValue(BackColorProperty); }
			set { SetValue(BackColorProperty, value); }
		}

		/// <summary>
		/// Registered directly, so Border has neither the override-style callback nor the Inherits
		/// and IsOverridable options of the other style properties.
		/// </summary>
		public static readonly ReportProperty BorderProperty =
			ReportProperty.Register("Border", typeof(Thick), typeof(StyledElement), new Thick());

		public Thick Border
		{
			get { return (Thick)GetValue(BorderProperty); }
			set { SetValue(BorderProperty, value); }
		}

		public static readonly ReportProperty FontFamilyProperty =
			RegisterStyled("FontFamily", typeof(string), Style.DefaultFontFamily);

		public string FontFamily
		{
			get { return (string)GetValue(FontFamilyProperty); }
			set { SetValue(FontFamilyProperty, value); }
		}

		public static readonly ReportProperty FontSizeProperty =
			RegisterStyled("FontSize", typeof(float), Style.DefaultFontSize);

		public float FontSize
		{
			get { return (float)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		/// <summary>
		/// Combines the three boolean properties into flags; bold and underlined gives Bold |
		/// Underline, and since Regular is zero it drops out once any flag is set.
		/// </summary>
		public FontStyle FontStyle
		{
			get
			{
				FontStyle fs = FontStyle.Regular;
				if (IsBold)
					fs |= FontStyle.Bold;
				if (IsItalic)
					fs |= FontStyle.Italic;
				if (IsUnderlined)
					fs |= FontStyle.Underline;

				return fs;
			}
		}

		public static readonly ReportProperty ForeColorProperty =
			RegisterStyled("ForeColor", typeof(Color), Style.DefaultForeColor);

		public Color ForeColor
		{
			get { return (Color)GetValue(ForeColorProperty); }
			set { SetValue(ForeColorProperty, value); }
		}

		public static readonly ReportProperty IsBoldProperty =
			RegisterStyled("IsBold", typeof(bool), Boxes.False);

		public bool IsBold
		{
			get { return (bool)GetValue(IsBoldProperty); }
			set { SetValue(IsBoldProperty, Boxes.Box(value)); }
		}

		public static readonly ReportProperty IsItalicProperty =
			RegisterStyled("IsItalic", typeof(bool), Boxes.False);

		public bool IsItalic
		{
			get { return (bool)GetValue(IsItalicProperty); }
			set { SetValue(IsItalicProperty, Boxes.Box(value)); }
		}

		public static readonly ReportProperty IsUnderlinedProperty =
			RegisterStyled("IsUnderlined", typeof(bool), Boxes.False);

		public bool IsUnderlined
		{
			get { return (bool)GetValue(IsUnderlinedProperty); }
			set { SetValue(IsUnderlinedProperty, Boxes.Box(value)); }
		}

		/// <summary>
		/// Holds the name of a template style; a null or empty name turns the override lookup off.
		/// </summary>
		public static readonly ReportProperty OverrideStyleProperty =
			ReportProperty.Register("OverrideStyle", typeof(string), typeof(StyledElement), null);

		public string OverrideStyle
		{
			get { return (string)GetValue(OverrideStyleProperty); }
			set { SetValue(OverrideStyleProperty, value); }
		}

		#endregion

		#region Styles manipulation

		/// <summary>
		/// Reads local values only, so inherited, default and override values are not captured, and
		/// properties with no local value stay unset in the result.
		/// </summary>
		public static Style GetStyle(ReportElement element)
		{
			Style style = new Style();
			foreach (ReportProperty property in Style.Properties)
			{
				object value = element.GetLocalValue(property);
				if (value != ReportProperty.UnsetValue)
					style.SetValue(property, value);
			}
			return style;
		}

		/// <summary>
		/// A null style is ignored. Setters are applied one by one, so properties absent from the
		/// style keep their current local values.
		/// </summary>
		public static void SetStyle(ReportElement element, Style style)
		{
			if (style == null)
				return;
			foreach (Setter setter in style.Setters)
			{
				element.SetValue(setter.Property, setter.Value);
			}
		}

		public static Style GetOverrideStyle(ReportElement element)
		{
			// Returns null when the element has no style name or is not attached to a template.
			string styleName = (string)element.GetValue(OverrideStyleProperty);
			if (string.IsNullOrEmpty(styleName))
				return null;

			ReportTemplate template = element.ReportTemplate;
			if (template == null)
				return null;

			return template.GetStyle(styleName);
		}

		/// <summary>
		/// Setting merges into the existing values instead of replacing them, because SetStyle
		/// never clears properties that are missing from the given style.
		/// </summary>
		public Style LocalStyle
		{
			get { return GetStyle(this); }
			set { SetStyle(this, value); }
		}

		#endregion
	}
}

/*
 * A hyperlink inline that holds its own child inlines and a URL whose origin is picked by
 * UrlSource: a literal Url, a field reference or a named variable. Url, UrlSource and UrlVariable
 * are registered report properties read and written through GetValue and SetValue. Depending on
 * the current UrlSource, the class shows tree-wide reference collectors at most one field or one
 * variable.
 */
using System;
using System.Collections.ObjectModel;

namespace dalraRa.ReportingCoreBase
{
	public class HyperlinkObject : TextInline, IReferenceFields, IReferenceVariables
	{
		public static readonly ReportProperty UrlProperty;
		public static readonly ReportProperty UrlSourceProperty;
		public static readonly ReportProperty UrlVariableProperty;

		static HyperlinkObject()
		{
			Type owner = typeof(HyperlinkObject);
			UrlProperty = ReportProperty.Register(
				"Url", typeof(string), owner, null);
			UrlSourceProperty = ReportProperty.Register(
				"UrlSource", typeof(HyperlinkUrlSource), owner, HyperlinkUrlSource.Local);
			UrlVariableProperty = ReportProperty.Register(
				"UrlVariable", typeof(string), owner, null);
		}

		public HyperlinkObject()
		{
			// The collection is owned by this element, so each inline added to it is parented to
			// the hyperlink.
			Inlines = new PartChildCollection<TextInline>(this);
		}

		public Collection<TextInline> Inlines { get; private set; }

		public String Url
		{
			get { return (String)GetValue(UrlProperty); }
			set { SetValue(UrlProperty, value); }
		}

		public FieldReference UrlField
		{
			get { return FieldReference.Get(this); }
			set { FieldReference.Set(this, value); }
		}

		public HyperlinkUrlSource UrlSource
		{
			get { return (HyperlinkUrlSource)GetValue(UrlSourceProperty); }
			set { SetValue(UrlSourceProperty, value); }
		}

		public String UrlVariable
		{
			get { return (String)GetValue(UrlVariableProperty); }
			set { SetValue(UrlVariableProperty, value); }
		}

		#region Overridden

		public override ReportElement Clone()
		{
			HyperlinkObject hyperlink = (HyperlinkObject)base.Clone();
			// The copy gets a new collection owned by itself, and each child is cloned, so the two
			// hyperlinks never share child inlines.
			hyperlink.Inlines = new PartChildCollection<TextInline>(hyperlink);
			foreach (TextInline inline in Inlines)
				hyperlink.Inlines.Add((TextInline)inline.Clone());
			return hyperlink;
		}

		FieldReference[] IReferenceFields.Fields
		{
			// UrlField is reported only while UrlSource is Field, so field collectors skip literal
			// or variable links. The setter takes only the first element, ignores an empty array
			// and does not check UrlSource.
			get { return UrlSource == HyperlinkUrlSource.Field ? new[] { UrlField } : new FieldReference[0]; }
			set { if (value.Length > 0) UrlField = value[0]; }
		}

		public String[] Variables
		{
			// This mirrors the field rule: UrlVariable is reported only while UrlSource is
			// Variable, and only the first element of an assigned array is used.
			get { return UrlSource == HyperlinkUrlSource.Variable ? new[] { UrlVariable } : new String[0]; }
			set { if (value.Length > 0) UrlVariable = value[0]; }
		}

		#endregion Overridden
	}
}

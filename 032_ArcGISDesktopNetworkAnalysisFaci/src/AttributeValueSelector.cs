/*
 * Picks the WPF data template that edits one circuit attribute value, so each field type gets a
 * suitable editor. The XAML that uses this selector fills the template properties, and any
 * template left unset comes back as null from SelectTemplate.
 */
using ArcGIS.Core.CIM;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal sealed class AttributeValueSelector : DataTemplateSelector
  {
    public DataTemplate Int16Template { get; set; }

    public DataTemplate Int32Template { get; set; }

    public DataTemplate Int64Template { get; set; }

    public DataTemplate FloatTemplate { get; set; }

    public DataTemplate DoubleTemplate { get; set; }

    public DataTemplate DateTemplate { get; set; }

    public DataTemplate GUIDTemplate { get; set; }

    public DataTemplate StringTemplate { get; set; }

    public DataTemplate ReadOnlyTemplate { get; set; }

    public DataTemplate ComboBoxTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      CircuitAttribute attr = item as CircuitAttribute;
      // Items that are not a CircuitAttribute, including null, fall back to the plain string
      // editor.
      if (attr is null) return StringTemplate;

      // A coded-value domain wins over the field type. For example, an integer field with a domain
      // gets the combo box, not the Int32 editor.
      if (attr.DomainCodedValues != null) return ComboBoxTemplate;

      switch (attr.FieldType)
      {
        case esriFieldType.esriFieldTypeSmallInteger: return Int16Template;

        case esriFieldType.esriFieldTypeInteger: return Int32Template;

        case esriFieldType.esriFieldTypeBigInteger: return Int64Template;

        case esriFieldType.esriFieldTypeSingle: return FloatTemplate;

        case esriFieldType.esriFieldTypeDouble: return DoubleTemplate;

        // All four date and time field kinds share one editor.
        case esriFieldType.esriFieldTypeDate:
        case esriFieldType.esriFieldTypeDateOnly:
        case esriFieldType.esriFieldTypeTimeOnly:
        case esriFieldType.esriFieldTypeTimestampOffset: return DateTemplate;

        case esriFieldType.esriFieldTypeGUID: return GUIDTemplate;

        case esriFieldType.esriFieldTypeBlob: return ReadOnlyTemplate;

        // Any field type not listed above, such as text, uses the string editor.
        default: return StringTemplate;
      }
    }
  }
}

/*
 * Holds a field's name, type and number formats for choosing a default or custom report text
 * format. Both constructors go through CreateItem, which keeps the given format as the original,
 * falls back to a default format for numeric or date fields, and for new count statistics sets an
 * override. NumberFormat returns that override, or the original when none is set.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
  /// <summary>
  /// Collects field details for a field so it can be used when assigning a default/custom format and report text format for a field
  /// </summary>
  internal class FieldFormatInfo
  {
    /// <summary>
    /// Override format; while null, NumberFormat falls back to OriginalNumberFormat.
    /// </summary>
    private CIMNumberFormat _newFormat = null;

    public FieldFormatInfo(FieldDescription fieldDescription, bool forNewCountStats = false)
    {
      if (fieldDescription == null)
        throw new System.ArgumentNullException(@"fieldDescription");

      CreateItem(fieldDescription.Name, fieldDescription.Type, fieldDescription.NumberFormat, forNewCountStats);
    }

    public FieldFormatInfo(string name, FieldType type, CIMNumberFormat format, bool forNewCountStats = false)
    {
      CreateItem(name, type, format, forNewCountStats);
    }

    internal void CreateItem(string name, FieldType type, CIMNumberFormat format, bool forNewCountStats = false)
    {
      Name = name;
      Type = type;

      OriginalNumberFormat = format;
      if (OriginalNumberFormat == null)
      {
        // Other field types, such as text, keep a null original format.
        if (Type.IsNumericField() || Type.IsAnyDateField())
          OriginalNumberFormat = ReportTextDialogViewModel.CreateDefaultNumericFormat(Type, false);
      }

      // The count default goes into the override, so OriginalNumberFormat still holds the field's
      // own format.
      if (forNewCountStats)
        NumberFormat = ReportTextDialogViewModel.CreateDefaultNumericFormat(Type, true);
    }

    public string Name { get; private set; }
    public FieldType Type { get; set; }
    public CIMNumberFormat NumberFormat
    {
      get
      {
        return _newFormat ?? OriginalNumberFormat;
      }
      // Assigning null clears the override, so the getter returns the original format again.
      set { _newFormat = value; }
    }

    public CIMNumberFormat OriginalNumberFormat { get; private set; }
  }
}

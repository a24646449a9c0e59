// Written for this repo from its callers (the first commit lacks it): a field's name and alias as the combo chart's
// series field list shows them (sorted by FieldAlias or FieldName, as FieldSettingsViewModel says).
namespace ArcGIS.Desktop.Charts.Controls
{
  internal class FieldNamePair
  {
    public FieldNamePair(string fieldName, string fieldAlias)
    {
      FieldName = fieldName;
      FieldAlias = fieldAlias;
    }

    public string FieldName { get; }

    public string FieldAlias { get; }
  }
}

/*
 * Value holder for one field's name, alias, CIM field type and whether it is editable.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal struct FieldInfo
  {
    public string Name;
    public string Alias;
    public esriFieldType FieldType;
    public bool IsEditable;
  }
}

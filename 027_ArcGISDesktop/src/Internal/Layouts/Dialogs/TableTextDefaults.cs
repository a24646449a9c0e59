/*
 * Pairs a map member with a field name; both are null in a default value.
 */
namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  internal struct TableTextDefaults
  {
    internal ArcGIS.Desktop.Mapping.MapMember mapMember;
    internal string fieldName;
  }
}

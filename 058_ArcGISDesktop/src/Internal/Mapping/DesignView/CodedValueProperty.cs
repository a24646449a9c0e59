/*
 * Which part of a coded value is meant: its Code or its Description.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  internal enum CodedValueProperty
  {
    Code,
    Description,
  }
}

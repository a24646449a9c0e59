/*
 * How georeferencing results are saved: Save, SaveToWorksapce or SaveAs.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Georeference
{
  internal enum ArcGISGeoreferencingSaveType
  {
    Save,
    SaveToWorksapce,
    SaveAs,
  }
}

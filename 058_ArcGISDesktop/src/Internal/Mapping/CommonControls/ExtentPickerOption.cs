/*
 * Two choices for an extent picker: all layers' extent, or custom.
 */
namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  internal enum ExtentPickerOption
  {
    ExtentFromAllLayers,
    CustomExtent
  }
}

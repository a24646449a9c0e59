/*
 * Option groups of a template, General through Products3D, valued 0 to 3.
 */
namespace ArcGIS.Desktop.Drone2Map.Project.Templates.OM
{
  internal enum TemplateOptionsTypeEnum
  {
    General,
    AdjustImages,
    Products2D,
    Products3D     
  }
}

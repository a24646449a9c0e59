/*
 * Product kinds of a template, with RGB at 0 and so the default.
 */
namespace ArcGIS.Desktop.Drone2Map.Project.Templates
{
  internal enum Drone2MapProductEnum
  {
    RGB,
    Multispectral,
    Thermal,
    Pansharpen,
    Panchromatic
  }
}

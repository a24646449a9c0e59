/*
 * Five find modes, numbered 0 to 4 in order; whole is the default zero value.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
  public enum findoptions        // define an enumerated type 
  {
    whole, any, begin, end, regularexpression
  }
}

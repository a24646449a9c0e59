using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// The control of a code block parameter (the field calculation tools' code block): multi-line text edited as gpText
  /// edits it. The field calculator control finds it among the parameters it depends on and follows its value.
  /// </summary>
  [ValueControlBase.gpControl("component/gpText.xaml")]
  internal class gpCodeBlockEdit : gpText
  {
  }
}

using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// The value control of encrypted strings: its view (gppassword.xaml) edits the value in a password box, which
  /// hands the text over when it loses the focus (LostKeybordFocusHandler).
  /// </summary>
  [gpControl("component/gppassword.xaml")]
  internal class gpPassword : ValueControlBase
  {
  }
}

using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Controls.EvaluateSite
{
  /// <summary>
  /// The date and time of day control's view model on the buffer page; its view holds no member
  /// that the page reads.
  /// </summary>
  internal class GpDateViewModel : PropertyChangedBase
  {
  }
}

using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View.Window
{
  /// <summary>
  /// The base of the part's dialog windows: a framework window.
  /// </summary>
  internal class WindowBase : ProWindow
  {
  }
}

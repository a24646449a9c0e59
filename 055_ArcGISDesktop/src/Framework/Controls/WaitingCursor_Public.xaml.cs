using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Framework.Controls
{
  /// <summary>
  /// A generic layout that can be used to display a waiting cursor. This control has a
  /// minimal API which allows it be integrated into many UIs.
  /// </summary>
  public class WaitingCursorControl : ArcGIS.Desktop.Internal.Framework.Controls.WaitingCursorControl
  {
  }
}

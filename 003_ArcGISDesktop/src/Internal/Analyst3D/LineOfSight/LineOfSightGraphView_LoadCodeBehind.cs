using System.Windows;
using System.Windows.Controls;

using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Analyst3D.LineOfSight
{
  /// <summary>
  /// Interaction logic for LineOfSightGraphView.xaml
  /// </summary>
  internal partial class LineOfSightGraphView : UserControl
  {

  }
}

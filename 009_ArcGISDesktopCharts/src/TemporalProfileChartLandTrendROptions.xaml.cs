/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent, which
 * builds the control from its XAML markup; the class holds no other logic or state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// Interaction logic for TemporalProfileChartLandTrendROptions.xaml
  /// </summary>
  public partial class TemporalProfileChartLandTrendROptions : UserControl
  {
    public TemporalProfileChartLandTrendROptions()
    {
      InitializeComponent();
    }
  }
}

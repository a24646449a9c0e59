/*
 * Code-behind for the WPF control that shows the report player menu; its constructor only loads
 * the paired XAML through InitializeComponent and adds no behaviour of its own.
 */
using QuaneniaSoftware.Windows.Controls;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Views;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Views
{
    /// <summary>
    /// Interaction logic for ReportPlayerMenuView.xaml
    /// </summary>
  internal partial class ReportPlayerMenuView : System.Windows.Controls.Control
  {
    public ReportPlayerMenuView()
    {
      InitializeComponent();
    }
  }
}

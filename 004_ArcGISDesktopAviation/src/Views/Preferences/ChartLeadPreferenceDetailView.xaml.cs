/*
 * Code-behind for a WPF preference user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Aviation.Views.Preferences
{
  /// <summary>
  /// Interaction logic for ChartLeadPreferenceDetailView.xaml
  /// </summary>
  public partial class ChartLeadPreferenceDetailView : UserControl
  {
    public ChartLeadPreferenceDetailView()
    {
      InitializeComponent();
    }
  }
}

using System.Windows.Controls;

namespace ArcGIS.Desktop.Aviation.Views.Preferences
{
  /// <summary>
  /// Interaction logic for ProcessRoutePreferenceDetailView.xaml
  /// </summary>
  public partial class ProcessRoutePreferenceDetailView : UserControl
  {
    /// <summary>
    /// Builds the control from its XAML; no other code-behind here.
    /// </summary>
    public ProcessRoutePreferenceDetailView()
    {
      InitializeComponent();
    }
  }
}

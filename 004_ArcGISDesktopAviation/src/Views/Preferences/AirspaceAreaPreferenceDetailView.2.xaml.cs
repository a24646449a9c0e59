using System.Windows.Controls;

namespace ArcGIS.Desktop.Aviation.Views.Preferences
{
  /// <summary>
  /// Interaction logic for AirspaceAreaPreferenceDetailView.xaml
  /// </summary>
  public partial class AirspaceAreaPreferenceDetailView : UserControl
  {
    /// <summary>
    /// Builds the control from its XAML; no other code-behind here.
    /// </summary>
    public AirspaceAreaPreferenceDetailView()
    {
      InitializeComponent();
    }
  }
}

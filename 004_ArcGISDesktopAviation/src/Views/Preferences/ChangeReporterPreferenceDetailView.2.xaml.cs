using System.Windows.Controls;

namespace ArcGIS.Desktop.Aviation.Views.Preferences
{
  /// <summary>
  /// Interaction logic for ChangeReporterPreferenceDetailView.xaml
  /// </summary>
  public partial class ChangeReporterPreferenceDetailView : UserControl
  {
    /// <summary>
    /// Builds the control from its XAML; no other code-behind here.
    /// </summary>
    public ChangeReporterPreferenceDetailView()
    {
      InitializeComponent();
    }
  }
}

using System.Windows.Controls;

namespace ArcGIS.Desktop.Aviation.Views.Preferences
{
  /// <summary>
  /// Interaction logic for PreferenceDetailPane.xaml
  /// </summary>
  public partial class PreferenceDetailPane : UserControl
  {
    /// <summary>
    /// Builds the control from its XAML; no other code-behind here.
    /// </summary>
    public PreferenceDetailPane()
    {
      InitializeComponent();
    }
  }
}

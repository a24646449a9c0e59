using System.Windows.Controls;

namespace ArcGIS.Desktop.Aviation.Views.Preferences
{
  /// <summary>
  /// Interaction logic for AbbreviateAnnotationPreferenceDetailView.xaml
  /// </summary>
  public partial class AbbreviateAnnotationPreferenceDetailView : UserControl
  {
    /// <summary>
    /// Builds the control from its XAML; no other code-behind here.
    /// </summary>
    public AbbreviateAnnotationPreferenceDetailView()
    {
      InitializeComponent();
    }
  }
}

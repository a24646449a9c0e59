using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
  /// <summary>
  /// Interaction logic for DeepLearningPackageView.xaml
  /// </summary>
  internal partial class DeepLearningPackageView : UserControl
  {
    public DeepLearningPackageView()
    {
      // Builds the controls declared in the XAML; named elements are null until then.
      InitializeComponent();
    }
  }
}

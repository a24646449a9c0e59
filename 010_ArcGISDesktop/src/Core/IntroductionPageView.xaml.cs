using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for IntroductionPageView.xaml
  /// </summary>
  internal partial class IntroductionPageView : UserControl
  {
    /// <summary>
    /// Holds only the Get Started and Cancel buttons, with no code-behind logic.
    /// </summary>
    public IntroductionPageView()
    {
      InitializeComponent();
    }
  }
}

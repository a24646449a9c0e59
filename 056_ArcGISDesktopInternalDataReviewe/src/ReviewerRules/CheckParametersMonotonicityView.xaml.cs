/*
 * Code-behind for a WPF user control whose constructor only builds the content defined in its
 * XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// Interaction logic for CheckParametersMonotonicityView.xaml
  /// </summary>
  internal partial class CheckParametersMonotonicityView : UserControl
  {
    public CheckParametersMonotonicityView()
    {
      InitializeComponent();
    }
  }
}

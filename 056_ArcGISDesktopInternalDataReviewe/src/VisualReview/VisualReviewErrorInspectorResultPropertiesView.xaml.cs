/*
 * Code-behind for the error inspector result properties view; the constructor only runs
 * InitializeComponent to build the control from its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
  /// <summary>
  /// Interaction logic for VisualReviewErrorInspectorResultPropertiesView.xaml
  /// </summary>
  internal partial class VisualReviewErrorInspectorResultPropertiesView : UserControl
  {
    public VisualReviewErrorInspectorResultPropertiesView()
    {
      InitializeComponent();
    }
  }
}

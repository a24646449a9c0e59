/*
 * Code-behind for the result properties view; the constructor only builds the control from its
 * XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
  /// <summary>
  /// Interaction logic for VisualReviewResultPropertiesView.xaml
  /// </summary>
  internal partial class VisualReviewResultPropertiesView : UserControl
  {
    public VisualReviewResultPropertiesView()
    {
      InitializeComponent();
    }
  }
}

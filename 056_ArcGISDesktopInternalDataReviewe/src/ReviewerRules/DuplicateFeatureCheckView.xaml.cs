/*
 * Code-behind for a WPF user control that only loads its XAML-defined content.
 */
using System.Windows.Controls;
namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal partial class DuplicateFeatureCheckView : UserControl
  {
    public DuplicateFeatureCheckView()
    {
      InitializeComponent();
    }
  }
}

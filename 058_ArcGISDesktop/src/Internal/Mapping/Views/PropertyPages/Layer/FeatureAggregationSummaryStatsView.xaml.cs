/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// Interaction logic for FeatureAggregationSummaryStatsView.xaml
  /// </summary>
  internal partial class FeatureAggregationSummaryStatsView : UserControl
  {
    internal FeatureAggregationSummaryStatsView()
    {
      InitializeComponent();
    }
  }
}

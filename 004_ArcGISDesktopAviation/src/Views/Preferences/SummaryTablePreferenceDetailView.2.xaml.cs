using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using ArcGIS.Desktop.Aviation.Models;

namespace ArcGIS.Desktop.Aviation.Views.Preferences
{
  /// <summary>
  /// Interaction logic for SummaryTablePreferenceDetailView.xaml
  /// </summary>
  public partial class SummaryTablePreferenceDetailView : UserControl
  {
    public SummaryTablePreferenceDetailView()
    {
      InitializeComponent();
    }
    /// <summary>
    /// Does nothing, so Accepted keeps its default and every item stays in the view.
    /// </summary>
    private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
    {
    }

    private void SelectedOnly(object sender, FilterEventArgs e)
    {
      // Keeps only checked items; every item must be a SelectableItem.
      e.Accepted = (e.Item as SelectableItem).IsChecked ? true : false;
    }

    private void UnSelectedOnly(object sender, FilterEventArgs e)
    {
      e.Accepted = !(e.Item as SelectableItem).IsChecked;
    }
  }
}

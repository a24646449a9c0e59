/*
 * Keeps the first column of the timeline tree list between 10% and 25% of the list's rendered
 * width. On load, a starting width outside that range is moved to the nearer bound. While a thumb
 * is dragged, each drag step adds the horizontal change to the column's current width and clamps
 * the result the same way.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Grids;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using QuaneniaSoftware.Windows.Extensions;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Views
{
  /// <summary>
  /// Interaction logic for TimelineDefaultView.xaml
  /// </summary>
  internal partial class TimelineDefaultView : UserControl
  {
    /// <summary>
    /// Both bounds are fractions of the tree list's ActualWidth and are shared by the load and drag
    /// handlers.
    /// </summary>
    private const double MinWidthPercentage = 0.1;
    private const double MaxWidthPercentage = 0.25;
    public TimelineDefaultView()
    {
      InitializeComponent();
    }

    private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
      var horizontalChange = e.HorizontalChange;
      var gridWidth = this.TimelineTreeListView.ActualWidth;
      var minWidth = gridWidth * MinWidthPercentage;
      var maxWidth = gridWidth * MaxWidthPercentage;

      // Example: a list 1000 wide gives bounds 100 and 250, so a 240-wide column dragged +30
      // reaches 270 and is clamped to 250.
      var newWidth = this.TimelineTreeListView.Columns[0].ActualWidth + horizontalChange;
      GridLength gridLength;

      if (newWidth < minWidth)
      {
        gridLength = new GridLength(minWidth);
      }
      else if (newWidth > maxWidth)
      {
        gridLength = new GridLength(maxWidth);
      }
      else
      {
        gridLength = new GridLength(newWidth);
      }

      TimelineTreeListView.Columns[0].Width = gridLength;
    }

    private void TreeListView_Loaded(object sender, RoutedEventArgs e)
    {
      var gridWidth = this.TimelineTreeListView.ActualWidth;
      var minWidth = gridWidth * MinWidthPercentage;
      var maxWidth = gridWidth * MaxWidthPercentage;
      // Unlike dragging, a width already inside the range is left as it is.
      var gridLength = this.TimelineTreeListView.Columns[0].ActualWidth;

      if (gridLength < minWidth)
      {
        TimelineTreeListView.Columns[0].Width = new GridLength(minWidth);
      }
      else if (gridLength > maxWidth)
      {
        TimelineTreeListView.Columns[0].Width = new GridLength(maxWidth);
      }
    }

  }
}

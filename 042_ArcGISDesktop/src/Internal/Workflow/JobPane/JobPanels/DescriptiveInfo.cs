/*
 * A user control that, once its grid has loaded, limits the description text's height to the rows
 * it occupies, so it cannot grow past them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
{
  /// <summary>
  /// Interaction logic for DescriptiveInfo.xaml
  /// </summary>
  internal partial class DescriptiveInfo : UserControl
  {
    public DescriptiveInfo()
    {
      InitializeComponent();
    }

    private void Grid_Loaded(object sender, RoutedEventArgs e)
    {
      try
      {
        Grid grid = sender as Grid;
        Thickness margin = DescriptionText.Margin;
        int startRow = Grid.GetRow(DescriptionText);
        int span = Grid.GetRowSpan(DescriptionText);

        // Returns without changing anything if the sender is not a Grid or has fewer rows than the
        // text's row span reaches.
        if (grid == null || grid.RowDefinitions == null || grid.RowDefinitions.Count < startRow + span)
        {
          return;
        }
        double height = 0;
        for (int i = 0; i < span; i++)
        {
          height += grid.RowDefinitions[startRow + i].ActualHeight;
        }
        // For example, spanned rows of 100 and 50 with a margin of 5 above and below give a
        // MaxHeight of 140.
        DescriptionText.MaxHeight = height - (margin.Top + margin.Bottom);
      }
      catch
      {
      }
    }
  }
}

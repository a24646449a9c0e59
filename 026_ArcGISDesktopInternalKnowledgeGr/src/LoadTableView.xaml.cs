/*
 * Sets up the control's split panes with fixed starting proportions and keeps the column-mapping
 * grid's MaxHeight within the room left in its expander. Resizing the grid or showing or hiding
 * the mismatch label both trigger the same recalculation.
 */
using ArcGIS.Desktop.KnowledgeGraph;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for LoadTableView.xaml
	/// </summary>
	public partial class LoadTableView : UserControl
	{
		public LoadTableView()
		{
			InitializeComponent();

			HelpSplitter.SetTargetComponents(0, 2, 70d, 30, false);

			EntitiesSplitter.SetTargetComponents(0, 2, 30, 70, false);
			PropertiesLeftRightSplitter.SetTargetComponents(0, 2, 30.0, 70.0, false);
			PropertiesDetailsTopBottomSplitter.SetTargetComponents(0, 2, 50, 50, false);
			PropertiesDetailsSelectionLeftRightSplitter.SetTargetComponents(0, 2, 50, 50, false);
			SpatialsSplitter.SetTargetComponents(0, 2, 50, 50, false);

			ProvenancesSplitter.SetTargetComponents(0, 2, 60, 40, false);

			ReviewRunSplitter.SetTargetComponents(0, 2, 40, 60, false);

			ColumnMappingsDataGrid.SizeChanged += ColumnMappingsDataGrid_SizeChanged;
			ColumnMismatchLabel.IsVisibleChanged += ColumnMismatchLabel_IsVisibleChanged;
		}

		private void ColumnMismatchLabel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			CalculateMaxHeight();
		}

		private void ColumnMappingsDataGrid_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			CalculateMaxHeight();
		}

		private void CalculateMaxHeight()
		{
			// Queued at Loaded priority rather than run inline, so ActualHeight reflects the
			// finished layout pass; a 300-high expander with the label hidden gives a MaxHeight of
			// 242.
			this.Dispatcher.InvokeAsync(() =>
			{
				if (ColumnMappingsDataGrid.IsVisible)
				{
					var maxHeight = ColumnMappingExpander.ActualHeight - 58; // the offset is derived from empirical measurements of heights of the Expander header, actionpane header, plus various top and bottom margins
					// A visible label also costs its height plus vertical margins, so a 20-high
					// label with 4 and 4 margins takes 28 more.
					if (ColumnMismatchLabel.IsVisible)
					{
						maxHeight -= ColumnMismatchLabel.ActualHeight
							+ ColumnMismatchLabel.Margin.Top + ColumnMismatchLabel.Margin.Bottom;
					}
					// A result of zero or less keeps the previous MaxHeight rather than applying a
					// non-positive cap.
					if (maxHeight > 0)
					{
						ColumnMappingsDataGrid.MaxHeight = maxHeight;
					}
				}
			},
			System.Windows.Threading.DispatcherPriority.Loaded);
		}
	}
}

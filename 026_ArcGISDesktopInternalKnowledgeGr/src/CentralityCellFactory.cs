/*
 * Customizes how a grid of centrality results is built. Each time the grid prepares a cell,
 * PrepareCell branches on the cell type: it numbers row headers and adds a selection strip,
 * records which column holds each measure by matching header caption text, and wires click and
 * hover handlers. The recorded column indexes are shared state: data-cell preparation uses them to
 * find the in-degree, out-degree and PageRank columns, falling back to fixed defaults while a
 * header is still unseen, and hover highlighting compares them with the hovered column. When the
 * view model's relationship interpretation is None, those three columns are disabled and show a
 * not-available message instead of bound values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Framework.Controls;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using C1.WPF.Core;
using C1.WPF.Grid;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class CentralityCellFactory : GridCellFactory, ISupportRowHeaderUpdate
	{
		/// <summary>
		/// Fallback column positions for the three interpretation-dependent measures, used by data
		/// cells while the matching header has not yet been prepared and its real column recorded.
		/// </summary>
		private const int DefaultInDegreeIndex = 3;
		private const int DefaultOutDegreeIndex = 4;
		private const int DefaultPageRankIndex = 6;

		/// <summary>
		/// Column indexes learned from header captions, with -1 meaning not seen yet; written in
		/// the column-header branch of PrepareCell and read when preparing data cells and when
		/// highlighting.
		/// </summary>
		private int _inDegreeIndex = -1;
		private int _outDegreeIndex = -1;
		private int _pageRankIndex = -1;

		private int _displayNameIndex = -1;
		private int _typeIndex = -1;
		private int _degreeIndex = -1;
		private int _eigenvectorIndex = -1;
		private int _betweennessIndex = -1;
		private int _closenessIndex = -1;
		private int _harmonicIndex = -1;

		public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell, Thickness internalBorders)
		{
			TextBlock textblock;
			Border border;

			// Base preparation runs first, so each branch below works on the cell as the base
			// class left it.
			base.PrepareCell(cellType, range, cell, internalBorders);

			if (cellType == GridCellType.RowHeader)
			{
				cell.MinWidth = 20;

				// The row header holds a centered row number and a 2-pixel strip on the right
				// edge, which is visible only while the row is selected.
				Grid panel = new();
				textblock = new();
				textblock.VerticalAlignment = VerticalAlignment.Center;
				textblock.HorizontalAlignment = HorizontalAlignment.Center;

				panel.Children.Add(textblock);

				border = new();
				border.VerticalAlignment = VerticalAlignment.Stretch;
				border.Width = 2;
				border.HorizontalAlignment = HorizontalAlignment.Right;
				border.Visibility = Visibility.Collapsed;

				// FindResource throws when the key is absent; the cast and null check only keep
				// the default background when the found resource is not a Brush.
				Brush b = cell.FindResource("Esri_Blue60a_Brush") as Brush;
				if (b != null)
					border.Background = b;

				panel.Children.Add(border);

				cell.Content = panel;
				// The row index in Tag lets UpdateRowHeader recompute the selection strip later
				// without the range.
				cell.Tag = range.Row;
				// Displayed numbers are 1-based, so row 0 shows "1"; a null selection counts as
				// not selected.
				Action a = new(() =>
				{
					textblock.Text = $"{range.Row + 1}";
					var containsRow = Grid.Selection?.ContainsRow(range.Row) ?? false;
					border.Visibility = containsRow ? Visibility.Visible : Visibility.Collapsed;
				});
				// Without this the number won't render in a new Project.
				textblock.Dispatcher.InvokeAsync(a, DispatcherPriority.Loaded);
			}
			else if (cellType == GridCellType.ColumnHeader)
			{
				cell.PreviewMouseDown += Header_PreviewMouseDown;
				FrameworkElement c = cell.Content;
				// Captions are read only when the content is a column header cell whose parent is
				// this cell view.
				if (c is GridColumnHeaderCell && c.Parent is GridCellView)
				{
					var grid = Utilities.VisualLogicalTreeHelper.FindVisualParent<ProFlexGrid>(cell);
					var caption = Utilities.VisualLogicalTreeHelper.FindVisualChild<TextBlock>(cell);

					if (grid != null)
					{
						CentralityViewModel vm = grid.DataContext as CentralityViewModel;
						if (vm != null)
						{
							if (caption != null)
							{
								// Columns are identified by comparing the displayed caption with
								// localized resource strings, so a reordered column is still
								// found; only the three interpretation-dependent measures also get
								// enabled or disabled header state.
								if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_InDegreeCaption)
								{
									_inDegreeIndex = range.Column;
									SetStateForColumnHeader(cell, caption, vm.RelationshipInterpretation, ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_InDegreeDisabledMessage);
								}

								if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_OutDegreeCaption)
								{
									_outDegreeIndex = range.Column;
									SetStateForColumnHeader(cell, caption, vm.RelationshipInterpretation, ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_OutDegreeDisabledMessage);
								}

								if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_PagerankCaption)
								{
									_pageRankIndex = range.Column;
									SetStateForColumnHeader(cell, caption, vm.RelationshipInterpretation, ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_PageRankDisabledMessage);
								}
								if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_DisplayName)
								{
									_displayNameIndex = range.Column;
								}
								if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_Typename)
								{
									_typeIndex = range.Column;
								}
								if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_DegreeCaption)
								{
									_degreeIndex = range.Column;
								}
								if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_EigenVectorCaption)
								{
									_eigenvectorIndex = range.Column;
								}
								if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_BetweennessCaption)
								{
									_betweennessIndex = range.Column;
								}
								if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_ClosenessCaption)
								{
									_closenessIndex = range.Column;
								}
								if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_HarmonicCaption)
								{
									_harmonicIndex = range.Column;
								}
							}
						}
					}
				}
			}
			else if (cellType == GridCellType.TopLeft)
			{
				// The top-left corner acts as a global selection toggle, handled in
				// Cell_PreviewMouseDown.
				cell.PreviewMouseDown += Cell_PreviewMouseDown;
				cell.ToolTip = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_ToggleGlobalSelectionTooltip;
			}
			else if (cellType == GridCellType.Cell)
			{
				// Data cells draw no selection fill; selected rows are shown by the strip in their
				// row header.
				cell.SelectedBrush = Brushes.Transparent;
				cell.MouseEnter += Cell_MouseEnter;
				cell.MouseLeave += Cell_MouseLeave;
				// SetHighlightingForCell casts this Tag back to read the cell's column.
				cell.Tag = new TableGridCellInfo(new GridCellRange(range.Row, range.Column));

				// Example: before the in-degree header is prepared, _inDegreeIndex is -1, so
				// column 3 is treated as in-degree; once the header is found at column 5, only
				// column 5 matches.
				if (_inDegreeIndex > 0 && range.Column == _inDegreeIndex
					|| _inDegreeIndex == -1 && range.Column == DefaultInDegreeIndex)
				{ 
					SetStateForCell(cell, "InDegree", "0.000000", ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_InDegreeNotAvailableCaption);
				}

				if (_outDegreeIndex > 0 && range.Column == _outDegreeIndex
					|| _outDegreeIndex == -1 && range.Column == DefaultOutDegreeIndex) 
				{ 
					SetStateForCell(cell, "OutDegree", "0.000000", ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_OutDegreeNotAvailableCaption);
				}

				if (_pageRankIndex > 0 && range.Column == _pageRankIndex
					|| _pageRankIndex == -1 && range.Column == DefaultPageRankIndex)
				{ 
					SetStateForCell(cell, "Pagerank", "0.000000", ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_PageRankNotAvailableCaption);
				}
			}
		}

		/// <summary>
		/// Marking the event handled keeps the grid's own mouse handling from running. Header
		/// column N maps to grid.Columns[N - 1], so a header at range column 2 sorts by
		/// Columns[1].SortMemberPath, and column 0 is ignored. The second sort argument is false
		/// while Shift is held and true otherwise.
		/// </summary>
		private void Header_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
			GridCellView cell = sender as GridCellView;
			if (cell != null)
			{
				if (cell.Range.Column > 0)
				{
					var grid = Utilities.VisualLogicalTreeHelper.FindVisualParent<ProFlexGrid>(cell);
					if (grid != null)
					{
						var vm = grid.DataContext as CentralityViewModel;
						if (vm != null)
						{
							var index = cell.Range.Column - 1;
							var sortMemberPath = grid.Columns[index].SortMemberPath;
							vm.PerformSortAsync(sortMemberPath, !KeyboardHelpers.IsShiftDown());
						}
					}
				}
			}
		}

		/// <summary>
		/// Refreshes only the selection strip, not the number; nothing happens when the header
		/// content lacks a TextBlock or Border or when Tag is not an int row index.
		/// </summary>
		public void UpdateRowHeader(GridCellView headerCell)
		{
			(TextBlock textblock, Border border) = FindRowHeaderElements(headerCell?.Content);
			if (textblock != null && border != null)
			{
				var rowIndex = headerCell?.Tag;
				if (rowIndex is int rowIndexInt)
				{
					var containsRow = Grid.Selection?.ContainsRow(rowIndexInt) ?? false;
					border.Visibility = containsRow ? Visibility.Visible : Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Hovering only counts on cells bound to a CentralityInfoModel; leaving such a cell clears
		/// the highlight.
		/// </summary>
		private void Cell_MouseEnter(object sender, MouseEventArgs e)
		{
			GridCellView cell = sender as GridCellView;
			if (cell?.Content.DataContext is CentralityInfoModel)
			{
				SetHighlightingForCell(cell);
			}
		}

		private void Cell_MouseLeave(object sender, MouseEventArgs e)
		{
			GridCellView cell = sender as GridCellView;
			if (cell?.Content.DataContext is CentralityInfoModel)
			{
				SetHighlightingForCell(null);
			}
		}

		/// <summary>
		/// Shift is checked before Control, so Shift+Control selects all; a plain click clears the
		/// selection.
		/// </summary>
		private void Cell_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
			GridCellView cell = sender as GridCellView;
			if (cell != null)
			{
				var grid = Utilities.VisualLogicalTreeHelper.FindVisualParent<ProFlexGrid>(cell);
				if (grid != null)
				{
					CentralityViewModel vm = grid.DataContext as CentralityViewModel;
					if (vm != null)
					{
						if (KeyboardHelpers.IsShiftDown())
						{
							vm.SelectAll();
							return;
						}
						if (KeyboardHelpers.IsControlDown())
						{
							vm.SwitchSelection();
							return;
						}
						vm.ClearSelection();
					}
				}
			}
		}

		/// <summary>
		/// A None interpretation disables the header and shows disabledMessage as its tooltip;
		/// ShowOnDisabled is needed because a disabled element otherwise shows no tooltip. Enabled
		/// captions are bold with the default text brush, disabled ones normal with the disabled
		/// brush; TryFindResource returns null for a missing key, which leaves the current
		/// foreground.
		/// </summary>
		private void SetStateForColumnHeader(GridCellView cell, TextBlock caption, RelationshipInterpretationType relationshipInterpretation, string disabledMessage)
		{
			cell.IsEnabled = relationshipInterpretation != RelationshipInterpretationType.None;
			cell.ToolTip = relationshipInterpretation == RelationshipInterpretationType.None ? disabledMessage : null;
			cell.FontWeight = FontWeights.Normal;
			ToolTipService.SetShowOnDisabled(cell, true);

			if (cell.IsEnabled)
			{
				caption.FontWeight = FontWeights.Bold;
				Brush brush = caption.TryFindResource("Esri_TextStyleDefaultBrush") as Brush;
				if (brush != null)
				{
					caption.Foreground = brush;
				}
			}
			else
			{
				caption.FontWeight = FontWeights.Normal;
				Brush brush = caption.TryFindResource("Esri_TextStyleDisabledBrush") as Brush;
				if (brush != null)
				{
					caption.Foreground = brush;
				}
			}
		}

		/// <summary>
		/// Every TextBlock in the cell is rebound to bindingName, but bindingFormat is applied only
		/// to those whose Tag is true; for example, a value of 0.5 shows as "0.500000" there and is
		/// unformatted in the others. With a None interpretation each TextBlock shows
		/// notAvailableMessage instead.
		/// </summary>
		private void SetStateForCell(GridCellView cell, string bindingName, string bindingFormat, string notAvailableMessage)
		{
			var grid = Utilities.VisualLogicalTreeHelper.FindVisualParent<ProFlexGrid>(cell);
			if (grid != null)
			{
				CentralityViewModel vm = grid.DataContext as CentralityViewModel;
				if (vm != null)
				{
					var textBlocks = Utilities.VisualLogicalTreeHelper.FindVisualChildren<TextBlock>(cell);
					foreach (var textBlock in textBlocks)
					{
						if (vm.RelationshipInterpretation != RelationshipInterpretationType.None)
						{
							Binding b = new(bindingName);
							if (textBlock.Tag is bool tagBool && tagBool)
							{
								b.StringFormat = bindingFormat;
							}
							else
							{
								b.StringFormat = string.Empty;
							}
							textBlock.SetBinding(TextBlock.TextProperty, b);
						}
						else
						{
							textBlock.Text = notAvailableMessage;
						}
					}

					var progressBarControl = Utilities.VisualLogicalTreeHelper.FindVisualChildByName<Border>(cell, "HistogramBorder", true);
					if (progressBarControl != null)
					{
						// Hidden rather than Collapsed keeps the histogram's layout space when it
						// is not shown.
						progressBarControl.Visibility = vm.RelationshipInterpretation != RelationshipInterpretationType.None ? Visibility.Visible : Visibility.Hidden;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first TextBlock and first Border found under the row header content, either
		/// of which may be null.
		/// </summary>
		private (TextBlock, Border) FindRowHeaderElements(FrameworkElement headerContent)
		{
			TextBlock textBlock = Utilities.VisualLogicalTreeHelper.FindVisualChild<TextBlock>(headerContent);
			Border border = Utilities.VisualLogicalTreeHelper.FindVisualChild<Border>(headerContent);
			return (textBlock, border);
		}

		/// <summary>
		/// Uses the factory's Grid rather than walking the visual tree. Each flag is true only when
		/// its recorded column equals the hovered column, so at most one measure is highlighted,
		/// and none when the column matches no recorded index. A null cell, or content not bound to
		/// a CentralityInfoModel, clears the current highlighted item.
		/// </summary>
		private void SetHighlightingForCell(GridCellView cell)
		{
			CentralityViewModel vm = Grid.DataContext as CentralityViewModel;
			if (vm != null)
			{
				if (cell != null)
				{
					CentralityInfoModel infoModel = cell.Content.DataContext as CentralityInfoModel;
					if (infoModel != null)
					{
						TableGridCellInfo rangeInfo = (TableGridCellInfo)cell.Tag;
						var column = rangeInfo.Range.Column;
						infoModel.IsDisplayNameHighlighted = _displayNameIndex == column;
						infoModel.IsTypeHighlighted = _typeIndex == column;
						infoModel.IsDegreeHighlighted = _degreeIndex == column;
						infoModel.IsInDegreeHighlighted = _inDegreeIndex == column;
						infoModel.IsOutDegreeHighlighted = _outDegreeIndex == column;
						infoModel.IsEigenvectorHighlighted = _eigenvectorIndex == column;
						infoModel.IsPageRankHighlighted = _pageRankIndex == column;
						infoModel.IsBetweennessHighlighted = _betweennessIndex == column;
						infoModel.IsClosenessHighlighted = _closenessIndex == column;
						infoModel.IsHarmonicHighlighted = _harmonicIndex == column;
						vm.CurrentHighlightedItem = infoModel;
						return;
					}
				}

				vm.CurrentHighlightedItem = null;
			}
		}
	}
}

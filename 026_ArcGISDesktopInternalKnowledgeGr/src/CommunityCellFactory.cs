/*
 * Customizes how a grid of community results is built, following the same per-cell-type dispatch
 * in PrepareCell. Row headers get a 1-based number and a selection strip, refreshed later by
 * UpdateRowHeader from the row index kept in Tag. Column headers only record which column holds
 * each field by matching caption text; those indexes drive hover highlighting, which flags the
 * hovered field on the bound CommunityInfoModel and makes it the view model's current highlighted
 * item. The top-left corner changes selection on click, and data cells in the first three columns
 * get a tooltip with the bound value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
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
	public class CommunityCellFactory : GridCellFactory, ISupportRowHeaderUpdate
	{
		/// <summary>
		/// Column indexes learned from header captions, with -1 until a header is matched; read
		/// only by SetHighlightingForCell.
		/// </summary>
		private int _partitionIndex = -1;
		private int _idIndex = -1;
		private int _entitiesCountIndex = -1;
		private int _entityNamesIndex = -1;
		private int _entityTypesIndex = -1;

		public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell, Thickness internalBorders)
		{
			TextBlock textblock;
			Border border;

			base.PrepareCell(cellType, range, cell, internalBorders);

			if (cellType == GridCellType.RowHeader)
			{
				cell.MinWidth = 20;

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

				// FindResource throws when the key is absent; the null check only covers a found
				// resource that is not a Brush.
				Brush b = cell.FindResource("Esri_Blue60a_Brush") as Brush;
				if (b != null)
					border.Background = b;

				panel.Children.Add(border);

				cell.Content = panel;
				// The row index in Tag lets UpdateRowHeader recompute the selection strip later.
				cell.Tag = range.Row;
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
				FrameworkElement c = cell.Content;
				if (c is GridColumnHeaderCell && c.Parent is GridCellView)
				{
					var grid = Utilities.VisualLogicalTreeHelper.FindVisualParent<ProFlexGrid>(cell);

					var caption = Utilities.VisualLogicalTreeHelper.FindVisualChild<TextBlock>(cell);

					if (caption != null)
					{
						// Each caption is compared with a localized resource string, so a column
						// is found by its displayed text rather than its position.
						if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_CommunitySolutionCaption)
						{
							_partitionIndex = range.Column;
						}

						if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_CommunityCommunityCaption)
						{
							_idIndex = range.Column;
						}

						if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_CommunityEntitiesCountCaption)
						{
							_entitiesCountIndex = range.Column;
						}

						if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_CommunityEntityCaption)
						{
							_entityNamesIndex = range.Column;
						}

						if (caption.Text == ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_CommunityTypeCaption)
						{
							_entityTypesIndex = range.Column;
						}
					}
				}
			}
			else if (cellType == GridCellType.TopLeft)
			{
				// Clicking the top-left corner toggles selection through Cell_PreviewMouseDown.
				cell.PreviewMouseDown += Cell_PreviewMouseDown;
				cell.ToolTip = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Lch_ToggleGlobalSelectionTooltip;
			}
			else if (cellType == GridCellType.Cell)
			{
				// Data cells draw no selection fill; selected rows are shown by the row header
				// strip instead.
				cell.SelectedBrush = Brushes.Transparent;
				cell.MouseEnter += Cell_MouseEnter;
				cell.MouseLeave += Cell_MouseLeave;
				cell.Tag = new TableGridCellInfo(new GridCellRange(range.Row, range.Column));

				// Tooltip
				switch (range.Column)
				{
					// Tooltips use fixed positions 0 to 2 rather than the recorded indexes, and
					// show the partition, id or entity count as text; cells whose content is not
					// bound to a CommunityInfoModel, and all other columns, get no tooltip here.
					case 0:
					case 1:
					case 2:
						if (cell.Content.DataContext is CommunityInfoModel infoModel)
						{
							string tooltipText = string.Empty;
							switch (range.Column)
							{
								case 0:
									tooltipText = $"{infoModel.Partition}";
									break;

								case 1:
									tooltipText = $"{infoModel.Id}";
									break;

								case 2:
									tooltipText = $"{infoModel.EntitiesCount}";
									break;
							}

							cell.ToolTip = tooltipText;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Refreshes only the selection strip; nothing happens when the elements are missing or Tag
		/// is not an int.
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
		/// Only cells bound to a CommunityInfoModel take part in highlighting; leaving one clears
		/// it.
		/// </summary>
		private void Cell_MouseEnter(object sender, MouseEventArgs e)
		{
			GridCellView cell = sender as GridCellView;
			if (cell?.Content.DataContext is CommunityInfoModel)
			{
				SetHighlightingForCell(cell);
			}
		}

		private void Cell_MouseLeave(object sender, MouseEventArgs e)
		{
			GridCellView cell = sender as GridCellView;
			if (cell?.Content.DataContext is CommunityInfoModel)
			{
				SetHighlightingForCell(null);
			}
		}

		/// <summary>
		/// Shift is checked first, so Shift+Control selects all; Control alone switches the
		/// selection and a plain click clears it.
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
					CommunityViewModel vm = grid.DataContext as CommunityViewModel;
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
		/// Returns the first TextBlock and first Border under the header content, either of which
		/// may be null.
		/// </summary>
		private (TextBlock, Border) FindRowHeaderElements(FrameworkElement headerContent)
		{
			TextBlock textBlock = Utilities.VisualLogicalTreeHelper.FindVisualChild<TextBlock>(headerContent);
			Border border = Utilities.VisualLogicalTreeHelper.FindVisualChild<Border>(headerContent);
			return (textBlock, border);
		}

		/// <summary>
		/// Each flag is true only when its recorded column equals the hovered column, so at most
		/// one field is highlighted. A null cell or unbound content sets the current highlighted
		/// item to null.
		/// </summary>
		private void SetHighlightingForCell(GridCellView cell)
		{
			CommunityViewModel vm = Grid.DataContext as CommunityViewModel;
			if (vm != null)
			{
				if (cell != null)
				{
					CommunityInfoModel infoModel = cell.Content.DataContext as CommunityInfoModel;
					if (infoModel != null)
					{
						TableGridCellInfo rangeInfo = (TableGridCellInfo)cell.Tag;
						var column = rangeInfo.Range.Column;
						infoModel.IsPartitionHighlighted = _partitionIndex == column;
						infoModel.IsIdHighlighted = _idIndex == column;
						infoModel.IsEntitiesCountHighlighted = _entitiesCountIndex == column;
						infoModel.IsEntityNamesHighlighted = _entityNamesIndex == column;
						infoModel.IsEntityTypesHighlighted = _entityTypesIndex == column;
						vm.CurrentHighlightedItem = infoModel;
						return;
					}
				}

				vm.CurrentHighlightedItem = null;
			}
		}
	}
}

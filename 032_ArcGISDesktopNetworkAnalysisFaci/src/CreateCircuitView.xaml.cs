using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Tools;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	internal partial class CreateCircuitView : UserControl
	{
		private const double SectionCircleDiameter = 30.0;
		private readonly Brush _circuitSectionBrush = Brushes.Black;
		/// <summary>
		/// Stays zero until the canvas first loads with a size. Other handlers use a value above
		/// zero to mean links can be drawn.
		/// </summary>
		private double _originalSectionOrderCanvasHeight;
		/// <summary>
		/// isStartPoint is true when the dragged circle is the line's source.
		/// </summary>
		private readonly List<(DirectedLine directedLine, bool isStartPoint)> _draggedLines = new List<(DirectedLine, bool)>();
		/// <summary>
		/// Key is the source circle of each link and every ConnectedEdgeInfo holds the target
		/// circle. Its DirectedLine stays null while links are recorded before the canvas has
		/// loaded, until SectionOrderCanvas_Loaded draws them.
		/// </summary>
		private readonly Dictionary<Border, List<ConnectedEdgeInfo>> _borderToConnectedEdgesLookup = new Dictionary<Border, List<ConnectedEdgeInfo>>();
		private double _left, _top;
		private bool _isDragging = false, _isCreatingEdge;
		private Point _startPoint;
		private IInputElement _previouslyKeyboardFocusedElement;
		private Border _fromSectionBorder;

		public CreateCircuitView()
		{
			InitializeComponent();
			DataContextChanged += CreateCircuitView_DataContextChanged;
			ResetLeftAndTopPositions();
		}

		/// <summary>
		/// Detaching from the old view model stops its collection and events from changing this
		/// canvas.
		/// </summary>
		private void CreateCircuitView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is CreateCircuitViewModel oldViewModel)
			{
				oldViewModel.AcceptedCircuitSections.CollectionChanged -= AcceptedCircuitSections_CollectionChanged;
				oldViewModel.UpdatedSectionOrderForModifyEvent -= ViewModel_UpdatedSectionOrderForModifyEvent;
				oldViewModel.ClearSectionOrderEvent -= ViewModel_ClearSectionOrderEvent;
			}
			if (e.NewValue is CreateCircuitViewModel newViewModel)
			{
				newViewModel.AcceptedCircuitSections.CollectionChanged += AcceptedCircuitSections_CollectionChanged;
				newViewModel.UpdatedSectionOrderForModifyEvent += ViewModel_UpdatedSectionOrderForModifyEvent;
				newViewModel.ClearSectionOrderEvent += ViewModel_ClearSectionOrderEvent;
			}
		}

		//Workaround for the issue where completing an Edit causes the ScrollViewer to scroll down to
		//the top (unwanted user experience) or the bottom(something we can do more for).
		private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (!(sender is ScrollViewer scrollViewer))
				return;

			// When the pointer is over a list box, the event is left unhandled so that the list
			// box scrolls itself.
			if (CircuitsListBox.IsVisible && SubcircuitsListBox.IsVisible)
			{
				//Prevent panning If hovering over the circuit or subcircuit ListBoxes.
				if (VisualTreeHelper.HitTest(
						CircuitsListBox,
						Mouse.GetPosition(CircuitsListBox)) is not null)
				{
					return;
				}
				if (VisualTreeHelper.HitTest(
						SubcircuitsListBox,
						Mouse.GetPosition(SubcircuitsListBox)) is not null)
				{
					return;
				}
			}

			// Delta is positive when the wheel turns away from the user, so subtracting it scrolls
			// up. Handling the event stops the grid inside from scrolling as well.
			scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
			e.Handled = true;
		}

		private void Grid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
		{
			NAFacilityUtil.FocusTextBox(e.EditingElement);
		}

		private async void SubcircuitsGrid_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			//Typically when there's about 50-100 items in the grid and the user scrolls down to a new subcircuit item, when
			//editing the grid cell on the new item it's able to save what its context is but normally does not visually update
			//the text field with the emboldened edited text.
			//Strange behavior but setting/resetting the edit cell when the row is loaded works well.
			if (e.Row is not null && e.Row.Item is Subcircuit { IsNewSubcircuit: true })
			{
				// Yielding lets LoadingRow finish before the row is selected and put into edit
				// mode.
				await Task.Yield();
				SubcircuitsGrid.SelectedItem = e.Row.Item;
				SubcircuitsGrid.CurrentCell = new DataGridCellInfo(e.Row.Item, SubcircuitsGrid.Columns[0]);
				SubcircuitsGrid.BeginEdit();
			}
		}

		//While focus is in the ComboBox, the user has to click on the ComboBox twice to reveal the drop down.
		//This fixes that user experience issue.
		private void ComboBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (!(sender is ComboBox comboBox))
				return;

			if (comboBox.IsDropDownOpen)
				return;

			// The drop-down is opened here and the click is handled, so the ComboBox does not
			// toggle it shut again.
			comboBox.IsDropDownOpen = true;
			e.Handled = true;
		}

		public event UpdatedCircuitSections UpdatedCircuitSectionsEvent;

		//Updates the SectionOrderCanvas in response to changes in the AcceptedCircuitSections collection.
		private void AcceptedCircuitSections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (!(sender is System.Collections.ObjectModel.ObservableCollection<CircuitSection> circuitSections))
				return;

			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				// Only single-item adds are mirrored on the canvas. Adds of several items at once
				// are ignored.
				if (e.NewItems is null || e.NewItems.Count != 1 || !(e.NewItems[0] is CircuitSection newCircuitSection))
					return;

				var border = CreateCircuitSectionBorder(newCircuitSection);
				SectionOrderCanvas.Children.Add(border);

				// Before the canvas has a size, the circle is added unpositioned.
				// SectionOrderCanvas_Loaded places every circle later.
				if (SectionOrderCanvas.ActualHeight > 0 && SectionOrderCanvas.ActualWidth > 0)
				{
					// Clamps for a canvas whose size no longer fits the stored position. The top
					// is pulled back to 60 above the bottom edge, and the row wraps only while
					// another row still fits.
					if (_top + SectionCircleDiameter >= SectionOrderCanvas.ActualHeight)
					{
						_top = SectionOrderCanvas.ActualHeight - 60;
					}
					if ((_left + SectionCircleDiameter >= SectionOrderCanvas.ActualWidth) && (_top + (SectionCircleDiameter * 3) < SectionOrderCanvas.ActualHeight))
					{
						_left = SectionCircleDiameter;
						_top += 60;
					}
					Canvas.SetLeft(border, _left);
					Canvas.SetTop(border, _top);
					UpdateLeftAndTopPositions();
				}

				// A link needs two circles, so the button is enabled from the second section
				// onward.
				if (circuitSections.Count > 1)
				{
					CreateEdgeButton.IsEnabled = true;
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				if (e.OldItems is null || e.OldItems.Count != 1 || !(e.OldItems[0] is CircuitSection removedCS))
					return;

				//Locate the UI border representing the CircuitSection to be removed.
				Border removedBorder = null;
				// Matched by SectionID rather than by reference, so a different CircuitSection
				// instance with the same ID still finds its circle.
				foreach (var border in SectionOrderCanvas.Children.OfType<Border>())
				{
					if (border.DataContext is CircuitSection cs)
					{
						if (cs.SectionID == removedCS.SectionID)
						{
							removedBorder = border;
							break;
						}
					}
				}

				if (removedBorder is null)
				{
					Trace.WriteLine($"Unable to locate the UI circle for the removed circuit section with ID {removedCS.SectionID}");
					return;
				}

				//Remove all connected directed lines
				Border borderToRemove = null;
				foreach (var kvp in _borderToConnectedEdgesLookup)
				{
					if (kvp.Key == removedBorder)
					{
						borderToRemove = kvp.Key;
						foreach (var connectedEdge in kvp.Value)
						{
							SectionOrderCanvas.Children.Remove(connectedEdge.DirectedLine);
						}
					}
					else
					{
						// Iterates backwards so that RemoveAt does not shift the entries still to
						// be visited.
						for (int i = kvp.Value.Count - 1; i > -1; i--)
						{
							if (kvp.Value[i].ConnectedCircuitSectionCircle == removedBorder)
							{
								SectionOrderCanvas.Children.Remove(kvp.Value[i].DirectedLine);
								kvp.Value.RemoveAt(i);
							}
						}
					}
				}

				// The removed circle's own entry is dropped after the loop, outside the
				// enumeration of the dictionary.
				if (borderToRemove is not null)
				{
					_borderToConnectedEdgesLookup.Remove(borderToRemove);
				}

				//Remove the circle representing the circuit section.
				SectionOrderCanvas.Children.Remove(removedBorder);

				if (circuitSections.Count < 2)
				{
					CreateEdgeButton.IsEnabled = false;
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				//Reset all UI visuals
				ResetLeftAndTopPositions();
				for (int i = SectionOrderCanvas.Children.Count - 1; i > 0; i--)//Skip index 0, that's the Create Edge button.
				{
					if (!(SectionOrderCanvas.Children[i] is Button))
					{
						SectionOrderCanvas.Children.RemoveAt(i);
					}
				}
				_isCreatingEdge = false;
				_fromSectionBorder = null;
				_draggedLines.Clear();
				_borderToConnectedEdgesLookup.Clear();
				_isDragging = false;
				SectionOrderCanvas.Cursor = Cursors.Arrow;

				//Clear any dangling button states.
				CreateEdgeButton.IsEnabled = false;
			}	
		}

		//Originally the SectionOrderCanvas height is 0.  Visible upon Loading.
		//Gather all the positions and draw all of the DirectedLines.
		private void SectionOrderCanvas_Loaded(object sender, RoutedEventArgs e)
		{
			// Runs only once. Once a height is recorded, later Loaded events do not lay the
			// circles out again. A zero-size canvas is skipped and retried on the next Loaded.
			if (_originalSectionOrderCanvasHeight > 0)
				return;

			if (SectionOrderCanvas.ActualHeight == 0 || SectionOrderCanvas.ActualWidth == 0)
				return;

			_originalSectionOrderCanvasHeight = SectionOrderCanvas.ActualHeight;

			foreach (var childBorder in SectionOrderCanvas.Children.OfType<Border>())
			{
				Canvas.SetLeft(childBorder, _left);
				Canvas.SetTop(childBorder, _top);
				UpdateLeftAndTopPositions();
			}

			foreach (var kvp in _borderToConnectedEdgesLookup)
			{
				if (kvp.Value.Count != 0)
				{
					foreach (var connectedEdgeKVP in kvp.Value)
					{
						var directedLine = CreateSectionOrderEdge(kvp.Key, connectedEdgeKVP.ConnectedCircuitSectionCircle);
						connectedEdgeKVP.UpdateDirectedLine(directedLine);
					}
				}
			}
		}

		//Resets the left/top to their original starting positions.
		private void ResetLeftAndTopPositions()
		{
			_left = SectionCircleDiameter;
			_top = 54.0;
		}

		//From the perspective of where the user places a new circuit section, assume that the previous Border is
		//  left = _left - SectionCircleDiameter * 2.0
		//  top  = _top  - SectionCircleDiameter * 2.0
		private void UpdateLeftAndTopPositions()
		{
			// Circles are placed on a 60-unit grid starting at (30, 54). On a 300-wide canvas the
			// lefts are 30, 90, 150 and 210. At 210, 210 + 90 >= 300 wraps to left 30 and top 114.
			// When the next row would not fit, neither value changes, so later circles share the
			// last position.
			if (_left + (SectionCircleDiameter * 3.0) >= SectionOrderCanvas.ActualWidth)
			{
				//Exit if it exceeds the height of the SectionOrderCanvas
				if (_top + (SectionCircleDiameter * 3.0) >= SectionOrderCanvas.ActualHeight)
					return;

				_left = SectionCircleDiameter;
				_top += SectionCircleDiameter * 2.0;
			}
			else
			{
				_left += SectionCircleDiameter * 2.0;
			}
		}

		private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (!(sender is Border border) || !(border.DataContext is CircuitSection circuitSection) || !(e.Source is UIElement))
				return;

			//Whether it's the first or second CircuitSection circle the user has clicked on, continue.
			if (_isCreatingEdge)
			{
				//First CircuitSection circle that's been clicked on the canvas.
				if (_fromSectionBorder is null)
				{
					// The first click only records the source circle. The link is created on the
					// second click, on a different circle.
					_fromSectionBorder = border;
					return;
				}

				//Clicking the same starting point on a different circle is not an option.
				if (_fromSectionBorder == border)
					return;

				if (!(_fromSectionBorder.DataContext is CircuitSection fromCircuitSection))
					return;

				//Exit if the user is attempting to create an edge that's already existed from a prior edit session.
				foreach (var kvp in _borderToConnectedEdgesLookup)
				{
					if (kvp.Key == _fromSectionBorder)
					{
						bool foundConnection = false;
						foreach (var edgeTuple in kvp.Value)
						{
							if (edgeTuple.ConnectedCircuitSectionCircle == border)
							{
								foundConnection = true;
								break;
							}
						}
						if (foundConnection)
							return;
					}

					if (kvp.Key == border)
					{
						bool foundConnection = false;
						foreach (var edgeTuple in kvp.Value)
						{
							if (edgeTuple.ConnectedCircuitSectionCircle == _fromSectionBorder)
							{
								foundConnection = true;
								break;
							}
						}
						if (foundConnection)
							return;
					}
				}

				var directedLine = CreateSectionOrderEdge(_fromSectionBorder, border);
				if (_borderToConnectedEdgesLookup.TryGetValue(_fromSectionBorder, out var list))
				{
					list.Add(new ConnectedEdgeInfo(directedLine, border));
				}
				else
				{
					_borderToConnectedEdgesLookup.Add(_fromSectionBorder, new List<ConnectedEdgeInfo>(1) { new ConnectedEdgeInfo(directedLine, border) });
				}

				//Update view model data for the circuit section order
				UpdatedCircuitSectionsEvent?.Invoke(this, new UpdatedCircuitSectionsEventArgs(fromCircuitSection.SectionID, circuitSection.SectionID, true));

				//Reset all non-mouse-enter-mouse-leave or CircuitSection mouse-down-mouse-up event handler functionality
				_fromSectionBorder = null;
				_isCreatingEdge = false;
				SectionOrderCanvas.Cursor = Cursors.Arrow;
				CreateEdgeButton.IsEnabled = true;
			}
			else//This is the beginning of a drag operation. Capture and track everything involved in the drag.
			{
				_isDragging = true;
				_startPoint = e.GetPosition(SectionOrderCanvas);

				// Links that leave this circle get their start point moved (true). Links that
				// arrive at it get their end point moved (false).
				foreach (var kvp in _borderToConnectedEdgesLookup)
				{
					if (kvp.Key == border)
					{
						foreach (var edges in kvp.Value)
						{
							_draggedLines.Add((edges.DirectedLine, true));
						}
					}
					else
					{
						foreach (var edges in kvp.Value)
						{
							if (edges.ConnectedCircuitSectionCircle == border)
							{
								_draggedLines.Add((edges.DirectedLine, false));
							}
						}
					}
				}

				// Capture keeps MouseMove and MouseLeftButtonUp arriving at this circle when the
				// cursor moves faster than the circle and leaves it.
				border.CaptureMouse();
			}
		}

		private void Border_MouseMove(object sender, MouseEventArgs e)
		{
			if (!_isDragging || !(sender is Border border))
				return;

			Point newPoint = e.GetPosition(SectionOrderCanvas);
			double deltaX = newPoint.X - _startPoint.X;
			double deltaY = newPoint.Y - _startPoint.Y;

			var newLeft = Canvas.GetLeft(border) + deltaX;
			var newTop = Canvas.GetTop(border) + deltaY;

			// A move is applied only if the whole circle stays inside the canvas. Otherwise
			// _startPoint is kept, so the next delta is measured from the last accepted position.
			if (newLeft >= 0 && newLeft + border.RenderSize.Width <= SectionOrderCanvas.ActualWidth)
			{
				if (newTop >= 0 && newTop + border.RenderSize.Height <= SectionOrderCanvas.ActualHeight)
				{
					Canvas.SetLeft(border, newLeft);
					Canvas.SetTop(border, newTop);

					if (_draggedLines.Count > 0)
					{
						// Line ends sit on the circle centre, 15 units in from the top-left
						// corner.
						var adjustLeft = newLeft + (SectionCircleDiameter / 2);
						var adjustTop = newTop + (SectionCircleDiameter / 2);

						foreach (var line in _draggedLines)
						{
							if (line.isStartPoint)
							{
								line.directedLine.Recalculate(adjustLeft, adjustTop, line.directedLine.EndPoint.X, line.directedLine.EndPoint.Y);
							}
							else
							{
								line.directedLine.Recalculate(line.directedLine.StartPoint.X, line.directedLine.StartPoint.Y, adjustLeft, adjustTop);
							}
						}
					}

					_startPoint = newPoint;
				}
			}
		}

		private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (!_isDragging || !(sender is Border border))
				return;

			//Clear out all data
			_draggedLines.Clear();
			_isDragging = false;
			border.ReleaseMouseCapture();
		}

		//User has clicked the button to begin defining an edge from one circle to another.
		private void EdgeButton_Click(object sender, RoutedEventArgs e)
		{
			_isCreatingEdge = true;
			SectionOrderCanvas.Cursor = Cursors.Cross;
			CreateEdgeButton.IsEnabled = false;
		}

		private DirectedLine CreateSectionOrderEdge(Border fromBorder, Border toBorder)
		{
			//Half of the SectionCircleDiameter added, because that shifts the starting point and ending points to
			//the middle of the circle.
			var left = Canvas.GetLeft(fromBorder) + (SectionCircleDiameter / 2);
			var top = Canvas.GetTop(fromBorder) + (SectionCircleDiameter / 2);
			var toLeft = Canvas.GetLeft(toBorder) + (SectionCircleDiameter / 2);
			var toTop = Canvas.GetTop(toBorder) + (SectionCircleDiameter / 2);

			var newLine = new DirectedLine(left, top, toLeft, toTop);
			newLine.MouseEnter += DirectedLine_MouseEnter;
			newLine.MouseLeave += DirectedLine_MouseLeave;
			MenuItem removeItem = new MenuItem()
			{ 
				Header = ContextMenuRes.Remove
			};
			removeItem.Click += RemoveItem_Click;
			var contextMenu = new ContextMenu();
			contextMenu.Items.Add(removeItem);
			newLine.ContextMenu = contextMenu;
			// Keeps lines drawn beneath the circles, so clicks where they overlap reach the
			// circle.
			Canvas.SetZIndex(newLine, -1);
			SectionOrderCanvas.Children.Add(newLine);
			return newLine;
		}

		private void DirectedLine_MouseEnter(object sender, MouseEventArgs e)
		{
			if (!(sender is DirectedLine))
				return;

			SectionOrderCanvas.Cursor = Cursors.Hand;
		}

		private void DirectedLine_MouseLeave(object sender, MouseEventArgs e)
		{
			if (!(sender is DirectedLine))
				return;

			if (_isCreatingEdge)
			{
				SectionOrderCanvas.Cursor = Cursors.Cross;
			}
			else
			{
				SectionOrderCanvas.Cursor = Cursors.Arrow;
			}
		}

		private Border CreateCircuitSectionBorder(CircuitSection circuitSection)
		{
			var textBlock = new TextBlock()
			{
				VerticalAlignment = VerticalAlignment.Center,
				HorizontalAlignment = HorizontalAlignment.Center,
				Foreground = Brushes.White
			};
			textBlock.SetBinding(TextBlock.TextProperty, new Binding("SectionID"));
			var newBorder = new Border
			{
				DataContext = circuitSection,
				Height = SectionCircleDiameter,
				Width = SectionCircleDiameter,
				CornerRadius = new CornerRadius(SectionCircleDiameter * 1.5),
				Background = _circuitSectionBrush,
				Child = textBlock
			};
			newBorder.MouseLeftButtonDown += Border_MouseLeftButtonDown;
			newBorder.MouseMove += Border_MouseMove;
			newBorder.MouseLeftButtonUp += Border_MouseLeftButtonUp;
			return newBorder;
		}

		private void RemoveItem_Click(object sender, RoutedEventArgs e)
		{
			if (!(sender is MenuItem sendingMenuItem)
				|| !(sendingMenuItem.Parent is ContextMenu contextMenu)
				|| !(contextMenu.PlacementTarget is DirectedLine clickedLineInstance))
				return;

			foreach (var kvp in _borderToConnectedEdgesLookup)
			{
				foreach (var connectedEdgeInfo in kvp.Value)
				{
					if (connectedEdgeInfo.DirectedLine == clickedLineInstance)
					{
						if (kvp.Key.DataContext is CircuitSection fromCircuitSection
							&& connectedEdgeInfo.ConnectedCircuitSectionCircle.DataContext is CircuitSection toCircuitSection)
						{
							//Update view model data for the circuit section order
							UpdatedCircuitSectionsEvent?.Invoke(this, new UpdatedCircuitSectionsEventArgs(fromCircuitSection.SectionID, toCircuitSection.SectionID, false));

							//All righty then, remove this line.
							SectionOrderCanvas.Children.Remove(clickedLineInstance);
							// The last link of a source removes the whole entry, so no empty list
							// remains. Returning right away matters because the collections being
							// iterated have just changed.
							if (kvp.Value.Count == 1)
							{
								_borderToConnectedEdgesLookup.Remove(kvp.Key);
							}
							else
							{
								kvp.Value.Remove(connectedEdgeInfo);
							}
							return;
						}
					}
				}
			}
		}

		//Iterate over the SectionOrderCanvas.  Remove all Directed Lines and the connected edge info lists.
		private void ViewModel_ClearSectionOrderEvent(object sender, EventArgs e)
		{
			// Iterates backwards because RemoveAt shifts the higher indices.
			for (int i = SectionOrderCanvas.Children.Count - 1; i > -1; i--)
			{
				if (SectionOrderCanvas.Children[i] is DirectedLine directedLine)
				{
					SectionOrderCanvas.Children.RemoveAt(i);
					foreach (var kvp in _borderToConnectedEdgesLookup)
					{
						foreach (var connectedEdge in kvp.Value)
						{
							if (connectedEdge.DirectedLine == directedLine)
							{
								// Same rule as RemoveItem_Click: no empty lists are left in the
								// lookup. The break leaves the inner list right after it has been
								// changed.
								if (kvp.Value.Count == 1)
								{
									_borderToConnectedEdgesLookup.Remove(kvp.Key);
								}
								else
								{
									kvp.Value.Remove(connectedEdge);
								}
								break;
							}
						}
					}
				}
			}
		}

		//User keyboard hotkey functionality
		private void SectionOrderCanvas_MouseEnter(object sender, MouseEventArgs e)
		{
			if (!(sender is Canvas canvas))
				return;

			// Skipping the canvas itself keeps the saved element pointing at what had focus before
			// the pointer entered.
			if (Keyboard.FocusedElement != canvas)
			{
				_previouslyKeyboardFocusedElement = Keyboard.FocusedElement;
			}

			// The canvas takes keyboard focus on hover so that Escape reaches
			// SectionOrderCanvas_KeyDown.
			Keyboard.Focus(canvas);
		}
		
		//User keyboard hotkey functionality
		private void SectionOrderCanvas_MouseLeave(object sender, MouseEventArgs e)
		{
			if (_previouslyKeyboardFocusedElement is not null)
			{
				Keyboard.Focus(_previouslyKeyboardFocusedElement);
				_previouslyKeyboardFocusedElement = null;
			}
			else
			{
				Keyboard.ClearFocus();
			}
		}

		//User keyboard hotkey functionality
		private void SectionOrderCanvas_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape only cancels a pending link. It does nothing otherwise.
			if (!_isCreatingEdge || e.Key != Key.Escape)
				return;

			_isCreatingEdge = false;
			SectionOrderCanvas.Cursor = Cursors.Arrow;
			CreateEdgeButton.IsEnabled = true;
			_fromSectionBorder = null;
			e.Handled = true;
		}

		//View model processed click on the Modify Active Circuit button.  UI all fresh, draw the sort order to review.
		private void ViewModel_UpdatedSectionOrderForModifyEvent(object sender, UpdatedSectionOrderForModifyEventArgs args)
		{
			if (args.SectionOrderDictionary is null)
				return;

			IEnumerable<Border> borders = SectionOrderCanvas.Children.OfType<Border>();
			Dictionary<int, Border> constantTimeLookup = new Dictionary<int, Border>();
			foreach (var border in borders)
			{
				if (border.DataContext is CircuitSection circuitSection)
				{
					// A duplicate SectionID among the circles abandons the whole redraw, so no
					// links are drawn rather than links to the wrong circle.
					if (constantTimeLookup.ContainsKey(circuitSection.SectionID))
						return;

					constantTimeLookup.Add(circuitSection.SectionID, border);
				}
			}

			foreach (var kvp in args.SectionOrderDictionary)
			{
				// Sources with no targets are skipped.
				if (kvp.Value is null || kvp.Value.Count == 0)
					continue;

				if (constantTimeLookup.TryGetValue(kvp.Key, out var fromBorder))
				{
					//Edges can only be drawn once the SectionOrderCanvas has been loaded.
					if (_originalSectionOrderCanvasHeight > 0)
					{
						foreach (var sectionID in kvp.Value)
						{
							if (constantTimeLookup.TryGetValue(sectionID, out var toBorder))
							{
								var directedLine = CreateSectionOrderEdge(fromBorder, toBorder);
								if (_borderToConnectedEdgesLookup.TryGetValue(fromBorder, out var list))
								{
									list.Add(new ConnectedEdgeInfo(directedLine, toBorder));
								}
								else
								{
									_borderToConnectedEdgesLookup.Add(fromBorder, new List<ConnectedEdgeInfo>(1) { new ConnectedEdgeInfo(directedLine, toBorder) });
								}
							}
						}
					}
					else
					{
						foreach (var sectionID in kvp.Value)
						{
							if (constantTimeLookup.TryGetValue(sectionID, out var toBorder))
							{
								// The canvas has no size yet, so only the source and target pair
								// is stored with a null line. SectionOrderCanvas_Loaded later
								// creates the line and attaches it through UpdateDirectedLine.
								if (_borderToConnectedEdgesLookup.TryGetValue(fromBorder, out var list))
								{
									list.Add(new ConnectedEdgeInfo(null, toBorder));
								}
								else
								{
									_borderToConnectedEdgesLookup.Add(fromBorder, new List<ConnectedEdgeInfo>(1) { new ConnectedEdgeInfo(null, toBorder) });
								}
							}
						}
					}
				}
			}
		}
	}
}

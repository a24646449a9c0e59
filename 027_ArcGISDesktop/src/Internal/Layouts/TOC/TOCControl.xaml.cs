using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using MapUtilities = ArcGIS.Desktop.Internal.Mapping.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.Ribbon;
using ArcGIS.Desktop.Internal.Reports.TOC;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using TOCElementViewModel = ArcGIS.Desktop.Internal.Layouts.TOC.TOCElementViewModel;
using CheckBox = System.Windows.Controls.CheckBox;
using QuaneniaSoftware.Windows;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	using ServiceContracts;

	/// <summary>
	/// Interaction logic for TOCControl.xaml
	/// </summary>
	internal partial class TOCControl : UserControl
	{
		#region Fields
		private string _originalText; // placeholder for undo

		#region
		//Definition of double click threshold benefited from stackoverflow
		//http://stackoverflow.com/questions/4012687/double-click-vs-slowdoubleclick-in-wpf-is-handled-as-single-click
		private DispatcherTimer _mouseClickTimer;
		private EventHandler _pendingTickHandler;

		[DllImport("user32.dll")]
		private static extern int GetDoubleClickTime();

		#endregion

		public TOCControl()
		{
			InitializeComponent();

			//_mouseClickTimer definition is benefited from stackoverflow
			//http://stackoverflow.com/questions/4012687/double-click-vs-slowdoubleclick-in-wpf-is-handled-as-single-click
			_mouseClickTimer = new DispatcherTimer();
			// The rename timer waits 20% longer than the system double-click time; with a 500 ms
			// setting it fires after 600 ms, so a double click always arrives and stops it before
			// a slow click turns into a rename.
			var timeOut = (int)(GetDoubleClickTime() * 1.2);
			_mouseClickTimer.Interval = new TimeSpan(0, 0, 0, 0, timeOut);

			Loaded += OnLoaded;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Unhooked on first load so that reloading the control, for example after re-docking,
			// doesn't apply the flip transforms again.
			Loaded -= OnLoaded;

			// Re-writing the images template for RTL culture to flip images left to right 
			if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
			{
				// The origin is set to the centre so the -1 scale mirrors each navigation arrow in
				// place instead of moving it out of its button.
				_firstImage.RenderTransformOrigin = new Point(0.5, 0.5);
				_firstImage.RenderTransform = new ScaleTransform { ScaleX = -1 };
				_lastImage.RenderTransformOrigin = new Point(0.5, 0.5);
				_lastImage.RenderTransform = new ScaleTransform { ScaleX = -1 };
				_nextImage.RenderTransformOrigin = new Point(0.5, 0.5);
				_nextImage.RenderTransform = new ScaleTransform { ScaleX = -1 };
				_prevImage.RenderTransformOrigin = new Point(0.5, 0.5);
				_prevImage.RenderTransform = new ScaleTransform { ScaleX = -1 };
			}
		}

		private void TOC_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (LayoutTOC == null || sender == null || e == null)
				return;

			// find the visual object clicked
			var vm = LayoutTOC.InputHitTest(e.GetPosition((IInputElement)sender)) as FrameworkElement;

			if (vm == null)
				return;

			var treeViewItemVM = vm.GetTreeViewItemViewModel();
			if (treeViewItemVM == null)
			{
				//Don't deselect when the user clicks between the tree's items 
				var tocVM = LayoutTOC.DataContext as TOCControlViewModel;
				if (tocVM?.ItemSelection?.SelectedItems != null)
				{
					foreach (var selectedItem in tocVM.LayoutItemVM.ItemSelection.SelectedItems)
					{
						selectedItem.InEditMode = false;
					}
				}
				return;
			}

			//Several TreeViewItemViewModels are InEditMode without displaying a TextBox control allowing to enter a new name for the layout element
			//On some opened projects the following scenario possibly fails: Select one of the element, type a new name and confirm with Enter
			//However the element comes back with its original name and InEditMode = false
			//Ensure that you exit the edit mode only if the TextBox control is actually shown - otherwise currently editing fails
			if (treeViewItemVM.InEditMode
				&& vm.GetAncestor<TextBox>() == null)
			{
				treeViewItemVM.InEditMode = false;
				return;
			}

			// The handler unhooks itself after one tick, so each qualifying click arms at most one
			// rename; a double click stops the timer first and the rename never starts.
			EventHandler handler = null;
			handler = (tickSender, tickEventArgs) =>
			{
				MakeEditable(treeViewItemVM);
				_mouseClickTimer.Stop();
				_mouseClickTimer.Tick -= handler;
			};

			// Only a slow second click on the name text of an item that is already the sole
			// selection starts a rename, so the first click that selects an item never does.
			if ((vm is TextBlock)
				&& treeViewItemVM.IsSelected
				&& treeViewItemVM.CanRename
				&& !treeViewItemVM.InEditMode
				&& (Keyboard.Modifiers == ModifierKeys.None)
				// don't start renaming if more (or less) than one layer is selected
				&& (treeViewItemVM.QueryDependentSelection(SelectionIntent.Descendants)?.Count ?? 0) + 1 == treeViewItemVM.Root?.ItemSelection?.SelectedItems?.Count)
			{
				_mouseClickTimer.Tick -= _pendingTickHandler;
				_pendingTickHandler = handler;
				_mouseClickTimer.Tick += handler;
				_mouseClickTimer.Start();
			}

			//Zoom to Selected Features
			if (!treeViewItemVM.InEditMode && (Keyboard.Modifiers == ModifierKeys.Alt) && treeViewItemVM is TOCLayerViewModel)
				((treeViewItemVM as TOCLayerViewModel)).ZoomToSelected();

		}

		/// <summary>
		/// Open the item properties if double clicked.
		/// </summary>
		private void TOC_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (e?.ChangedButton != MouseButton.Left)
				return;

			_mouseClickTimer?.Stop();

			// A null DataContext counts as editable; only an explicit ReadOnly of true blocks the
			// double click.
			var readOnly = (this.DataContext as TOCControlViewModel)?.ReadOnly;
			//we are done...
			if (readOnly == true)
			{
				e.Handled = true;
				return;
			}

			// find the visual object doubled clicked
			var vm = LayoutTOC.InputHitTest(e.GetPosition((IInputElement)sender)) as FrameworkElement;

			// special handling to prevent the following double click operations
			// the "..." branch name node is used to expand or collapse a connection path (WMTS, WCS, WFS)
			// the check, visibility, wrench, red "!", expand/collapse controls
			// or rename/cancel text edit double click events
			if (vm != null)
			{
				// Double clicks on the path expander or on any check box template part are
				// swallowed so they don't also open properties.
				if (vm.Name == "ExpandPath" || vm.TemplatedParent is CheckBox)
				{
					e.Handled = true;
					return;
				}
			}

			var lyr = vm?.GetTreeViewItemViewModel();
			//Don't allow double-clicking if renaming a layer
			//Allow double-clicking if not renaming and not clicking on a textblock
			if (lyr != null)
			{
				if (lyr.InEditMode)
					return;
				// F4 or either Alt key held during the double click opens the attribute table
				// instead of the properties; items whose model is not a MapMember do nothing in
				// that case.
				if (Keyboard.IsKeyDown(Key.F4) || Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) // for tables
				{
					var mapMember = (lyr as ArcGIS.Desktop.Internal.Mapping.TOC.TOCItemViewModel)?.Model as MapMember;
					if (mapMember != null)
						TableManager.OpenTablePane(mapMember, TableViewMode.eAllRecords);
				}
				else
					lyr.ItemProperties();
				e.Handled = true;
			}
		}

		private void TOC_PreviewDragLeave(object sender, DragEventArgs e)
		{
			_mouseClickTimer.Stop();
		}
		#endregion Control Event Handlers

		#region Button/Check Box event handling

		private TreeViewItem VisualUpwardSearch(DependencyObject source)
		{
			while (source != null && !(source is TreeViewItem))
				source = VisualTreeHelper.GetParent(source);
			return source as TreeViewItem;
		}

		/// <summary>
		/// Handles the Click event of the Toggle control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
		private async void Toggle_Click(object sender, RoutedEventArgs e)
		{
			TreeViewItem item = this.VisualUpwardSearch(sender as DependencyObject);
			if (item == null)
				return;
			var elementVM = item.Header as TOCElementViewModel;
			if (elementVM != null)
			{
				var flagType = ElementFlagTypes.VisibilityFlag;
				if ((sender as FrameworkElement).Name == "LockedToggle")
					flagType = ElementFlagTypes.LockedFlag;
				//SHIFT option, we set all the flags in the same state as the item clicked
				if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
				{
					// With Shift, the clicked element's own flag is set after the descendants so
					// its state matches the check box last.
					await elementVM.SetAllFlagsAsync(flagType, true, (sender as ToggleButton).IsChecked.Value);
					await elementVM.Element.SetFlagAsync(flagType, true, (sender as ToggleButton).IsChecked.Value);
				}

				//CTRL option, sets all peers
				else if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
				{
					await elementVM.SetSiblingsFlagAsync(flagType, false, (sender as ToggleButton).IsChecked.Value);
					await elementVM.Element.SetFlagAsync(flagType, false, (sender as ToggleButton).IsChecked.Value);
				}

				//ALT option, turns this flag on and the flag of all peers off
				else if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)
				{
					// Alt always sets the siblings off and this element on, whatever the check box
					// state.
					await elementVM.SetSiblingsFlagAsync(flagType, false, false);
					await elementVM.Element.SetFlagAsync(flagType, false, true);
				}

				//normal check set flag
				else
				{
					await elementVM.Element.SetFlagAsync(flagType, false, (sender as ToggleButton).IsChecked.Value);
				}
			}
			var partVM = item.Header as TOCElementPartViewModelBase;
			if (partVM != null)
			{
				string elementUri = ElementPart.GetID(partVM.Element, partVM.Part);

				//SHIFT option, we set all the flags in the same state as the item clicked
				if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
				{
					// Shift on a part applies visibility across the whole parent element; a part
					// with no element parent is ignored.
					var elementVMParent = partVM.FindParent<TOCElementViewModel>();
					if (elementVMParent != null)
						await elementVMParent.SetAllFlagsAsync(ElementFlagTypes.VisibilityFlag, true, (sender as ToggleButton).IsChecked.Value);
				}

				//CTRL option, sets all peers
				else if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
				{
					await partVM.ToggleVisibilityWithSiblings((sender as ToggleButton).IsChecked.Value);
				}

				//ALT option, toggles this flag off and toggles the visibility for all peers
				else if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)
				{
					// Alt ignores the check box state and passes fixed arguments to the sibling
					// toggle.
					await partVM.ToggleVisibilityWithSiblings(true, true);
				}
				else
				{
					//normal check set flag
					await partVM.Element.SetPartFlagAsync(elementUri, ElementFlagTypes.VisibilityFlag, (sender as ToggleButton).IsChecked.Value);
				}
			}
		}

		/// <summary>
		/// Repairs the data source of the clicked report element.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
		private async void RedBang_Click(object sender, RoutedEventArgs e)
		{
			TreeViewItem item = this.VisualUpwardSearch(sender as DependencyObject);
			if (item == null)
				return;

			if (item.Header is ReportTOCElementViewModel)
			{
				var tocViewModel = item.Header as ReportTOCElementViewModel;
				if (tocViewModel != null)
				{
					var reportView = tocViewModel.LayoutViewInternal as ReportViewInternal;
					var didRepair = await ReportUtilities.RepairDataSource(reportView?.Report, tocViewModel.Element);
					if (didRepair)
					{
						tocViewModel.UpdateRepairButton();
						Project.Current.SetDirty(true);
					}
				}
			}
		}

		#region EditBox stuff
		/// <summary>
		/// Tocs the on key down.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
		private void TOC_OnKeyDown(object sender, KeyEventArgs e)
		{
			var item = LayoutTOC.SelectedItem as TreeViewItemViewModel;
			var readOnly = (this.DataContext as TOCControlViewModel)?.ReadOnly;
			//we are done...
			if (readOnly == true)
				return;

			if ((item == null) || !(item.CanRename))
				return;
			if (e.Key == Key.F2)
			{
				MakeEditable(item);
				e.Handled = true;
			}

			if (e.Key == Key.Enter)
			{
				if (item is TOCMapSeriesPageViewModel)
				{
					(item as TOCMapSeriesPageViewModel).NavigateTo();
					e.Handled = true;
				}
				else
				{
					if (!(item.InEditMode))
						return;
					MakeEditable(item, false);
					e.Handled = true;
				}
			}

			if (e.Key == Key.Escape)
			{
				MakeEditable(item, false, true);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Makes the editable.
		/// </summary>
		/// <param name="treeViewItem">The tree view item.</param>
		/// <param name="makeEditable">if set to <c>true</c> [make editable].</param>
		/// <param name="cancel">if set to <c>true</c> [cancel].</param>
		private void MakeEditable(TreeViewItemViewModel treeViewItem, bool makeEditable = true, bool cancel = false)
		{
			if (treeViewItem == null)
				return;
			// Requests that match the current state do nothing, so an Escape or Enter outside edit
			// mode leaves the text alone.
			if (treeViewItem.InEditMode == makeEditable)
				return;

			// The inline element edit tool on the layout view is cancelled first so it and the
			// tree don't both edit a name at once.
			if (LayoutsModule.ActiveLayoutView != null)
				LayoutsModule.ActivateInlineEditTool(false); //cancel any active edit layout elements tool
			// InEditMode is set before the TextBox lookup because its style triggers only make the
			// box visible once this flag is true.
			treeViewItem.InEditMode = makeEditable;
			var txtBox = GetTextBox();
			if (txtBox != null)
			{
				if (makeEditable)
				{
					txtBox.Focus();
					txtBox.SelectAll();
					// The text is stashed after SelectAll so Escape can restore the name shown
					// when editing began.
					_originalText = txtBox.Text; //stash the text for cancel later
				}
				else if (cancel)
				{
					txtBox.Text = _originalText; // reset the original text
				}
			}
		}

		/// <summary>
		/// Gets the text box.
		/// </summary>
		/// <returns>The text box corresponding to selected tree view item if it exists,
		/// otherwise null.</returns>
		private TextBox GetTextBox()
		{
			// TreeView exposes its selected container only through a non-public property, so it is
			// read by reflection; if the property is missing, GetValue throws.
			var prop = typeof(TreeView).GetProperty("SelectedContainer", BindingFlags.NonPublic | BindingFlags.Instance);
			TreeViewItem item = prop.GetValue(LayoutTOC, null) as TreeViewItem;
			if (item == null) return null;
			return (item.FindVisualChild<TextBox>());
		}


		/// <summary>
		/// Applies the edited name when the edit box loses the keyboard focus.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
		private async void EditableText_LostKeyboardFocus(object sender, RoutedEventArgs e)
		{
			var tb = sender as TextBox;

			if (tb == null)
				return;
			var item = VisualUpwardSearch(sender as DependencyObject);
			if (item == null)
				return;

			if (item.Header is TreeViewItemViewModel)
			{
				TOCLayoutViewModelBase layoutParent = item.Header as TOCLayoutViewModelBase;
				TOCElementViewModel elementParent = item.Header as TOCElementViewModel;
				var extInd = item.Header as TOCExtentIndicatorViewModel;
				var mapGrid = item.Header as TOCMapGridViewModel;
				var profileFrame = item.Header as TOCProfileFrameOISViewModel;

				//Rename Layout
				if (layoutParent?.Layout != null && tb.Text != layoutParent.Layout?.Name)
				{
					// Without a report hook the layout is renamed through an undoable operation on
					// its own manager; with one, the report command renames it.
					if (LayoutsModule.ReportHook == null)
					{
						await layoutParent.Layout.OperationManager.DoAsync(new RenameLayoutOperation(Project.Current.GetID(), layoutParent.Layout, tb.Text));
					}
					else
					{
						//Set the new name with the report command. This will ensure that the command
						//is undoable while performing the changes in the desired order so that the
						//catalog is refreshed.
						await ReportCommands.SetReportNameAsync(layoutParent.Layout.FindReport(), tb.Text);
					}
				}

				//Rename Element if Element is selected
				else if (elementParent != null && (tb.Text != elementParent.Element?.Name))
				{
					elementParent.Name = tb.Text;
				}

				//Rename Extent indicator
				else if (extInd != null && (tb.Text != extInd.ExtentIndicator?.Name))
				{
					extInd.Name = tb.Text;
				}

				//Rename GridFrame
				else if (mapGrid != null && (tb.Text != mapGrid.MapGrid?.Name))
				{
					mapGrid.Name = tb.Text;
				}

				//Rename ProfileFrame OIS
				else if (profileFrame != null && (tb.Text != profileFrame.Name))
				{
					profileFrame.Name = tb.Text;
				}
			}
		}
		#endregion EditBox stuff
		#endregion Button event handling

		/// <summary>
		/// Event handler that ensures that map frames in different layouts cannot be
		/// selected together.
		/// </summary>
		private void TOC_OnItemSelected(object sender, RoutedEventArgs e)
		{
			TreeViewItemViewModel vm = (e?.OriginalSource as FrameworkElement)?.GetTreeViewItemViewModel();
			// Layout-level items are exempt; only items inside a map frame are restricted to one
			// map frame at a time.
			if (vm == null || vm is TOCItemViewModelBase)
				return;

			TOCMapFrameViewModel parent = vm.FindParent<TOCMapFrameViewModel>();
			if (parent == null)
				return;

			if (((this.DataContext as TOCControlViewModel)?.ItemSelection.SelectedItems?.Any(item => parent != item.FindParent<TOCMapFrameViewModel>())) == true)
				MapUtilities.NonAwaitScheduleUIThread(() => vm.IsSelected = false);
		}

		private async void LayerVisibilityOverride_Click(object sender, RoutedEventArgs e)
		{
			TreeViewItem item = this.VisualUpwardSearch(sender as DependencyObject);
			if (item == null)
				return;
			var mapFrame = item.Header as TOCMapFrameViewModel;
			if (mapFrame == null)
				return;

			TOCLayoutViewModelBase layoutParent = mapFrame.FindParent<TOCLayoutViewModelBase>();
			if (layoutParent == null)
				return;

			// The new value comes from the clicked frame, and every frame in the chosen set is set
			// to it rather than toggled one by one.
			bool newValue = !mapFrame.MapFrame.CIMMapFrame.OverrideLayerVisibility;

			//SHIFT option sets the visibility override for all mapframes
			if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
			{
				var allMapFrames = layoutParent.Find(i => i != null)?.OfType<TOCMapFrameViewModel>();

				var selectedMapFrames = allMapFrames.Where(vm => vm.IsSelected);

				// If more than one frame but not every frame is selected, only the selected ones
				// change; otherwise all frames in scope change.
				if ((allMapFrames.Count() != selectedMapFrames.Count()) && (selectedMapFrames.Count() > 1))
					await MapFrame.SetOverrideLayerVisibility(selectedMapFrames.Select(vm => vm.MapFrame).ToArray(), newValue);
				else
					await MapFrame.SetOverrideLayerVisibility(allMapFrames.Select(vm => vm.MapFrame).ToArray(), newValue);
			}

			//CTRL option sets the visibility override for peers
			else if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
			{
				// Peers are the map frames sharing the clicked frame's parent.
				var allMapFrames = mapFrame.Parent?.Children?.OfType<TOCMapFrameViewModel>();
				var selectedMapFrames = allMapFrames.Where(vm => vm.IsSelected);

				if ((allMapFrames.Count() != selectedMapFrames.Count()) && (selectedMapFrames.Count() > 1))
					await MapFrame.SetOverrideLayerVisibility(selectedMapFrames.Select(vm => vm.MapFrame).ToArray(), newValue);
				else
					await MapFrame.SetOverrideLayerVisibility(allMapFrames.Select(vm => vm.MapFrame).ToArray(), newValue);
			}
			else
			{
				//normal toggle
				await MapFrame.ToggleLayerVisibilityOverrides(mapFrame.MapFrame);
			}
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
	/// <summary>
	/// Partial class LocksTableView.  User control that displays the table of locks
	/// together with its toolbars and filters; its layout is defined in XAML.
	/// </summary>
	internal partial class LocksTableView
	{
	    /// <summary>
	    /// Constructor.
	    /// </summary>
	    public LocksTableView()
	    {
			InitializeComponent();
	        ((ItemContainerGenerator)LocksGrid.ItemContainerGenerator).StatusChanged += ItemContainerGenerator_StatusChanged;		
		}

	    private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
	    {
	        if (sender is ItemContainerGenerator &&
	            (sender as ItemContainerGenerator).Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
	        {
                ManageRouteOrLineNameColumnDisplay();
	        }
	    }

	    /// <summary>
        /// Right mouse down event handler.  We need to make sure that the current row is set correctly
        /// since the context menu can act on individual selected rows.
        /// </summary>
        private void LocksGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            LocksGrid.SelectedItem = LocksGrid.CurrentItem;
        }

        /// <summary>
        /// Event handler used to mark when the row header has been clicked to sort.
        /// </summary>
        private void ColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            LocksGrid.ColumnHeaderClicked = true;
        }

        /// <summary>
        /// Right mouse up event handler for a cell.  We don't want mouse up events
        /// for the cells, just the row header.
        /// </summary>
        private void DataGridCell_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Don't want mouse up to bubble up to the row header handler
            e.Handled = true;
        }

        /// <summary>
        /// Right mouse up event handler for a row header.  We must handle this even to get the
        /// context menu to open correctly and get it to appropriately change the current item.
        /// </summary>
        private void DataGridRowHeader_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            (sender as DataGridRowHeader).ContextMenu.IsOpen = true;

            // Update the current item to match the row header that was right clicked
            UIElement element = sender as UIElement;
            if (element != null)
            {
                EsriDataGridRow row = TableGridHelper.FindVisualParent<EsriDataGridRow>(element);
                if (row != null)
                {
                    LocksGrid.CurrentItem = (row as FrameworkElement).DataContext;
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Property which tells you whether either of the control keys is pressed.
        /// </summary>
        private static bool IsCtrlPressed
        {
            get
            {
                return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            }
        }

        /// <summary>
        /// Property which tells you whether a shift key is pressed.
        /// </summary>
        private static bool IsShiftPressed
        {
            get
            {
                return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            }
        }

        /// <summary>
        /// Left mouse down event handler for a row header.  We need the following behavior:
        ///   - Mouse down:  Unselect all rows and then select just the given row 
        ///   - Ctrl-mouse down:  Toggle select state for the given row
        ///   - Shift-mouse down:  Toggle select state for the rows from the last selected row up to the given row
        /// </summary>
        private void DataGridRowHeader_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UIElement element = sender as UIElement;
            if (element != null)
            {
                EsriDataGridRow row = TableGridHelper.FindVisualParent<EsriDataGridRow>(element);
                if (row != null)
                {
                    LocksTableViewModel vm = base.DataContext as LocksTableViewModel;
                    if (vm != null)
                    {
                        LRSLockModel model = (row as FrameworkElement).DataContext as LRSLockModel;
                        if (model != null)
                        {
                            IList selectedList = vm.SelectedLocks;
                            // Membership is read before any toggle. The list add or remove below
                            // follows the list, while IsSelected follows the model's own flag, so
                            // the two can drift apart if they were not already in step.
                            bool contains = selectedList.Contains(model);

                            if (IsCtrlPressed)
                            {
                                // Ctrl:  Toggle selection
                                model.IsSelected = !model.IsSelected;
                                // Toggle the highlight state as well
                                model.IsHighlighted = !model.IsHighlighted;
                                if (contains)
                                {
                                    selectedList.Remove(model);
                                }
                                else
                                {
                                    selectedList.Add(model);
                                }
                            }
                            else if (IsShiftPressed && selectedList.Count > 0)
                            {
                                // Shift:  Toggle all between last selected and this one
                                int lastSelected = LocksGrid.Items.IndexOf(selectedList[selectedList.Count - 1]);
                                int thisOne = LocksGrid.Items.IndexOf(model);
                                if (lastSelected < thisOne)
                                {
                                    // Shift on a row below the last selected one walks forward
                                    // from the row after it, so the last selected row keeps its
                                    // state and the clicked row is included. Each row in the range
                                    // flips its own selection, so already-selected rows in between
                                    // become unselected.
                                    for (int i = lastSelected + 1; i <= thisOne; ++i)
                                    {
                                        var item = LocksGrid.Items[i] as LRSLockModel;
                                        // Shift:  Toggle selection
                                        item.IsSelected = !item.IsSelected;
                                        // Highlight state matches the new selected state
                                        item.IsHighlighted = item.IsSelected;
                                    }
                                }
                                else
                                {
                                    // Shift on a row above the last selected one walks backward
                                    // over the same kind of range. When the clicked row is the
                                    // last selected row itself, thisOne equals lastSelected and
                                    // neither loop runs.
                                    for (int i = lastSelected - 1; i >= thisOne; --i)
                                    {
                                        var item = LocksGrid.Items[i] as LRSLockModel;
                                        // Shift:  Toggle selection
                                        item.IsSelected = !item.IsSelected;
                                        // Highlight state matches the new selected state
                                        item.IsHighlighted = item.IsSelected;
                                    }
                                }
                                // Update the selected list in the VM
                                selectedList.Clear();
                                foreach (var item in LocksGrid.Items)
                                {
                                    // Every grid item is assumed to be an LRSLockModel. Any other
                                    // item type gives null here and throws on the next line.
                                    var lockModel = (item as LRSLockModel);
                                    if (lockModel.IsSelected)
                                    {
                                        selectedList.Add(lockModel);
                                    }
                                }
                            }
                            else
                            {
                                // Non-control key.  Unselect everything and select just the given one
                                foreach (var item in LocksGrid.Items)
                                {
                                    var lockModel = (item as LRSLockModel);
                                    lockModel.IsSelected = false;
                                    // Update highlight state as well
                                    lockModel.IsHighlighted = false;
                                }
                                selectedList.Clear();
                                model.IsSelected = true;
                                // Ensure the highlight state matches the selected state
                                model.IsHighlighted = true;
                                selectedList.Add(model);
                            }

                            // Update the VM with the new list
                            vm.SelectedLocks = selectedList;
                        }
                    }
                }
            }

            // Handled to prevent other default selection behavior from occurring
            e.Handled = true;
        }

        /// <summary>
        /// Event handler called when a data grid row gets copied to the clipboard.
        /// Only the content of the current cell is kept.
        /// </summary>
        private void LocksGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            // Uses DisplayIndex to pick the current cell out of the row content, which keeps only
            // the focused cell's text for a copy. This needs a current cell when the copy happens.
            if (LocksGrid.CurrentCell.Column == null)
            {
                return;
            }
            var cell = e.ClipboardRowContent[LocksGrid.CurrentCell.Column.DisplayIndex];
            e.ClipboardRowContent.Clear();
            e.ClipboardRowContent.Add(cell);
        }

        private void ManageRouteOrLineNameColumnDisplay()
        {
            // Column 0 is taken to be the route or line name column. This throws if the
            // DataContext is not a LocksTableViewModel.
            if ((this.DataContext as LocksTableViewModel).IsRouteNamePresentInSelectedNetwork())
            {
                LocksGrid.Columns[0].Visibility = Visibility.Visible;
            }
            else
            {
                LocksGrid.Columns[0].Visibility = Visibility.Collapsed;
            }
        }
    }

    /// <summary>
    /// This class can be used to keep track of the hiding and unhiding of labels as space becomes available
    /// within a toolbar.
    /// </summary>
    internal class ToolBarState
    {
        private struct TBButtonInfo
        {
            public ButtonBase Button;
            public Label Label;
            public double DesiredWidth;
            public double LabelDesiredWidth;
        }
        public bool IsAttachedToEvent;
        public bool IsUpdatingLabels;

        /// <summary>
        /// Public constructor.
        /// </summary>
        public ToolBarState()
        {
            _initialized = false;
            _toolBar = null;
            _prevToolBarWidth = double.PositiveInfinity;
            _groupLabels = new List<Label>();
            _buttonLabels = new List<Label>();
            _buttons = new List<TBButtonInfo>();
            _groupLabelsWidth = 0.0;
            _groupLabelsHidden = false;
            _buttonLabelsWidth = 0;
            _otherControlsWidth = 0.0;
            _buttonLabelsHidden = false;
            _viewMode = TableViewMode.eAllRecords;
        }

        /// <summary>
        /// Called to initialize the list of labels assocated with the toolbar.  This makes the
        /// assumption that all the labels in the toolbar are present at the time this is called.
        /// You will want to call this during initialization but make sure you do it after the
        /// toolbar is fully intialized.
        /// </summary>
        public void InitializeLabels(ToolBar toolBar)
        {
            if (toolBar == null || _initialized)
            {
                return;
            }

            Clear();
            _toolBar = toolBar;
            // Add a bit more width to allow for other controls and sapce
            // between the toolbar items.
            _desiredToolbarWidth = AddLabels(toolBar.Items) + 2.0;
            // Whatever is not a group or button label counts as other controls. For example, a
            // total of 302 with group labels of 80 and button labels of 150 leaves 72.
            _otherControlsWidth = _desiredToolbarWidth - (_groupLabelsWidth + _buttonLabelsWidth);
            if (_desiredToolbarWidth > 2.0)
            {
                _initialized = true;
                // Events are hooked only on the first successful initialization. Unloaded unhooks
                // the overflow and Unloaded handlers, and Loaded hooks them again, while the
                // Loaded handler itself stays attached.
                ConnectToEvents(true, true);
            }
        }

        /// <summary>
        /// Call this if the contents of the toolbar have changed after the initial loading.  This
        /// will reset the recorded list of labels and resent the visibility all the labels.
        /// </summary>
        public void UpdateLabels(ToolBar toolBar)
        {
            if (toolBar == null)
            {
                return;
            }

            // Restore all of the button labels as visible
            UpdateLabelVisibility(_buttonLabels, Visibility.Visible);

            foreach (var label in _groupLabels)
            {
                if (string.Compare(label.Content as string, LockRes.ToolbarHighlightedGroupLabel) == 0 &&
                    _viewMode == TableViewMode.eAllRecords)
                {
                    // Special case if the view mode shows all records.  We don't need this label.
                    label.Visibility = Visibility.Collapsed;
                    continue;
                }
                // Update everything else as visible
                label.Visibility = Visibility.Visible;
            }

            // Make sure the toolbar items are updated with these visibility changes.
            foreach (var item in toolBar.Items)
            {
                FrameworkElement control = item as FrameworkElement;
                if (control != null)
                {
                    control.InvalidateMeasure();
                    control.UpdateLayout();
                }
            }
            // The widths are measured again after the labels are shown, so the new totals reflect
            // full-width labels. The old toolbar's event hooks are left unchanged.
            Clear();
            _toolBar = toolBar;
            _desiredToolbarWidth = AddLabels(toolBar.Items) + 2.0;
            _otherControlsWidth = _desiredToolbarWidth - (_groupLabelsWidth + _buttonLabelsWidth);
        }

        /// <summary>
        /// Method used to update the visibility of toolbar labels.  This method should
        /// be called whenever the size of the control containing the toolbar gets changed
        /// to allow the any labels to hide/unhide as necessary.
        /// </summary>
        public Tuple<bool,bool> UpdateToolbarLabels(ToolBar toolBar)
        {
            bool buttonLabelsChanged = false;
            bool groupLabelsChanged = false;
            if (toolBar != null && _initialized)
            {
                IsUpdatingLabels = true;
                // A smaller width can only hide labels and a larger or equal width can only show
                // them. Because the previous width starts at infinity, the first call is treated
                // as a shrink.
                if (toolBar.ActualWidth < _prevToolBarWidth)
                {
                    if (!_groupLabelsHidden || !_buttonLabelsHidden)
                    {
                        Border displayBorder = FindToolBarBorder(toolBar);
                        if (displayBorder != null)
                        {
                            double displayWidth = displayBorder.ActualWidth;

                            // See if we need to shrink the button labels.
                            if (!_buttonLabelsHidden && _otherControlsWidth + _groupLabelsWidth + _buttonLabelsWidth > displayWidth)
                            {
                                UpdateLabelVisibility(_buttonLabels, Visibility.Collapsed);
                                InvalidateButtons();

                                _buttonLabelsHidden = true;
                                buttonLabelsChanged = true;
                            }

                            // Next try to shrink the group labels.
                            if (!_groupLabelsHidden && _otherControlsWidth + _groupLabelsWidth + s_BorderOffset > displayWidth)
                            {
                                UpdateLabelVisibility(_groupLabels, Visibility.Collapsed);
                                _groupLabelsHidden = true;
                                groupLabelsChanged = true;
                            }
                        }
                    }
                }
                else if (_groupLabelsHidden || _buttonLabelsHidden)
                {
                    Border displayBorder = FindToolBarBorder(toolBar);
                    if (displayBorder != null)
                    {
                        double displayWidth = displayBorder.ActualWidth;

                        // See if we can try to expend the group labels to visible.
                        if (_groupLabelsHidden && _otherControlsWidth + _groupLabelsWidth + s_BorderOffset <= displayWidth)
                        {
                            UpdateLabelVisibility(_groupLabels, Visibility.Visible);
                            _groupLabelsHidden = false;
                            groupLabelsChanged = true;
                        }

                        // Next see if we can expend the button labels
                        if (_buttonLabelsHidden && _otherControlsWidth + _groupLabelsWidth + _buttonLabelsWidth <= displayWidth)
                        {
                            UpdateLabelVisibility(_buttonLabels, Visibility.Visible);
                            InvalidateButtons();

                            _buttonLabelsHidden = false;
                            buttonLabelsChanged = true;
                        }
                    }
                }

                _prevToolBarWidth = toolBar.ActualWidth;
                IsUpdatingLabels = false;
            }

            return new Tuple<bool, bool>(groupLabelsChanged, buttonLabelsChanged);
        }

        /// <summary>
        /// Method to set the view mode for this view model.
        /// </summary>
        public void SetViewMode(TableViewMode viewMode)
        {
            _viewMode = viewMode;
        }

        /// <summary>
        /// Clear the state so we can reinitialize it again.
        /// </summary>
        private void Clear()
        {
            _prevToolBarWidth = double.PositiveInfinity;

            _groupLabels.Clear();
            _buttonLabels.Clear();
            _buttons.Clear();

            _groupLabelsWidth = 0.0;
            _groupLabelsHidden = false;

            _buttonLabelsWidth = 0;
            _otherControlsWidth = 0.0;
            _buttonLabelsHidden = false;
        }

        /// <summary>
        /// Connect and disconnect to the events we are interested in.
        /// </summary>
        private void ConnectToEvents(bool connect, bool updateLoading = false)
        {
            var prop = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ToolBar.IsOverflowOpenProperty, typeof(ToolBar));
            if (prop != null)
            {
                if (connect)
                {
                    prop.AddValueChanged(_toolBar, OnIsOverflowOpenPropertyChanged);
                }
                else
                {
                    prop.RemoveValueChanged(_toolBar, OnIsOverflowOpenPropertyChanged);
                }
            }
            if (connect)
            {
                if (updateLoading)
                {
                    _toolBar.Loaded += OnToolbar_Loaded;
                }
                _toolBar.Unloaded += OnToolbar_Unloaded;
            }
            else
            {
                if (updateLoading)
                {
                    _toolBar.Loaded -= OnToolbar_Loaded;
                }
                _toolBar.Unloaded -= OnToolbar_Unloaded;
            }
        }

        private void OnToolbar_Unloaded(object sender, RoutedEventArgs e)
        {
            ConnectToEvents(false);
        }

        private void OnToolbar_Loaded(object sender, RoutedEventArgs e)
        {
            ConnectToEvents(true);
        }

        /// <summary>
        /// Event handler called when the overflow property changes on the tool bar.  This
        /// will cause us to unhide the button text as space is available depending on the
        /// length of the text when compared to the button width.
        /// </summary>
        private void OnIsOverflowOpenPropertyChanged(object sender, EventArgs e)
        {
            if (sender != _toolBar || !_toolBar.IsOverflowOpen)
            {
                return;
            }

            // Go through each of the buttons and see if the width gives us
            // some extra room to show the button labels.
            List<Label> labels = new List<Label>();
            foreach (var buttonInfo in _buttons)
            {
                if (buttonInfo.Label.Visibility == Visibility.Collapsed)
                {
                    double width = GetDesiredWidth(buttonInfo.Button);
                    // A button label is shown in the overflow only if the button still measures
                    // the same as it did when first measured with its label, meaning the label
                    // fits.
                    if (buttonInfo.DesiredWidth == width)
                    {
                        buttonInfo.Label.Visibility = Visibility.Visible;
                        labels.Add(buttonInfo.Label);
                    }
                }
            }

            // We need to do this asynchronously after generating the drop-down items.  This
            // method gets called before the dropdown items have a desired size.  This will
            // allow us to update the visibility after you've seen the longer name in the
            // drop-down.
            if (labels.Count > 0)
            {
                // Labels are hidden again at Background priority, after the drop-down items have
                // been measured with the longer text shown, so the toolbar itself stays compact.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new Action(() =>
                    {
                        foreach (var label in labels)
                        {
                            label.Visibility = Visibility.Collapsed;
                        }
                    }));
            }
        }

        /// <summary>
        /// Method for enumerating the labels in the toolbar (both button and group labels).
        /// </summary>
        /// <remarks>
        /// This method makes an assumption that we have labels or buttons that contain labels.
        /// </remarks>
        /// <returns>The total width needed to display all the group and button labels in the toolbar.</returns>
        private double AddLabels(ItemCollection items)
        {
            if (items == null)
            {
                return 0.0;
            }

            double width = 0.0;
            foreach (var item in items)
            {
                FrameworkElement element = item as FrameworkElement;
                if (element != null)
                {
                    double desiredWidth = GetDesiredWidth(element);

                    Label label = element as Label;
                    if (label != null)
                    {
                        _groupLabels.Add(label);
                        _groupLabelsWidth += desiredWidth;
                        width += desiredWidth;
                    }
                    else if (element is ButtonBase)
                    {
                        // Get the label for the button.
                        Label buttonLabel = TableGridHelper.FindVisualChild<Label>(element, true);
                        if (buttonLabel != null)
                        {
                            // TBButtonInfo is a struct, so the copy stored in the list is taken
                            // here. The label width set on the next lines never reaches the stored
                            // copy, and its LabelDesiredWidth stays 0.
                            TBButtonInfo info = new TBButtonInfo()
                            {
                                Button = element as ButtonBase,
                                Label = buttonLabel,
                                DesiredWidth = desiredWidth
                            };
                            _buttons.Add(info);

                            _buttonLabels.Add(buttonLabel);
                            info.LabelDesiredWidth = GetDesiredWidth(buttonLabel);
                            // Buttons that measured zero width, for example ones that are
                            // collapsed, add nothing to the label width or the total.
                            if (desiredWidth > 0.0)
                            {
                                _buttonLabelsWidth += info.LabelDesiredWidth;
                            }

                            if (desiredWidth > 0.0)
                            {
                                width += GetMarginWidth(element);
                                width += info.LabelDesiredWidth + GetMarginWidth(buttonLabel);

                                var image = TableGridHelper.FindVisualChild<Image>(element, true);
                                if (image != null)
                                {
                                    width += GetDesiredWidth(image) + GetMarginWidth(image);
                                }
                            }
                        }
                    }
                    else
                    {
                        width += desiredWidth;
                    }
                }
            }

            return width;
        }

        /// <summary>
        /// Simple method to return the desired width of the element.
        /// </summary>
        private double GetDesiredWidth(FrameworkElement element)
        {
            if (element == null)
            {
                return 0.0;
            }

            return GetWidth(element.DesiredSize);
        }

        /// <summary>
        /// Simple method to return the margin width associated with an element.
        /// </summary>
        private double GetMarginWidth(FrameworkElement element)
        {
            double width = 0.0;
            if (element != null)
            {
                if (!double.IsNaN(element.Margin.Left) && !double.IsInfinity(element.Margin.Left))
                {
                    width += element.Margin.Left;
                }

                if (!double.IsNaN(element.Margin.Right) && !double.IsInfinity(element.Margin.Right))
                {
                    width += element.Margin.Right;
                }
            }
            return width;
        }

        /// <summary>
        /// Simple utility method for reading the width from the size object.
        /// </summary>
        private double GetWidth(Size size)
        {
            // An unmeasured, NaN or infinite width counts as zero so the totals stay finite.
            if (size.IsEmpty || double.IsNaN(size.Width) || double.IsInfinity(size.Width))
            {
                return 0.0;
            }

            return size.Width;
        }

        /// <summary>
        /// Refresh the buttons in the toolbar.
        /// </summary>
        private void InvalidateButtons()
        {
            // Make sure the toolbar items are updated with these visibility changes.
            foreach (var button in _buttons)
            {
                button.Button.InvalidateMeasure();
                button.Button.UpdateLayout();
            }
        }

        /// <summary>
        /// Update the labels within the toobar to the new visibility state.
        /// </summary>
        /// <param name="labels">Labels to modify.</param>
        /// <param name="visibility">New visibility state</param>
        /// <remarks>
        /// This method has an exception to ensure that any group labels named "Highlighted:" will
        /// never be made visible if the view mode shows all records.
        /// </remarks>
        private void UpdateLabelVisibility(IEnumerable<Label> labels, Visibility visibility)
        {
            // Apply the new visibility to the given labels
            foreach (var label in labels)
            {
                // The Highlighted group label is never shown again while all records are
                // displayed, but hiding it is still allowed.
                if (string.Compare(label.Content as string, LockRes.ToolbarHighlightedGroupLabel) == 0 &&
                    _viewMode == TableViewMode.eAllRecords && visibility == Visibility.Visible)
                {
                    // Special case if the view mode shows all records.  We don't need this label.
                    continue;
                }
                // Update everything else as the new visibility
                label.Visibility = visibility;
            }
        }

        /// <summary>
        /// Helper method used to locate the border associated with a toolbar.  This member
        /// should be called during the SizeChanged event.
        /// </summary>
        /// <param name="toolBar">Toolbar to search.</param>
        /// <returns>A border, or null, if not found.</returns>
        private Border FindToolBarBorder(ToolBar toolBar)
        {
            DockPanel panel = TableGridHelper.FindVisualChild<DockPanel>(toolBar, false);
            // Returns null when no DockPanel is found, which the callers treat as nothing to do.
            return TableGridHelper.FindVisualChild<Border>(panel, false);
        }

        private static readonly double s_BorderOffset = 15.0;                          // Offset from the border for space tolerance

        private List<Label> _groupLabels;                                       // Labels associated with the toolbar
        private double _groupLabelsWidth;                                       // Widths with the group labels
        private bool _groupLabelsHidden;                                        // Are the group labels no longer visible?

        private List<Label> _buttonLabels;                                      // Labels associated with the buttons in the toolbar
        private List<TBButtonInfo> _buttons;                                    // Collection of buttons in the toolbar
        private double _buttonLabelsWidth;                                      // Width of all button labels
        private double _otherControlsWidth;                                     // Width of all other controls (other than group and button labels)
        private double _desiredToolbarWidth;                                    // Total with of the toolbar for all labels and other controls
        private bool _buttonLabelsHidden;                                       // Are the button labels no longer visible?

        private double _prevToolBarWidth;                                       // Previous width of the toolbar
        private bool _initialized;                                              // Is this class initialized?
        private ToolBar _toolBar;                                               // Toolbar
        private TableViewMode _viewMode;                                        // Holds the table view mode
    }

    /// <summary>
    /// Simple behavior used to mute click events and their associated command.
    /// </summary>
    public class SuppressButtonClickBehavior : Microsoft.Xaml.Behaviors.Behavior<Button>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // Registered with handledEventsToo set to true so the press is seen even if an inner
            // element has already handled it.
            AssociatedObject.AddHandler(Button.PreviewMouseLeftButtonDownEvent, new RoutedEventHandler(OnPreviewMouseLeftButtonDown), true);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // RemoveHandler matches on the handler method, so a new delegate wrapping the same
            // method detaches the one added in OnAttached.
            AssociatedObject.RemoveHandler(Button.PreviewMouseLeftButtonDownEvent, new RoutedEventHandler(OnPreviewMouseLeftButtonDown));
        }

        private void OnPreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Marking the press handled stops the Button from ever raising Click. Its command is
            // therefore run here on mouse down, and CanExecute is never consulted.
            e.Handled = true;
            if (AssociatedObject.Command != null)
            {
                AssociatedObject.Command.Execute(AssociatedObject.CommandParameter);
            }
        }
    }
}

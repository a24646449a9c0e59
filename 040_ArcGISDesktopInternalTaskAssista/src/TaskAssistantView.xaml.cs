/*
 * WPF code-behind for a task tree panel that passes tree selection, mouse and keyboard input to a
 * TaskAssistantViewModel and hosts that model's dialog content. When the data context changes, it
 * moves its PropertyChanged subscription to the new model. When the model's "Control" property
 * changes, it finds or reuses a UserControl for the HostDialog, shows it in ControlLandingPad and
 * moves keyboard focus. Selection and clicks lead to HighlightItem, while double-click, the open
 * button and Enter lead to ShowTaskSteps. In designer mode, when the model is not locked,
 * Ctrl+X/C/V go to cut, copy and paste, and other keys on a selected item go to
 * RenameTextBoxHelper.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    using TreeView = System.Windows.Controls.TreeView;
    /// <summary>
    /// Interaction logic for TaskAssistantView.xaml
    /// </summary>
    internal partial class TaskAssistantView : UserControl
    {
        public TaskAssistantView()
        {
            this.InitializeComponent();
            // The view attaches to each new view model (and detaches from the old one) and registers
            // itself as that model's View.
            // A null context or one that is not a TaskAssistantViewModel is ignored.
            this.DataContextChanged += this.TaskAssistantView_DataContextChanged;
        }

        private void TaskAssistantView_DataContextChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // OldValue is pattern-matched because ViewModel already returns the new context;
            // without this, a replaced model would keep driving this view.
            if (e.OldValue is TaskAssistantViewModel oldViewModel)
                oldViewModel.PropertyChanged -= this.vm_PropertyChanged;
            if (this.ViewModel != null)
            {
                this.ViewModel.PropertyChanged += this.vm_PropertyChanged;
                this.ViewModel.View = this;
            }
        }

        /// <summary>
        /// Read from DataContext on every access rather than cached, so it tracks the current
        /// context and yields null for a missing or foreign one.
        /// </summary>
        private TaskAssistantViewModel ViewModel
        {
            get
            {
                return this.DataContext as TaskAssistantViewModel;
            }
        }

        private void vm_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Only "Control" is acted on; every other property name is ignored.
            if (e.PropertyName == "Control")
            {
                HostDialog hostDialog = this.ViewModel.Control;
                UserControl userControl = this.ViewModel.UserControl;
                // The UserControl is cached on the model: it is located only when none is stored
                // yet, and a found control gets the HostDialog as its DataContext before being
                // stored for reuse.
                if (userControl == null)
                {
                    userControl = TaskUtil.Locate<UserControl>(hostDialog);
                    if (userControl != null)
                    {
                        userControl.DataContext = hostDialog;
                        this.ViewModel.UserControl = userControl;
                    }
                }
                // If no control was found, Content becomes null and the landing pad is emptied.
                this.ControlLandingPad.Content = userControl;
                // With no hosted control, focus returns to the tree, but only if an item is
                // selected; otherwise focus goes to BackButton so keyboard users land inside the
                // hosted content.
                if (userControl == null)
                {
                    if (this.TaskTree.SelectedItem != null)
                    {
                        Keyboard.Focus(this.TaskTree);
                    }
                }
                else
                {
                    if (this.BackButton != null)
                    {
                        Keyboard.Focus(this.BackButton);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the offset by the raw wheel delta: one upward notch (Delta +120) lowers
        /// VerticalOffset by 120; marking the event handled stops nested elements from scrolling as
        /// well.
        /// </summary>
        private void ScrollViewerPreviewMouseWheel(Object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// highlight a tree item
        /// set IsSelected also does highlight (with alternating colors for IsSelected and IsActivated = WhenSelected)
        /// but ViewModel.HighlightItem is needed to support highlight without a selection (on mouseup)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeView_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            if (this.ViewModel == null)
            {
                return;
            }

            // Any rename in progress is ended before the highlight moves to another item.
            RenameTextBoxHelper.ClearEditableItem();

            TreeView treeView = sender as TreeView;
            if (treeView == null)
            {
                return;
            }

            if (treeView.Items.Count == 0)
            {
                return;
            }

            // selecteditem should be non-null
            if (treeView.SelectedItem == null)
            {
                return;
            }
            this.ViewModel.IsTaskFileHighlighted = false;
            // If the selected item is not a TaskAssistantTreeViewItemViewModel, the cast yields
            // null and HighlightItem receives null.
            this.ViewModel.HighlightItem(treeView.SelectedItem as TaskAssistantTreeViewItemViewModel);
        }

        /// <summary>
        /// Custom PreviewMouseLeftButtonDown to highlight an already selected item again when it is clicked.
        /// For a non-selected item, selection is handled as normal.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewItem_PreviewMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }

            TreeViewItem treeViewItem = sender as TreeViewItem;
            // Unselected items return without handling the event, so normal TreeView selection
            // runs and SelectedItemChanged does the highlight; this path covers clicks on an
            // already selected item, which raise no selection change.
            if (treeViewItem == null || !treeViewItem.IsSelected)
            {
                return;
            }

            this.ViewModel.IsTaskFileHighlighted = false;

            // Here Header holds the row's view model, the same object that SelectedItem holds in
            // the selection handler.
            this.ViewModel.HighlightItem(treeViewItem.Header as TaskAssistantTreeViewItemViewModel);
        }

        /// <summary>
        /// Custom PreviewMouseRightButtonDown to select item from right button click
        /// An item that is already selected is left as it is.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewItem_PreviewMouseRightButtonDown(Object sender, MouseButtonEventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }

            TreeViewItem treeViewItem = sender as TreeViewItem;
            if (treeViewItem == null || treeViewItem.IsSelected)
            {
                return;
            }

            // Selecting the item raises SelectedItemChanged, which highlights it just as a left
            // click would.
            treeViewItem.IsSelected = true;
        }

        /// <summary>
        /// double click on task tree items - except group/project items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void TreeViewItem_MouseDoubleClick(Object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeViewItem = sender as TreeViewItem;
            if (treeViewItem == null || !treeViewItem.IsSelected)
            {
                return;
            }

            if (treeViewItem.Header is TaskAssistantGroupProjectItemViewModel)
            {
                return;
            }

            RenameTextBoxHelper.ClearEditableItem();
            // If Model is not a TaskAssistantTaskItem, the cast gives null and ShowTaskSteps
            // receives null.
            await this.ViewModel.ShowTaskSteps(((treeViewItem.Header as TaskAssistantTreeViewItemViewModel).Model as TaskAssistantTaskItem));
        }

        private async void OpenButton_PreviewMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            FrameworkElement item = sender as FrameworkElement;
            // The row's view model comes from the clicked element's DataContext; if it is missing
            // or of another type, nothing happens.
            TaskAssistantTreeViewItemViewModel vm = item?.DataContext as TaskAssistantTreeViewItemViewModel;
            if (vm != null)
            {
                RenameTextBoxHelper.ClearEditableItem();

                // set selected for graphic paste functionality
                vm.IsSelected = true;
                await this.ViewModel.ShowTaskSteps((vm.Model as TaskAssistantTaskItem));
            }
        }

        /// <summary>
        /// Deselect any selected item when clicking in an empty are of the TreeView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeView_MouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            // Clears selection, description and task-file highlight together, so the panel shows
            // no current item afterwards.
            if (this.ViewModel.SelectedTreeItem != null)
            {
                this.ViewModel.SelectedTreeItem.IsSelected = false;
            }
            this.ViewModel.CurrentDesc = "";
            this.ViewModel.IsTaskFileHighlighted = false;

            if (this.ViewModel.IsDesignerEnabled)
            {
                // In designer mode, TaskSelectItemEvent is published with all-null arguments to
                // match the cleared selection.
                TaskSelectItemEvent.Publish(null, null, null);
            }
        }

        private async void OnControlKeyDown(Object sender, KeyEventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Enter:
                    TaskAssistantTreeViewItemViewModel item = this.TaskTree.SelectedItem as TaskAssistantTreeViewItemViewModel;
                    if (item == null)
                    {
                        return;
                    }

                    // While a rename is active, Enter is left to the rename box. Group/project
                    // items toggle their expansion. Task items open their steps only when no
                    // control is hosted.
                    if (!RenameTextBoxHelper.HasEditableItem())
                    {
                        if (item is TaskAssistantGroupProjectItemViewModel)
                        {
                            item.IsExpanded = !item.IsExpanded;
                            e.Handled = true;
                        }
                        else if (!this.ViewModel.HasControl)
                        {
                            await this.ViewModel.ShowTaskSteps((item.Model as TaskAssistantTaskItem));
                            e.Handled = true;
                        }
                    }

                    break;
                case Key.Escape:
                    // Escape clears pending cut items only in designer mode; otherwise it falls
                    // through unhandled.
                    if (e.Key == Key.Escape && this.ViewModel.IsDesignerEnabled)
                    {
                        this.ViewModel.ClearCutItems();
                        e.Handled = true;
                    }

                    break;
            }

            // Keys already handled, and any key outside designer mode, stop here. For example, an
            // Enter that toggled a group never reaches the clipboard shortcuts.
            if (e.Handled || !this.ViewModel.IsDesignerEnabled)
                return;

            if (this.ViewModel.IsLocked)
            {
                return;
            }
            // The comparison is exact equality, so Ctrl alone matches; Ctrl+Shift+C does not count
            // as copy.
            bool isControlKeyDown = Keyboard.Modifiers == ModifierKeys.Control;
            if (this.ViewModel.IsDesignerEnabled)
            {
                // The non-short-circuit & gives the same result as && here, because both operands
                // are plain bools.
                if (e.Key == Key.X & isControlKeyDown)
                {
                    this.ViewModel.CutItem();

                }
                else if (e.Key == Key.C & isControlKeyDown)
                {
                    this.ViewModel.CopyItem();
                }
                else if (e.Key == Key.V & isControlKeyDown)
                {
                    // Paste is awaited, but cut and copy are synchronous; none of the three sets
                    // e.Handled.
                    await this.ViewModel.PasteItem();
                }
            }
        }

        /// <summary>
        /// A key is forwarded to RenameTextBoxHelper only when a model exists, an item is selected,
        /// designer mode is on and the model is not locked.
        /// </summary>
        private void OnTreeViewKeyDown(Object sender, KeyEventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }


            if (this.TaskTree.SelectedItem == null)
            {
                return;
            }

            if (!this.ViewModel.IsDesignerEnabled)
                return;

            if (this.ViewModel.IsLocked)
            {
                return;
            }
            RenameTextBoxHelper.OnKeyDown(this.TaskTree.SelectedItem as TaskAssistantTreeViewItemViewModel, this.TaskTree, e);
        }

        private async void EditableText_LostFocus(object sender, RoutedEventArgs e)
        {
            // Loss of focus is forwarded unchanged, with the original sender and event args, to
            // RenameTextBoxHelper, which handles the rename box's loss of focus.
            await RenameTextBoxHelper.EditableText_LostFocus(sender, e);
        }
    }
}

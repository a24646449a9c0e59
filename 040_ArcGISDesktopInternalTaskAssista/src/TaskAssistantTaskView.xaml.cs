/*
 * Code-behind for a WPF control that shows a task's steps in a tree and ties that tree to the view
 * model found in DataContext. It follows DataContext changes, moving its PropertyChanged
 * subscription to each new view model, and refreshes the tree when designer-mode step counts or
 * palette steps change. In designer mode, selecting a tree item moves the view model either to a
 * top-level step or to a step inside a palette, then runs the designer. Other handlers reset the
 * scroll panes, scroll the selected item into view, select items on right-click and pass rename
 * keys and focus loss to RenameTextBoxHelper.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    /// <summary>
    /// Interaction logic for TaskAssistantTaskView.xaml
    /// </summary>
    internal partial class TaskAssistantTaskView : UserControl
    {
        public TaskAssistantTaskView()
        {
            InitializeComponent();
            // DataContextChanged follows view models assigned later, and the check below covers a
            // DataContext that is already set when the constructor runs.
            DataContextChanged += TaskAssistantTaskView_DataContextChanged;
            if (ViewModel != null)
                ViewModel.PropertyChanged += vm_PropertyChanged;
        }

        private void TaskAssistantTaskView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old view model is unhooked before the new one is hooked, so a replaced view
            // model stops triggering refreshes and no handler is attached twice.
            if (e.OldValue is TaskAssistantTaskViewModel oldViewModel)
                oldViewModel.PropertyChanged -= vm_PropertyChanged;
            if (ViewModel != null)
                ViewModel.PropertyChanged += vm_PropertyChanged;
        }

        #region Helper Properties
        /// <summary>
        /// Null when DataContext is unset or of another type, which is why every handler checks for
        /// null before using it.
        /// </summary>
        private TaskAssistantTaskViewModel ViewModel => DataContext as TaskAssistantTaskViewModel;
        #endregion

        #region viewmodel event handlers

        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged may arrive off the UI thread, and WPF items may only be touched on
            // it. ViewModel is read again inside the callback, so it reflects the DataContext at
            // the time the callback runs.
            TaskUtil.RunOnUIThread(() =>
            {
                if (ViewModel == null || !ViewModel.IsDesignerEnabled)
                    return;
                // TotalSteps and RefreshPaletteSteps both lead to Items.Refresh, which regenerates
                // the tree's items from the current collection.
                if (e.PropertyName == nameof(TaskAssistantTaskViewModel.TotalSteps))
                {
                    // also refresh the canvas palette steps if they were modified by designer
                    StepsTreeView.Items.Refresh();
                }
                else
                {
                    if (e.PropertyName == nameof(TaskAssistantTaskViewModel.RefreshPaletteSteps))
                    {
                        StepsTreeView.Items.Refresh();
                    }
                }
            });
        }

        #endregion

        private void TreeViewLoaded(object sender, RoutedEventArgs e)
        {
            // Scroll TreeView Item into view.
            var treeView = sender as TreeView;
            // The scroll panes are reset before the null check, so they reset even when there is
            // no view model.
            UpdateScrollViewers();
            if (ViewModel == null) return;  // Project items are maintained even if the standalone task was made inactive.

            if (ViewModel.IsDesignerEnabled)
            {
                if (treeView.SelectedItem == null)
                    return;
                // The TreeView's generator only knows root containers, so a selected nested step
                // yields null and nothing is scrolled.
                var tvi = treeView.ItemContainerGenerator.ContainerFromItem(StepsTreeView.SelectedItem) as TreeViewItem;
                if (tvi == null)
                    return;
                tvi.BringIntoView();
            }
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel == null) return;  // Project items are maintained even if the standalone task was made inactive.

            if (!ViewModel.IsDesignerEnabled) return;
            var tvi = sender as TreeViewItem;
            if (tvi == null || tvi.IsSelected) return;
            if (!(tvi.Header is TaskAssistantTreeViewItemViewModel itemVM)) return;
            // The item is selected only when the click lands on its header presenter, and only in
            // designer mode for a header that is an item view model.
            if (!(e.Source is ContentPresenter)) return;
            tvi.IsSelected = true;
        }

        private async void TreeViewSelectedItemChanged(object sender, RoutedEventArgs e)
        {
            // update current step in view model when user selects steps in tree
            var tvi = sender as TreeViewItem;
            if (tvi == null) return;
            
            UpdateScrollViewers();
            tvi.BringIntoView();

            // Project items are maintained even if the standalone task was made inactive.
            if (ViewModel != null && ViewModel.IsDesignerEnabled)
            {
                // Any rename in progress is cancelled before the current step changes.
                RenameTextBoxHelper.ClearEditableItem();
                var tvivm = tvi.Header as TaskAssistantTreeViewItemViewModel;
                if (!tvivm.IsSelected) return;
                // Selected bubbles up through ancestor TreeViewItems, and marking it handled keeps
                // the parents from running this handler again.
                e.Handled = true;

                // select step in view model
                TaskAssistantTreeViewItemViewModel parent = tvivm.Parent;
                // For example, if the parent is the task and the item is at index 2 while
                // CurrentStepIndex is 0, the view model moves to step 2 and the designer runs.
                int childIndex = parent.Children.IndexOf(tvivm);
                if (parent is TaskAssistantTaskProjectItemViewModel)
                {
                    if (childIndex != ViewModel.CurrentStepIndex)
                    {
                        ViewModel.MoveToStep(childIndex);
                        await ViewModel.RunForDesigner();
                    }
                    else if (tvivm.Model is TaskAssistantPaletteItem &&
                             tvivm != ViewModel.CurrentStep)
                    {
                        ViewModel.MoveToStep(childIndex);  // a palette step has been selected with "in-line steps" containing the first step of the palette.
                        await ViewModel.RunForDesigner();
                    }
                }
                else 
                    // check if its a child/step of another step.  This analysis handles navigation into palettes and their steps
                {
                    // A task grandparent means the item sits inside a palette. For example, a
                    // palette at step 3 with this item at index 1 calls MoveToPaletteStep(3, 1,
                    // false) unless SubPanelIndex is already 1 and CurrentStepIndex is already 3.
                    // Deeper nesting changes nothing.
                    TaskAssistantTreeViewItemViewModel stepvm = parent.Parent;  // container step
                    if (stepvm != null && stepvm is TaskAssistantTaskProjectItemViewModel)
                    {
                        int stepIndex = stepvm.Children.IndexOf(parent);
                        if (childIndex != ViewModel.SubPanelIndex || stepIndex != ViewModel.CurrentStepIndex)
                        {
                            await ViewModel.MoveToPaletteStep(stepIndex, childIndex, false);
                            await ViewModel.RunForDesigner();
                        }
                    }
                }
            }

            // Handled is set outside designer mode too, so ancestors never process the event.
            e.Handled = true;
        }

        /// <summary>
        /// After a splitter resize, a selected root item is scrolled back into view, with the same
        /// null exits as on load.
        /// </summary>
        private void GridSplitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            var treeView = StepsTreeView;

            if (treeView.SelectedItem == null)
                return;
            var tvi = treeView.ItemContainerGenerator.ContainerFromItem(treeView.SelectedItem) as TreeViewItem;
            if (tvi == null)
                return;
            tvi.BringIntoView();
        }

        private void Expander_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.StepsExpanded = !ViewModel.StepsExpanded;
        }

        private void OnTreeViewKeyDown(object sender, KeyEventArgs e)
        {
            // Keys are forwarded to the rename helper unless a view model exists and is not in
            // designer mode.
            if (ViewModel != null && !ViewModel.IsDesignerEnabled)
                return;
            RenameTextBoxHelper.OnKeyDown(StepsTreeView.SelectedItem as TaskAssistantTreeViewItemViewModel,StepsTreeView, e);
        }

        private async void EditableText_LostFocus(object sender, RoutedEventArgs e)
        {
            await RenameTextBoxHelper.EditableText_LostFocus(sender, e);
        }

        /// <summary>
        /// All five scroll viewers go back to the top on load and on every selection change.
        /// </summary>
        private void UpdateScrollViewers()
        {
            uDescScroll.ScrollToTop();
            errorScroll.ScrollToTop();
            hiddenStepErrorScroll.ScrollToTop();
            descScroll.ScrollToTop();
            designerPaneErrorScroll.ScrollToTop();
        }
    }
}

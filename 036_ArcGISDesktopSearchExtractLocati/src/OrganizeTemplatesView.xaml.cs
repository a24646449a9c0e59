/*
 * Code-behind for a window that lists .lxttmpl templates and passes user actions to its view model
 * through the interfaces IItemSelectionVM, IFilesDroppedVM and ITextBoxEditing. The window
 * restores its placement from user settings when it opens and saves it on close. In-place rename
 * starts in two ways: a slow second click on the one selected item starts a timer, and the edit
 * box sends Enter, Escape and focus loss back to the view model. Mouse-down sets a veto flag and
 * cancels any pending timer, so mouse-up can tell a rename click from a selecting click or a
 * double click.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using QuaneniaSoftware.Windows.Controls;

using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Framework.Win32;
using ArcGIS.Desktop.Search.Properties;

using ESRI.ArcGIS.ItemIndex;

using Microsoft.Win32;

namespace ArcGIS.Desktop.Search.ExtractLocations {
    internal partial class OrganizeTemplatesView : MetroWindow {
        /// <summary>
        /// The pending delayed rename, or null when none is waiting; it is stopped and cleared by
        /// any mouse-down or when it fires.
        /// </summary>
        private DispatcherTimer _renameTimer;
        /// <summary>
        /// Set on mouse-down when that click must not start a rename, and cleared after the
        /// following mouse-up.
        /// </summary>
        private bool _rename_mouseDownJustHappened;

        public OrganizeTemplatesView() {
            this.InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e) {
            base.OnSourceInitialized(e);
            // Runs here because the native window handle does not exist yet in the constructor.
            WindowPlacement.SetPlacement(new System.Windows.Interop.WindowInteropHelper(this).Handle, Settings.Default.LXT_OrganizeTemplates_Placement, false);
        }

        private void MetroWindow_Closing(object sender, CancelEventArgs e) {
            // Reads the placement while closing, when the handle is still valid, and saves the
            // settings at once.
            Settings.Default.LXT_OrganizeTemplates_Placement = WindowPlacement.GetPlacement(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            Settings.Default.Save();
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            IItemSelectionVM aVM = this.DataContext as IItemSelectionVM;
            // Each added and removed item is passed on separately; if the DataContext is not an
            // IItemSelectionVM, nothing happens.
            foreach (Object o in e.AddedItems) {
                if (aVM != null) aVM.SetItemSelection(o, true);
            }
            foreach (Object o in e.RemovedItems) {
                if (aVM != null) aVM.SetItemSelection(o, false);
            }
        }

        private void ListBox_DragEnter(object sender, DragEventArgs e) {
            Utils.FileFolder_DragEnterOver(sender, e, false, ".lxttmpl");
        }

        private void ListBox_Drop(object sender, DragEventArgs e) {
            (DataContext as IFilesDroppedVM)?.filesDropped(Utils.FileFolder_Drop(sender, e, false, ".lxttmpl"));
        }

        private void txtEditName_LostFocus(object sender, RoutedEventArgs e) {
            // The editing view model is taken from the nearest ItemsControl ancestor, not from the
            // window's DataContext.
            ITextBoxEditing aVM = (((sender as DependencyObject)?.FindAncestor<ItemsControl>())?.DataContext as ITextBoxEditing);
            TextBox aTxtBox = (sender as TextBox);
            aVM?.txtBoxLostFocus(aTxtBox?.Text);
        }

        private void txtEditName_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if ((bool)e.NewValue) {
                TextBox aTxtBox = sender as TextBox;
                if (aTxtBox != null) {
                    // Reloads the bound name each time the box appears, so text left from an
                    // abandoned edit is replaced before select-all and focus.
                    aTxtBox.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
                    aTxtBox.SelectAll();
                    Keyboard.Focus(aTxtBox);
                }
            }
        }

        private void txtEditName_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (Key.Escape == e.Key) {
                // Marking the key handled stops Escape and Enter from routing further up the tree.
                e.Handled = true;
                ITextBoxEditing aVM = (((sender as DependencyObject)?.FindAncestor<ItemsControl>())?.DataContext as ITextBoxEditing);
                TextBox aTxtBox = (sender as TextBox);
                aVM?.txtBoxEscapeKey(aTxtBox?.Text);
            } else if (Key.Enter == e.Key) {
                e.Handled = true;
                ITextBoxEditing aVM = (((sender as DependencyObject)?.FindAncestor<ItemsControl>())?.DataContext as ITextBoxEditing);
                TextBox aTxtBox = (sender as TextBox);
                aVM?.txtBoxEnterKey(aTxtBox?.Text);
            }
        }

        private void txtEditName_Loaded(object sender, RoutedEventArgs e) {
            // Fix the focus issue when click rename in context menu, focus doesn't go
            // to the text box unless we do this.

            TextBox aTxtBox = sender as TextBox;
            if (aTxtBox.Visibility == Visibility.Visible) {
                var bindingExpr = aTxtBox.GetBindingExpression(TextBox.VisibilityProperty);
                if (bindingExpr != null) {
                    // Get the property path for the binding.
                    var propPath = bindingExpr.ResolvedSourcePropertyName;
                    //Get the property and check the type
                    var propInfo = bindingExpr.ResolvedSource.GetType().GetProperty(propPath);
                    // Setting the bound bool to the opposite value and back again can raise change
                    // notifications, which lets txtEditName_IsVisibleChanged run and give the box
                    // focus.
                    if (propInfo.PropertyType == typeof(bool)) {
                        bool visible = (bool)propInfo.GetValue(bindingExpr.ResolvedSource);
                        propInfo.SetValue(bindingExpr.ResolvedSource, !visible);
                        propInfo.SetValue(bindingExpr.ResolvedSource, visible);
                    }
                }
            }
        }

        private void TextBlock_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            ListBoxItem aListBoxItem = (sender as DependencyObject)?.FindAncestor<ListBoxItem>();
            ListBox aListBox = aListBoxItem?.FindAncestor<ListBox>(); // still need the outer listbox routed up to (because this technique uses the content).
            // A rename needs exactly one selected item, the clicked item must be that item, and no
            // veto from mouse-down. For example, a first click on item A selects it and is vetoed;
            // a later single click on A schedules a rename.
            if (aListBoxItem != null && aListBox != null && 1 == aListBox.SelectedItems.Count && aListBoxItem.Content == aListBox.SelectedItem && !_rename_mouseDownJustHappened) {
                // The delay is the system double-click time, for example 500 ms. If a second
                // mouse-down comes within that time, it cancels the rename and the gesture becomes
                // a double click.
                _renameTimer = new DispatcherTimer(new TimeSpan(0, 0, 0, 0, (int)Utils.Win32.GetDoubleClickTime()), DispatcherPriority.Normal, (object s, EventArgs args) => {
                    // The timer fires once: it stops and clears itself before asking the list's
                    // view model to begin renaming.
                    _renameTimer.Stop();
                    _renameTimer = null; // clear the timer after count has hit zero
                    (((FrameworkElement)aListBox)?.DataContext as ITextBoxEditing)?.renameClick();
                }, Dispatcher);
                _renameTimer.Start();
            } else {
                _renameTimer?.Stop();
                _renameTimer = null;
            }
            // The veto lasts for a single click only.
            _rename_mouseDownJustHappened = false;
        }

        private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            ListBoxItem aListBoxItem = (sender as DependencyObject)?.FindAncestor<ListBoxItem>();
            // A ClickCount above 1 means a double click, and an unselected item means this click
            // is selecting; either one blocks a rename.
            _rename_mouseDownJustHappened = e.ClickCount > 1 || aListBoxItem == null || !aListBoxItem.IsSelected;
            _renameTimer?.Stop();
            _renameTimer = null;
        }
    }
}

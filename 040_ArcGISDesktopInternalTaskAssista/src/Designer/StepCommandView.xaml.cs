/*
 * Code-behind for a control with two popups, a command picker and an attribute-set picker, which
 * share one pattern. Opening a popup moves keyboard focus into its content. Escape closes it by
 * clearing the matching open flag on the view model. Closing it asks the view model to clean up.
 * Double-clicking a list item passes that item's attribute to the view model for editing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    /// <summary>
    /// Interaction logic for StepCommandView.xaml
    /// </summary>
    internal partial class StepCommandView : UserControl
    {
        public StepCommandView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when DataContext is missing or of another type, which is why the Closed and
        /// double-click handlers check it first.
        /// </summary>
        private StepCommandViewModel ViewModel => DataContext as StepCommandViewModel;

        private void PopupPicker_Opened(object sender, EventArgs e)
        {
            // Focus moves to the first focusable element inside the popup's child, so the user can
            // type or press Escape without clicking first.
            PopupPicker.Child.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        private void PopupPicker_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape is checked on both key down and key up, so either event alone closes the
            // picker.
            if (e.Key == Key.Escape)
                ViewModel.SelectCommandIsOpen = false;
        }

        private void PopupPicker_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                ViewModel.SelectCommandIsOpen = false;
        }

        private void PopupPicker_Closed(object sender, EventArgs e)
        {
            // Cleanup runs only when the view model is still attached.
            if (null != ViewModel)
              ViewModel.CleanupSelectCommandControl();
        }

        private void AttributeSetPopupPicker_Opened(object sender, EventArgs e)
        {
            AttributeSetPopupPicker.Child.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        private void AttributeSetPopupPicker_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                ViewModel.AttributeSetPopupIsOpen = false;
        }

        private void AttributeSetPopupPicker_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                ViewModel.AttributeSetPopupIsOpen = false;
        }

        private void AttributeSetPopupPicker_Closed(object sender, EventArgs e)
        {
            if (null != ViewModel)
              ViewModel.CleanupAttributeSetPopupControl();
        }

        private void listBoxItem_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel == null)
                return;

            // get the TaskAssistantAttribute associated with the ListBoxItem
            TaskAssistantAttribute info = (sender as ListBoxItem).DataContext as TaskAssistantAttribute;

            // Indicate that when attribute editor control is created, we don't want the attribute
            // set popup to be closed.
            ViewModel.AttributeSetPopupStaysOpen = true;

            // The flag is set before this call, so it is already in place while the editor is
            // being created.
            ViewModel.EditAttributeImpl(info);
        }
    }
}

/*
 * Code-behind for a WPF user control that passes mouse and keyboard events from its list items and
 * popup picker to the view model held in DataContext. Double-clicking an item edits that
 * attribute, Enter clears AttributeSetIsOpen, and closing the popup calls the view model's
 * cleanup.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
	/// <summary>
	/// Interaction logic for StepCopyAttributeView.xaml
	/// </summary>
	internal partial class StepCopyAttributeView : System.Windows.Controls.UserControl
	{
		public StepCopyAttributeView()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Null when DataContext is unset or of another type, which the double-click and close
		/// handlers check before use.
		/// </summary>
		private StepCopyAttributeViewModel ViewModel => DataContext as StepCopyAttributeViewModel;

		private void listBoxItem_DoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (ViewModel is null) return;
			ListBoxItem li = sender as ListBoxItem;
			var attr = li.DataContext as TaskAssistantAttribute;
			// PopupStaysOpen is set before EditAttributeImpl runs, so the edit already sees it as
			// true.
			ViewModel.PopupStaysOpen = true; ;
			ViewModel.EditAttributeImpl(attr);
		}

		private void PopupPicker_Opened(object sender, System.EventArgs e)
		{
			// Moves keyboard focus into the popup's content on opening, so that key presses reach
			// the picker's Enter handlers.
			this.PopupPicker.Child.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
		}

		private void PopupPicker_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				ViewModel.AttributeSetIsOpen = false;
			}
		}

		private void PopupPicker_KeyUp(object sender, KeyEventArgs e)
		{
			// Enter is handled on both key down and key up, and either one sets AttributeSetIsOpen
			// to false.
			if (e.Key == Key.Enter)
			{
				ViewModel.AttributeSetIsOpen = false;
			}
		}

		private void PopupPicker_Closed(object sender, System.EventArgs e)
		{
			if (ViewModel is not null)
				ViewModel.CleanupPopupControl();
		}

	}
}

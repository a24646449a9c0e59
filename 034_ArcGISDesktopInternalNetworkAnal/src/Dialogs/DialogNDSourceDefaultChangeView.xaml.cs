using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Dialogs
{
	/// <summary>
	/// Interaction logic for DialogNDSourceDefaultChangeView.xaml
	/// </summary>
	internal partial class DialogNDSourceDefaultChangeView : MetroWindow
	{
		public DialogNDSourceDefaultChangeView()
		{
			InitializeComponent();
		}

		// When a connection item is double clicked the dialog is accepted.
		private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			DialogNDSourceDefaultChangeViewModel vm = this.DataContext as DialogNDSourceDefaultChangeViewModel;
			NDSourceConnectionItemViewModel connItem = (sender as ListBoxItem)?.Content as NDSourceConnectionItemViewModel;

			// The event fires for any item container, so a click that doesn't hit a connection
			// item, or happens before the view model is bound, leaves the dialog open.
			if (vm == null || connItem == null)
			{
				return;
			}

			// Closing is left to the view model; the view doesn't set its own result here.
			vm.DialogResult = true;
		}

		// If the parent is not activated when this dialog is closed, the focus is broken for that window.
		// The user will not be able to work the parent window until it loses and then regains focus.
		private void MetroWindow_Closing(object sender, CancelEventArgs e)
		{
			// Activate is called while the window is still closing, so the owner gets activation
			// before this dialog is gone. Owner is null when the dialog was shown without one, and
			// then nothing is activated.
			this.Owner?.Activate();
		}
	}
}

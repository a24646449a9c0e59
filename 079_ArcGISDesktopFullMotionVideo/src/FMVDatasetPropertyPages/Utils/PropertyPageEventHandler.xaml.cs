using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.FullMotionVideo.FMVDatasetPropertyPages.Utils
{
	/// <summary>
	/// Event handlers for the property page resource dictionary.
	/// </summary>
	internal partial class PropertyPageEventHandler : ResourceDictionary
	{
		/// <summary>
		/// Handler assigned to the text boxes of the property page; focuses the text box and selects its text.
		/// </summary>
		/// <param name="sender">TextBox that raised the event</param>
		/// <param name="e">Not used</param>
		internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			TextBox tb = sender as TextBox;
			if (tb != null)
			{
                Keyboard.Focus(tb);
            }

            // Selection is queued on the dispatcher so it runs after the current binding update
            // and focus change finish; selecting immediately can be undone by the update that
            // raised this event.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new SelectAllDelegate(SelectAll), tb);

		}

		/// <summary>
		/// Delegate type needed because Dispatcher.BeginInvoke takes a Delegate plus an argument.
		/// </summary>
		private delegate void SelectAllDelegate(TextBox tb);
		
		private void SelectAll(TextBox tb)
		{
			tb.SelectAll();
		}
	}
}

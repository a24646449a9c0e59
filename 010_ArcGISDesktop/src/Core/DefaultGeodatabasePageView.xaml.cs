/*
 * Code-behind for the default geodatabase page, which takes a typed or dragged path and passes
 * hyperlink clicks to the view model's two help commands. The drag handlers share
 * _draggingGeodatabase: PreviewDragEnter sets it only for a single dragged file, PreviewDragOver
 * reads it to keep the copy cursor, and Drop or DragLeave clear it. Drop writes the path straight
 * into the wizard's PortalProjectConfigViewModel and then refreshes the TextBox from its binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Interaction logic for DefaultGeodatabasePageView.xaml
	/// </summary>
	internal partial class DefaultGeodatabasePageView : UserControl
	{
		#region Fields

		/// <summary>
		/// True while a drag carrying exactly one file is over the TextBox.
		/// </summary>
		private bool _draggingGeodatabase = false;

		#endregion

		#region Constructors

		public DefaultGeodatabasePageView()
		{
			InitializeComponent();
		}

		#endregion
		
		#region Private Methods

		private void GeodatabaseTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Replace with null removes every occurrence. Setting Text raises TextChanged again,
			// and that second pass finds nothing and stops, so a pasted path wrapped in quotes
			// ends up without them.
			if (GeodatabaseTextBox.Text.Contains(Const.DoubleQuotationMark))
				GeodatabaseTextBox.Text = GeodatabaseTextBox.Text.Replace(Const.DoubleQuotationMark, null);  // strip off any double quotes
		}

		private void GeodatabaseTextBox_Drop(object sender, DragEventArgs e)
		{
			_draggingGeodatabase = false;

			var page = DataContext as DefaultGeodatabasePageViewModel;
			var connectionTemplate = page?.WizardData.PortalProjectConfigViewModel;

			// don't bother with the binding registration since it's easy to set the data model directly
			if (connectionTemplate != null)
			{
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					string[] filePath = (string[])e.Data.GetData(DataFormats.FileDrop);

					if (filePath != null && filePath.Length == 1)
					{
						connectionTemplate.Geodatabase = filePath[0];
						// Pulls the new Geodatabase value back into the TextBox so the dropped
						// path shows at once.
						GeodatabaseTextBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
					}
				}
			}
		}

		private void GeodatabaseTextBox_PreviewDragEnter(object sender, DragEventArgs e)
		{
			// Marked handled so the TextBox's own text drag handling does not override the effect
			// chosen here.
			e.Handled = true;

			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] filePath = (string[])e.Data.GetData(DataFormats.FileDrop);
				// A null list or two or more files are refused with DragDropEffects.None, and the
				// flag stays false.
				if (filePath != null && filePath.Length == 1)
				{
					e.Effects = DragDropEffects.Copy;
					_draggingGeodatabase = true;
				}
				else
					e.Effects = DragDropEffects.None;
			}
			else
				e.Effects = DragDropEffects.None;
		}

		private void GeodatabaseTextBox_PreviewDragOver(object sender, DragEventArgs e)
		{
			e.Handled = true;

			if (_draggingGeodatabase)
				e.Effects = DragDropEffects.Copy;
			else
				e.Effects = DragDropEffects.None;
		}

		private void GeodatabaseTextBox_DragLeave(object sender, DragEventArgs e)
		{
			_draggingGeodatabase = false;
		}
		
		private void Hyperlink_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var wizardPage = DataContext as DefaultGeodatabasePageViewModel;
			if (wizardPage != null)
			{
				wizardPage.HelpCommand.Execute(null);
			}
		}

		private void AuthenticationHelpHyperlink_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var wizardPage = DataContext as DefaultGeodatabasePageViewModel;
			if (wizardPage != null)
			{
				wizardPage.HelpAuthenticationTypeCommand.Execute(null);
			}
		}

		#endregion
	}
}

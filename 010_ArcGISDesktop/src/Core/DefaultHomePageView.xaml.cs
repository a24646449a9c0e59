/*
 * Code-behind for the default home folder page, which takes a typed or dragged folder path and
 * passes hyperlink clicks to the view model's HelpCommand. PreviewDragEnter sets _draggingFolder
 * only when a single path is dragged, PreviewDragOver reads it, and Drop and DragLeave clear it.
 * Drop assigns the path to HomeFolder on the wizard's PortalProjectConfigViewModel directly,
 * without going through the TextBox.
 */
using ArcGIS.Desktop.Framework.Utilities;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Interaction logic for DefaultHomePageView.xaml
	/// </summary>
	internal partial class DefaultHomePageView : UserControl
	{
		#region Fields

		private bool _draggingFolder = false;

		#endregion

		#region Constructors

		public DefaultHomePageView()
		{
			InitializeComponent();
		}

		#endregion

		#region Private Methods

		private void HomeFolderTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Replacing with null deletes each occurrence. The Text assignment fires TextChanged
			// once more, and that pass then finds nothing to strip.
			if (HomeFolderTextBox.Text.Contains(Const.DoubleQuotationMark))
				HomeFolderTextBox.Text = HomeFolderTextBox.Text.Replace(Const.DoubleQuotationMark, null);  // strip off any double quotes
		}

		private void HomeFolderTextBox_Drop(object sender, DragEventArgs e)
		{
			_draggingFolder = false;	

			var page = DataContext as DefaultHomePageViewModel;
			var connectionTemplate = page?.WizardData.PortalProjectConfigViewModel;

			// don't bother with the binding registration since it's easy to set the data model directly
			if (connectionTemplate != null)
			{
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					string[] filePath = (string[])e.Data.GetData(DataFormats.FileDrop);

					// Only a single dragged path is taken; a list of two or more is ignored.
					if (filePath != null && filePath.Length == 1)
						connectionTemplate.HomeFolder = filePath[0];
				}
			}
		}

		private void HomeFolderTextBox_PreviewDragEnter(object sender, DragEventArgs e)
		{
			e.Handled = true;

			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] filePath = (string[])e.Data.GetData(DataFormats.FileDrop);
				if (filePath != null && filePath.Length == 1)
				{
					e.Effects = DragDropEffects.Copy;
					_draggingFolder = true;
				}
				else
					e.Effects = DragDropEffects.None;
			}
			else
				e.Effects = DragDropEffects.None;
		}

		private void HomeFolderTextBox_PreviewDragOver(object sender, DragEventArgs e)
		{
			// Marked handled so the TextBox's built-in drag logic does not reset the effect; a
			// drag refused on entry stays refused until it leaves.
			e.Handled = true;

			if (_draggingFolder)
				e.Effects = DragDropEffects.Copy;
			else
				e.Effects = DragDropEffects.None;
		}

		private void HomeFolderTextBox_DragLeave(object sender, DragEventArgs e)
		{
			_draggingFolder = false;
		}

		private void Hyperlink_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var wizardPage = DataContext as DefaultHomePageViewModel;
			if (wizardPage != null)
			{
				wizardPage.HelpCommand.Execute(null);
			}
		}

		#endregion
	}
}

/*
 * Keeps the LASD view model's IsValid flag in step with validation errors raised by the view's
 * validated text boxes.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
	/// <summary>
	/// Interaction logic for LASDView.xaml
	/// </summary>
	internal partial class LASDView : UserControl
	{
		public LASDView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// All validated editboxes in this view 
		/// register to this event.
		/// </summary>
		private int _errorCount = 0;
		/// <summary>
		/// Counts the errors that ErrorValidationTextBox senders add and remove. For example, two
		/// added and one removed leaves 1, so IsValid stays false until the other clears. Other
		/// senders are ignored.
		/// </summary>
		private void HandleValidationError(object sender, ValidationErrorEventArgs e)
		{
			if (sender is Internal.Framework.Controls.ErrorValidationTextBox)
			{
				LASDViewModel vm = DataContext as LASDViewModel;
                if (e.Action == ValidationErrorEventAction.Added)
                {
                    _errorCount++;
                }
                else if (e.Action == ValidationErrorEventAction.Removed)
                {
                    _errorCount--;
                }

				vm.IsValid = (_errorCount <= 0);
			}
		}
	}
}

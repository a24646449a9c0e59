using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog
{
	internal partial class GeoDatabaseConnectionDialogView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
	{
		/// <summary>
		/// Forwards each firing of this event to the view model's OnSchemaDropdownList.
		/// </summary>
		protected void SchemaListComboOpened(object sender, System.EventArgs e)
		{
			GeoDatabaseConnectionDialogViewModel geoDatabaseConnectionDialogViewModel = this.DataContext as GeoDatabaseConnectionDialogViewModel;
			// The cast gives null when DataContext is unset or of another type, and then the event
			// is ignored.
			if (geoDatabaseConnectionDialogViewModel != null)
			{
				geoDatabaseConnectionDialogViewModel.OnSchemaDropdownList();
			}
		}

		public GeoDatabaseConnectionDialogView()
		{
			// Builds the controls declared in the window's XAML, which must happen before they are
			// used.
			this.InitializeComponent();
		}
	}
}

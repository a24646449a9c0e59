/*
 * WPF code-behind for a database connection dialog. It copies PasswordBox contents as secure
 * strings into the DatabaseConnectionDialogViewModel found in DataContext. It passes
 * dropdown-opened events to that model's list loaders. On the first password change it registers
 * itself with the model, which can then blank the boxes through ClearPassword and
 * ClearRefreshTokenPassword. When the dialog loads, any pending connection string is parsed once.
 */
using System;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
namespace ArcGIS.Desktop.Internal.Catalog
{
	public partial class DatabaseConnectionDialogView : MetroWindow, IPasswordView, IRefreshTokenPasswordView
	{
		public DatabaseConnectionDialogView()
		{
			InitializeComponent();
		}

		private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
		{
			// If DataContext is not this view model, the change is ignored.
			if (base.DataContext is DatabaseConnectionDialogViewModel model)
			{
				model.UserPassword = ((System.Windows.Controls.PasswordBox)sender).SecurePassword;
				// Registration happens only on the first change, so until the user types, the
				// model has no view to clear.
				if (model.PasswordView == null)
				{
					model.PasswordView = this;
				}
			}
		}

		private void RefreshToken_PasswordChanged(object sender, RoutedEventArgs e)
		{
			if (base.DataContext is DatabaseConnectionDialogViewModel model)
			{
				model.RefreshToken = ((System.Windows.Controls.PasswordBox)sender).SecurePassword;
				if (model.RefreshTokenView == null)
				{
					model.RefreshTokenView = this;
				}
			}
		}

		public void ClearPassword()
		{
			passwordCtrl.Password = string.Empty;
		}

		public void ClearRefreshTokenPassword()
		{
			passwordCtrl1.Password = string.Empty;
		}

		protected void DatabaseListComboOpened(object sender, EventArgs e)
		{
			if (base.DataContext is DatabaseConnectionDialogViewModel model)
			{
				// Copies the box's current password just before the list request, so the lookup
				// uses what the box holds now.
				model.UserPassword = passwordCtrl.SecurePassword;
				model.OnDatabaseDropdownList();
			}
		}

		protected void BigQueryProjectIDListComboOpened(object sender, EventArgs e)
		{
			if (base.DataContext is DatabaseConnectionDialogViewModel model)
			{
				model.OnBigQueryProjectIDDropdownList();
			}
		}

		protected void BigQueryDefaultDatasetListComboOpened(object sender, EventArgs e)
		{
			if (base.DataContext is DatabaseConnectionDialogViewModel model)
			{
				model.OnBigQueryDefaultDatasetDropdownList();
			}
		}

		private void DatabaseConnectionDialogView_Loaded(object sender, RoutedEventArgs e)
		{
			if (base.DataContext is DatabaseConnectionDialogViewModel model && !string.IsNullOrEmpty(model.ConnectionString))
			{
				model.GetDatabaseConnectionPropertiesFromConnectionString(model.ConnectionString);
				// Emptying the string lets a later Loaded event skip re-parsing it, so fields the
				// user has since edited are not overwritten.
				model.ConnectionString = string.Empty;
			}
		}
	}
}

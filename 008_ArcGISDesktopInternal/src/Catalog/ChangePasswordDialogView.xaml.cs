/*
 * Window code-behind that pushes each of three PasswordBox values into the
 * ChangePasswordDialogViewModel held in DataContext, then recolors that box red or light gray from
 * the view model's checks. Every handler returns early when DataContext is not that view model.
 * The old-password box turns red whenever IsOldPasswordEqual is false. The new and confirm boxes
 * turn red only when IsNewPasswordEqual is false and the other box's readiness check passes.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Catalog
{
	/// <summary>
	/// Interaction logic for ChangePasswordDialog.xaml
	/// </summary>
	internal partial class ChangePasswordDialogView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
	{
		#region Public Constructors
		public ChangePasswordDialogView()
		{
			InitializeComponent();
		}
		#endregion Public Constructors

		#region Private Methods
		/// <summary>
		/// Old password changed handler.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">E.</param>
		private void PasswordBox_OldPasswordChanged(object sender, System.Windows.RoutedEventArgs e)
		{
			var viewModel = this.DataContext as ChangePasswordDialogViewModel;

			if (viewModel == null)
				return;

			// PasswordBox.Password is not a dependency property, so each change is copied here as
			// a SecureString instead of arriving through a binding.
			viewModel.OldPassword = ((PasswordBox)sender).SecurePassword;

			// Runs after the assignment so the check sees the latest keystroke.
			if (!viewModel.IsOldPasswordEqual())
			{
				((PasswordBox)sender).Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
			}
			else
			{
				((PasswordBox)sender).Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
			}
		}

		/// <summary>
		/// New password changed handler.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">E.</param>
		private void PasswordBox_NewPasswordChanged(object sender, System.Windows.RoutedEventArgs e)
		{
			var viewModel = this.DataContext as ChangePasswordDialogViewModel;

			if (viewModel == null)
				return;

			viewModel.NewPassword = ((PasswordBox)sender).SecurePassword;

			// Gating on the confirm box's readiness keeps this box gray while the new password is
			// typed before anything has been confirmed.
			if (!viewModel.IsNewPasswordEqual() && viewModel.IsConfirmNewPasswordReady())
			{
				((PasswordBox)sender).Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
			}
			else
			{
				((PasswordBox)sender).Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
			}
		}

		/// <summary>
		/// Confirm new password changed handler.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">E.</param>
		private void PasswordBox_ConfirmNewPasswordChanged(object sender, System.Windows.RoutedEventArgs e)
		{
			var viewModel = this.DataContext as ChangePasswordDialogViewModel;

			if (viewModel == null)
				return;

			viewModel.ConfirmNewPassword = ((PasswordBox)sender).SecurePassword;

			// Each handler recolors only its own sender, so the other box keeps its last color
			// until its own text changes.
			if (!viewModel.IsNewPasswordEqual() && viewModel.IsNewPasswordReady())
			{
				((PasswordBox)sender).Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
			}
			else
			{
				((PasswordBox)sender).Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
			}
		}
		#endregion Private Methods
	}
}

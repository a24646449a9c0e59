/*
 * Lets a SecureString be bound onto a PasswordBox: when the attached value changes, the callback
 * converts both the box's current password and the new value to plain strings and writes the new
 * one into the box only if they differ.
 */
using System.Security;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Internal.Catalog
{
	internal static class PasswordUpdated
	{
		public static readonly DependencyProperty UpdatePasswordProperty =
			DependencyProperty.RegisterAttached(
				"UpdatePassword",
				typeof(SecureString),
				typeof(PasswordUpdated),
				new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnUpdatePasswordBindingPropertyChanged)));

		public static void SetUpdatePassword(FrameworkElement element, SecureString value)
		{
			element.SetValue(UpdatePasswordProperty, value);
		}
		public static string GetUpdatePassword(UIElement element)
		{
			// Returns a plain string rather than the stored SecureString, converted by
			// DatabaseConnectionManager.
			return DatabaseConnectionManager.SecureStringToString((SecureString)element.GetValue(UpdatePasswordProperty));
		}

		private static void OnUpdatePasswordBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var passwordBox = d as PasswordBox;
			// The property can be attached to any element, but only a PasswordBox is updated.
			if (passwordBox == null)
			{
				return;
			}

			var secureString1 = e.NewValue as SecureString;
			// A null new value leaves the box's existing password unchanged.
			if (secureString1 != null)
			{
				var psString = DatabaseConnectionManager.SecureStringToString(passwordBox.SecurePassword);
				var secString = DatabaseConnectionManager.SecureStringToString(secureString1);
				// Equal text skips assigning Password.
				if (psString != secString)
				{
					passwordBox.Password = secString;
				}
			}
		}
	}
}

/*
 * Builds a small fixed-size window in code that shows the licensee's name above an OK button,
 * sizes itself to that content and centres on its owner.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Products
{
	/// <summary>
	/// A dialog that shows the licensee of a <see cref="QuaneniaLicense"/>.
	/// </summary>
	internal class LicenseWindow : Window
	{
		public LicenseWindow(QuaneniaLicense license)
		{
			this.Title = "License";
			this.SizeToContent = SizeToContent.WidthAndHeight;
			this.ResizeMode = ResizeMode.NoResize;
			this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			// IsDefault and IsCancel are both set, so Enter and Esc both activate this button.
			var okButton = new Button { Content = "OK", IsDefault = true, IsCancel = true, MinWidth = 75, Margin = new Thickness(0, 12, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
			// Setting DialogResult closes the window, but WPF allows it only when the window was
			// opened with ShowDialog.
			okButton.Click += (s, e) => this.DialogResult = true;

			var panel = new StackPanel { Margin = new Thickness(16) };
			panel.Children.Add(new TextBlock { Text = "Licensed to: " + license.Licensee });
			panel.Children.Add(okButton);
			this.Content = panel;
		}
	}
}

/*
 * Keeps a toggle button in step with its popup: closing the popup, or pressing Escape, unchecks
 * the toggle and returns focus to it, while pressing Space checks it.
 */
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
	/// <summary>
	/// Interaction logic for RunModeControl.xaml
	/// </summary>
	public partial class RunModeControl : UserControl
	{
		public RunModeControl()
		{
			InitializeComponent();
		}

		private void pop_Closed(object sender, System.EventArgs e)
		{
			togg.IsChecked = false;
			togg.Focus();
		}

		private void previewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				pop.IsOpen = false;
				togg.IsChecked = false;
				togg.Focus();
			}
			if (e.Key == Key.Space)
			{
				togg.IsChecked = true;
			}
		}
	}

}

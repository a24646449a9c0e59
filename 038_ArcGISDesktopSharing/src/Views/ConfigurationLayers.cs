/*
 * Restores keyboard focus to a configuration button after its view reloads. A click records the
 * button's Tag text, and the button whose Tag matches it takes focus when it loads.
 */
using System.Windows;

using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
	internal partial class ConfigurationLayers : UserControl
	{
		/// <summary>
		/// Static, so the recorded name outlives the control instance that set it.
		/// </summary>
		private static string _previousBtnName;

		public ConfigurationLayers()
		{
			InitializeComponent();
		}

		private void configBtn_Loaded(object sender, RoutedEventArgs e)
		{
			Button button = sender as Button;
			if (button == null || string.IsNullOrWhiteSpace(_previousBtnName))
			{
				return;
			}
			object tag = button.Tag;
			string buttonName = ((tag != null) ? tag.ToString() : null);
			if (buttonName == _previousBtnName)
			{
				button.Focus();
				// Clearing the name stops buttons that load later from taking focus again.
				_previousBtnName = "";
			}
		}

		private void configBtn_Click(object sender, RoutedEventArgs e)
		{
			Button button = sender as Button;
			if (button != null)
			{
				object tag = button.Tag;
				_previousBtnName = ((tag != null) ? tag.ToString() : null);
			}
			else
			{
				_previousBtnName = "";
			}
		}
	}
}

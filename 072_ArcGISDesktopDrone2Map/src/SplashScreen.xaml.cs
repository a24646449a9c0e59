using ArcGIS.Desktop.Framework;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System;

namespace ArcGIS.Desktop.Drone2Map
{
	/// <summary>
	/// Interaction logic for SplashScreen.xaml
	/// </summary>
	internal partial class SplashScreen : Window
	{
		// this is the singleton instance of this window.
		private static Window _window;

		/// <summary>
		/// Stays false until Shutdown, so OnClosing cancels every other close request, such as
		/// Alt+F4.
		/// </summary>
		private static bool _allowClose;

		/// <summary>
		/// Creates the splash screen and registers it as the single instance.
		/// </summary>
		public SplashScreen()
		{
			InitializeComponent();

			//Set the DPI scaling
			double sf = FrameworkApplication.RegSettings.ScaleFactor;
			// The transform is skipped at scale 1.0. At 1.5 the content lays out half again as
			// large.
			if (sf != 1.0)
				LayoutRoot.LayoutTransform = new ScaleTransform(sf, sf);

			//Set the brushes depending on whether high-contrast is on or off.
			SolidColorBrush fontBrush = null;
			if (SystemParameters.HighContrast)
			{
				fontBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
				logo_glyph_shape.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#141414"));
				MainBackground.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1F1F1F"));
				MainBorder.Visibility = Visibility.Visible;
			}
			else
			{
				// Alpha 0x7F (127 of 255) gives white at about half opacity. High contrast gets
				// fully opaque white instead.
				fontBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#7FFFFFFF"));
			}
			// VersionInfo takes its Foreground from this key through DynamicResource. Add throws
			// if the key already exists.
			this.Resources.Add("Esri_StartPageText", fontBrush);

			if (Internal.Framework.FrameworkApplication.QuerySessionInformation() == Internal.Framework.SessionInformation.ArcGISLicenseLevelBasic)
			{
				Height = 308;
				Width = 628;
				LayoutRoot.Height = 308;
				LayoutRoot.Width = 628;
			};

			// change layout for Right-To-Left
			if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
			{
				// The window mirrors, but the title, glyph and logo stay left-to-right so their
				// artwork is not reversed. Their Canvas.Left offsets are set again for the
				// mirrored layout.
				FlowDirection = FlowDirection.RightToLeft;
				prod_title_Avenir.FlowDirection = FlowDirection.LeftToRight;
				prod_title_Avenir.SetValue(Canvas.LeftProperty, 150.0);
				logo_glyph_shape.FlowDirection = FlowDirection.LeftToRight;
				logo_glyph_shape.SetValue(Canvas.LeftProperty, 25.0);
				Esri_logo.FlowDirection = FlowDirection.LeftToRight;
				Esri_logo.HorizontalAlignment = HorizontalAlignment.Right;
				loading.SetValue(Canvas.LeftProperty, 210.0);
			}

			// Registered last, so Shutdown only ever sees a fully constructed window.
			_window = this;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			//The splashscreen should not be closed until told to
			if (!_allowClose)
			{
				e.Cancel = true;
			}
			else
			{
				base.OnClosing(e);
			}
		}

		/// <summary>
		/// Shuts down this instance.
		/// </summary>
		internal static void Shutdown()
		{
			if (_window == null)
				return;

			// Set before Close so OnClosing lets this close through. Invoke waits until the window
			// has closed on its own thread.
			_allowClose = true;

			// Invoke to synchronously close the hiding window
			_window.Dispatcher.Invoke((Action)delegate
			{
				//Close the window
				_window.Close();
				_window = null;
			});
		}

		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// WindowStyle None leaves no title bar, so the body serves as the drag handle.
			// DragMove needs the left button held down, which this event ensures.
			this.DragMove();
		}
	}
}

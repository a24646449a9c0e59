/*
 * A history-item details window that stays topmost only until its first render and can be dragged
 * with the left mouse button. A 1.5-second timer debounces resizing before the size is saved to
 * the setting that Show reads. Measuring caps its height at three quarters of the work area.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;

using ArcGIS.Desktop.Internal.Core;
using System;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Interaction logic for HistoryItemDetailsWindow.xaml
	/// </summary>
	internal partial class HistoryItemDetailsWindow : Window
	{
		/// <summary>
		/// Disabled until the first resize, and each tick saves the size once.
		/// </summary>
		DispatcherTimer _resizeTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 1500), IsEnabled = false };

		public HistoryItemDetailsWindow()
		{
			InitializeComponent();
			this.SizeChanged += HistoryItemDetailsWindow_SizeChanged;
			_resizeTimer.Tick += _resizeTimer_Tick;

			Topmost = true;
			ContentRendered += ToolDialogFloatingView_ContentRendered;
		}

		/// <summary>
		/// Runs on the first render only, because it unsubscribes itself after clearing Topmost.
		/// </summary>
		static private void ToolDialogFloatingView_ContentRendered(object sender, EventArgs e)
		{
			Window win = sender as Window;
			if (win != null)
			{
				win.Topmost = false;

				win.ContentRendered -= ToolDialogFloatingView_ContentRendered;
			}
		}

		private void _resizeTimer_Tick(object sender, EventArgs e)
		{
			_resizeTimer.IsEnabled = false;
			ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.HistoryItemPopupSize = new Size(ActualWidth, ActualHeight);
			ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.Save();
		}

		private void HistoryItemDetailsWindow_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			_resizeTimer.IsEnabled = true;
			// Stop then Start restarts the countdown, so resizes at 0 s and 1 s lead to a single
			// save at 2.5 s.
			_resizeTimer.Stop();
			_resizeTimer.Start();
		}

		internal void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove needs the left button down, so it is called only while the button is
			// pressed.
			if (e.LeftButton == MouseButtonState.Pressed)
				DragMove();
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			Size s = base.MeasureOverride(availableSize);

			// Example: a 1000-pixel-high work area caps the height at 750, and sizing then
			// switches to manual so the window stops growing with its content.
			var workingHeight = SystemParameters.WorkArea.Height * 0.75;
			if (s.Height > workingHeight)
			{
				s.Height = workingHeight;
				SizeToContent = System.Windows.SizeToContent.Manual;
			}

			if (SizeToContent != System.Windows.SizeToContent.Manual)
			{
				// While the window still sizes to its content, it is moved up so its bottom stays
				// inside the work area.
				if ((Top + s.Height) > SystemParameters.WorkArea.Bottom)
				{
					Top = SystemParameters.WorkArea.Bottom - s.Height;
				}
			}
			return s;
		}
	}
}

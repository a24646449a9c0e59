/*
 * A WPF user control that exposes dependency properties for title content in its opened and closed
 * states, body content, expanded state, the side the expander sits on, and a flashing border.
 * Setting IsFlashing to true starts a 500 ms dispatcher timer. That timer's single tick stops it
 * and resets IsFlashing to false, so the flag stays true for about half a second per flash. The
 * class also raises PropertyChanged through OnPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
	/// <summary>
	/// Interaction logic for OverlayControl.xaml
	/// </summary>
	public partial class OverlayControl : UserControl, INotifyPropertyChanged
	{
		public OverlayControl()
		{
			InitializeComponent();
		}

		#region DependencyProperties

		public static readonly DependencyProperty OpenedTitleContentProperty =
			DependencyProperty.Register("OpenedTitleContent", typeof(UIElement), typeof(OverlayControl), null);

		public static readonly DependencyProperty ClosedTitleContentProperty =
			DependencyProperty.Register("ClosedTitleContent", typeof(UIElement), typeof(OverlayControl), null);

		/// <summary>
		/// The default brush is looked up in the application resources once, when this static field
		/// is registered. If the key is absent or not a Brush, the "as" cast makes the default
		/// null.
		/// </summary>
		public static readonly DependencyProperty ClosedTitleBorderBrushProperty =
			DependencyProperty.Register("ClosedTitleBorderBrush", typeof(Brush), typeof(OverlayControl), new UIPropertyMetadata(Application.Current.Resources["Esri_Gray125"] as Brush));

		public static readonly DependencyProperty ClosedTitleBackgroundBrushProperty =
			DependencyProperty.Register("ClosedTitleBackgroundBrush", typeof(Brush), typeof(OverlayControl), new UIPropertyMetadata(Application.Current.Resources["Esri_Gray100"] as Brush));

		public UIElement OpenedTitleContent
		{
			get { return (UIElement)GetValue(OpenedTitleContentProperty); }
			set { SetValue(OpenedTitleContentProperty, value); }
		}

		public UIElement ClosedTitleContent
		{
			get { return (UIElement)GetValue(ClosedTitleContentProperty); }
			set { SetValue(ClosedTitleContentProperty, value); }
		}

		public Brush ClosedTitleBorderBrush
		{
			get { return (Brush)GetValue(ClosedTitleBorderBrushProperty); }
			set { SetValue(ClosedTitleBorderBrushProperty, value); }
		}

		public Brush ClosedTitleBackgroundBrush
		{
			get { return (Brush)GetValue(ClosedTitleBackgroundBrushProperty); }
			set { SetValue(ClosedTitleBackgroundBrushProperty, value); }
		}

		// Using a DependencyProperty as the backing store for MainBodyContent.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty MainBodyContentProperty =
			DependencyProperty.Register("MainBodyContent", typeof(UIElement), typeof(OverlayControl), null);

		public UIElement MainBodyContent
		{
			get { return (UIElement)GetValue(MainBodyContentProperty); }
			set { SetValue(MainBodyContentProperty, value); }
		}

		// Using a DependencyProperty as the backing store for ControlExpanded.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ControlExpandedProperty =
			DependencyProperty.Register("ControlExpanded", typeof(bool), typeof(OverlayControl), null);

		public bool ControlExpanded
		{
			get { return (bool)GetValue(ControlExpandedProperty); }
			set { SetValue(ControlExpandedProperty, value); }
		}

		public static readonly DependencyProperty ExpanderOnRightProperty =
			DependencyProperty.Register("ExpanderOnRight", typeof(bool), typeof(OverlayControl));

		public bool ExpanderOnRight
		{
			get { return (bool)GetValue(ExpanderOnRightProperty); }
			set { SetValue(ExpanderOnRightProperty, value); }
		}

		/// <summary>
		/// Returns the left-hand toggle button unless ExpanderOnRight is true, so callers always
		/// get the button on the active side.
		/// </summary>
		public System.Windows.Controls.Primitives.ToggleButton ExpanderButton
		{
			get
			{
				if (!ExpanderOnRight)
					return ExpanderButtonOnLeft;
				else
					return ExpanderButtonOnRight;
			}
		}
		#endregion

		#region Flashing Border
		private DispatcherTimer _flashTimer;

		public bool IsFlashing
		{
			get { return (bool)GetValue(IsFlashingProperty); }
			set { SetValue(IsFlashingProperty, value); }
		}

		/// <summary>
		/// Only a change to true starts a flash. The reset to false from the timer tick also passes
		/// through here and is ignored. Setting true while already true raises no change callback,
		/// so no new flash starts.
		/// </summary>
		private static void OnIsFlashingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OverlayControl ctrl = d as OverlayControl;
			if (ctrl != null)
			{
				if (ctrl.IsFlashing)
				{
					ctrl.FlashBorder();
				}
			}
		}

		public static readonly DependencyProperty IsFlashingProperty =
			DependencyProperty.Register("IsFlashing", typeof(bool), typeof(OverlayControl), new UIPropertyMetadata(false, OnIsFlashingChanged));

		/// <summary>
		/// The timer is created lazily, once, and the Tick handler is attached only at creation, so
		/// repeated flashes never stack handlers.
		/// </summary>
		private DispatcherTimer FlashTimer
		{
			get
			{
				if (_flashTimer != null)
					return _flashTimer;
				else
				{
					_flashTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
					_flashTimer.Tick += new EventHandler(DispatcherTimerCallback);
					return _flashTimer;
				}
			}
		}

		private void DispatcherTimerCallback(object sender, EventArgs e)
		{
			// Stopping first makes the tick fire once per flash. Clearing IsFlashing then lets a
			// later true value trigger a new flash.
			FlashTimer.Stop();
			IsFlashing = false;
		}

		private void FlashBorder()
		{
			// A DispatcherTimer raises Tick on its dispatcher's thread, which is where the
			// dependency property can be set.
			FlashTimer.Start();
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// When no name is passed, CallerMemberName supplies the calling member's name. The
		/// null-conditional call does nothing when there are no subscribers.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}

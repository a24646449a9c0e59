/*
 * Shows one shared RecyclingPopup after a short hover or keyboard-focus delay, filled with the
 * content of whichever element was entered, and closes it once the pointer has left both popup and
 * element. Every instance shares two static 0.3 s timers and the current element and behavior.
 * Entering an element stops the close timer, records the sender and this behavior, and starts the
 * show timer; its tick raises PopupOpening, which can cancel, and then shows the popup. Leaving an
 * element or the popup content starts the close timer, whose ticks close the popup only when the
 * cursor is outside both inflated bounds. Pressing a mouse button while moving closes it at once.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Win32;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.Framework.Behaviors;

public class RecyclingPopupBehavior
	: Behavior<FrameworkElement> //ensures the behavior is attached to a FrameworkElement, not a UIElement
{
	public RecyclingPopupBehavior()
	{
	}

	#region statics

	/// <summary>
	/// Defaults to true. Every handler checks it, and Show checks it again after the delay.
	/// </summary>
	public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled",
		typeof(bool),
		typeof(RecyclingPopupBehavior),
		new PropertyMetadata(true));

	/// <summary>
	/// Defaults to true and is passed straight to RecyclingPopup.Show.
	/// </summary>
	public static readonly DependencyProperty DisableFadingProperty =
		DependencyProperty.Register("DisableFading",
			typeof(bool),
			typeof(RecyclingPopupBehavior),
			new PropertyMetadata(true));

	/// <summary>
	/// Defaults to PlacementMode.Right; it is read through the PlacemenentMode property and passed
	/// to RecyclingPopup.Show.
	/// </summary>
	public static readonly DependencyProperty PlacementModeProperty =
		DependencyProperty.Register("PlacemenentMode",
			typeof(PlacementMode),
			typeof(RecyclingPopupBehavior),
			new PropertyMetadata(PlacementMode.Right));

	public static readonly DependencyProperty TargetPopupContentProperty = DependencyProperty.Register("TargetPopupContent",
		typeof(FrameworkElement),
		typeof(RecyclingPopupBehavior),
		new PropertyMetadata(null));

	/// <summary>
	/// Changing the content moves the enter and leave handlers from the old element to the new one.
	/// </summary>
	public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register("PopupContent",
		typeof(FrameworkElement),
		typeof(RecyclingPopupBehavior),
		new PropertyMetadata(null, PopupContentPropertyChanged));

	/// <summary>
	/// The close timer. It stays running and re-checks the cursor every 0.3 s until the cursor is
	/// outside.
	/// </summary>
	private static DispatcherTimer _timer;
	/// <summary>
	/// The show delay. It is one-shot: its tick stops it before showing.
	/// </summary>
	private static DispatcherTimer _mouseTimer;
	/// <summary>
	/// The element most recently entered by mouse or keyboard; Show and IsMouseOutsidePopup read
	/// it.
	/// </summary>
	private static object _currentElement;
	/// <summary>
	/// The behavior that owns _currentElement; it supplies the popup content and options to the
	/// static Show.
	/// </summary>
	private static RecyclingPopupBehavior _current;
	private MouseEventArgs _currentMouseArgs;

	/// <summary>
	/// Both timers are created once for all instances, on the dispatcher of the thread that first
	/// touches the type.
	/// </summary>
	static RecyclingPopupBehavior()
	{
		_timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(.3) };
		_timer.Tick += _timer_Tick;

		_mouseTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(.3) };
		_mouseTimer.Tick += _mouseTimer_Tick;
	}

	#endregion statics

	public bool IsEnabled
	{
		get { return (bool)GetValue(IsEnabledProperty); }
		set { SetValue(IsEnabledProperty, value); }
	}

	public bool DisableFading
	{
		get { return (bool)GetValue(DisableFadingProperty); }
		set { SetValue(DisableFadingProperty, value); }
	}

	public PlacementMode PlacemenentMode
	{
		get { return (PlacementMode)GetValue(PlacementModeProperty); }
		set { SetValue(PlacementModeProperty, value); }
	}

	public FrameworkElement TargetPopupContent
	{
		get { return (FrameworkElement)GetValue(TargetPopupContentProperty); }
		set { SetValue(TargetPopupContentProperty, value); }
	}

	public FrameworkElement PopupContent
	{
		get { return (FrameworkElement)GetValue(PopupContentProperty); }
		set { SetValue(PopupContentProperty, value); }
	}

	public static void PopupContentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		((RecyclingPopupBehavior)d).PopupContentPropertyChanged(e);
	}

	/// <summary>
	/// Old content is unhooked before new content is hooked, so a replaced element no longer drives
	/// the shared timers.
	/// </summary>
	protected virtual void PopupContentPropertyChanged(DependencyPropertyChangedEventArgs e)
	{
		if (e.OldValue != null)
		{
			((FrameworkElement)e.OldValue).MouseEnter -= PopupContent_MouseEnter;
			((FrameworkElement)e.OldValue).MouseLeave -= PopupContent_MouseLeave;
			((FrameworkElement)e.OldValue).GotKeyboardFocus -= PopupContent_KeyboardEnter;
			((FrameworkElement)e.OldValue).LostKeyboardFocus -= PopupContent_KeyboardLeave;
		}
		if (e.NewValue != null)
		{
			((FrameworkElement)e.NewValue).MouseEnter += PopupContent_MouseEnter;
			((FrameworkElement)e.NewValue).MouseLeave += PopupContent_MouseLeave;
			((FrameworkElement)e.NewValue).GotKeyboardFocus += PopupContent_KeyboardEnter;
			((FrameworkElement)e.NewValue).LostKeyboardFocus += PopupContent_KeyboardLeave;
		}
	}

	protected override void OnAttached()
	{
		base.OnAttached();

		AssociatedObject.MouseEnter += AssociatedObject_MouseEnter;
		AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
		AssociatedObject.MouseMove += AssociatedObject_MouseMove;
		AssociatedObject.GotKeyboardFocus += AssociatedObject_KeyEnter;
		AssociatedObject.LostKeyboardFocus += AssociatedObject_KeyLeave;
	}

	protected override void OnDetaching()
	{
		base.OnDetaching();
		AssociatedObject.MouseEnter -= AssociatedObject_MouseEnter;
		AssociatedObject.MouseLeave -= AssociatedObject_MouseLeave;
		AssociatedObject.MouseMove -= AssociatedObject_MouseMove;
		AssociatedObject.GotKeyboardFocus -= AssociatedObject_KeyEnter;
		AssociatedObject.LostKeyboardFocus -= AssociatedObject_KeyLeave;
	}

	/// <summary>
	/// Example: the pointer enters at t=0 and the show timer starts. If it leaves before 0.3 s,
	/// MouseLeave stops that timer and nothing is shown.
	/// </summary>
	private void AssociatedObject_MouseEnter(object sender, MouseEventArgs e)
	{
		if (!IsEnabled) return;

		if (PopupContent == null)
		{
			return;
		}

		// Stopping the close timer here means moving from one element to the next reuses the open
		// popup instead of closing it; the content switches after the show delay.
		_timer.Stop();
		_currentElement = sender;
		_current = this;

		_mouseTimer.Start();
	}

	private void AssociatedObject_KeyEnter(object sender, KeyboardEventArgs e)
	{
		if (!IsEnabled) return;
		if (PopupContent == null) return;

		_timer.Stop();
		_currentElement = sender;
		_current = this;

		_mouseTimer.Start();
	}

	private void AssociatedObject_MouseMove(object sender, MouseEventArgs e)
	{
		if (!IsEnabled) return;
		// Dragging or clicking cancels any pending show and closes the popup immediately without
		// fading.
		if (e.LeftButton == MouseButtonState.Pressed || e.RightButton == MouseButtonState.Pressed)
		{
			_mouseTimer.Stop();
			RecyclingPopup.CloseNoFading();
		}
	}

	/// <summary>
	/// Leaving cancels a pending show. Closing happens only on a later tick, and only if the cursor
	/// is outside both areas.
	/// </summary>
	private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
	{
		if (!IsEnabled) return;
		_mouseTimer.Stop();

		_timer.Start();
	}

	private void AssociatedObject_KeyLeave(object sender, KeyboardEventArgs e)
	{
		if (!IsEnabled) return;
		_mouseTimer.Stop();

		_timer.Start();
	}

	/// <summary>
	/// Entering the popup itself cancels the pending close, so the user can move from the element
	/// into the popup.
	/// </summary>
	private void PopupContent_MouseEnter(object sender, MouseEventArgs e)
	{
		if (!IsEnabled) return;
		_timer.Stop();
	}

	private void PopupContent_MouseLeave(object sender, MouseEventArgs e)
	{
		if (!IsEnabled) return;

		_currentMouseArgs = e;
		_timer.Start();
	}

	private void PopupContent_KeyboardEnter(object sender, KeyboardEventArgs e)
	{
		if (!IsEnabled) return;
		_timer.Stop();
	}

	private void PopupContent_KeyboardLeave(object sender, KeyboardEventArgs e)
	{
		if (!IsEnabled) return;
		_timer.Start();
	}

	/// <summary>
	/// Raises PopupOpening on the current element, with the owning behavior as source; if any
	/// handler marks it Handled, the popup is not shown.
	/// </summary>
	private static void Show()
	{
		if (_currentElement is FrameworkElement)
		{
			var fe = _currentElement as UIElement;

			var ev = new RoutedEventArgs(PopupService.PopupOpeningEvent, _current);
			if (fe != null)
			{
				fe.RaiseEvent(ev);
				if (ev.Handled)
				{
					return;
				}
			}
		}

		// IsEnabled is checked again because it may have changed during the 0.3 s delay.
		if (_current.IsEnabled)
		{
			RecyclingPopup.Show(_current.PopupContent,
				_currentElement as UIElement,
				_current.TargetPopupContent,
				_current.PlacemenentMode,
				_current.DisableFading,
				_currentElement);
		}
	}

	private static void _timer_Tick(object sender, EventArgs e)
	{
		if (IsMouseOutsidePopup())
		{
			_timer.Stop();
			RecyclingPopup.Close();
		}
	}

	/// <summary>
	/// Example: content at screen (100,100) sized 200x50 gives the rectangle (100,100)-(300,150);
	/// inflating it by 30 gives (70,70)-(330,180). A cursor at (320,175) counts as inside, so the
	/// popup stays open. Outside that area, the element's own bounds with a 5 px margin also keep
	/// it open.
	/// </summary>
	private static bool IsMouseOutsidePopup()
	{
		// Any exception, for example when there is no current behavior or content, or an element
		// is no longer on screen, counts as outside, so the popup closes.
		try
		{
			var popupContent = _current.PopupContent;
			if (popupContent.IsVisible)
			{
				var p1 = popupContent.PointToScreen(new Point(0, 0));
				var p2 = popupContent.PointToScreen(new Point(popupContent.ActualWidth, popupContent.ActualHeight));
				var r = new Rect(p1, p2);

				// Inflate by margin around the popup
				r.Inflate(30, 30);
				UnsafeNativeMethods.Win32Point w32Mouse;
				UnsafeNativeMethods.GetCursorPos(out w32Mouse);
				var p = new Point(w32Mouse.X, w32Mouse.Y);

				var contains = r.Contains(p);
				if (!contains
					&& (_currentElement is FrameworkElement currentElement))
				{
					p1 = currentElement.PointToScreen(new Point(0, 0));
					p2 = currentElement.PointToScreen(new Point(currentElement.ActualWidth, currentElement.ActualHeight));
					r = new Rect(p1, p2);

					// Inflate by margin around the current element
					r.Inflate(5, 5);

					// if on currentElement then keep open
					if (r.Contains(p))
					{
						return false;
					}
				}

				return !contains;
			}
		}
		catch
		{
			return true;
		}

		// Content that is not visible also counts as outside, which lets the timer stop.
		return true;
	}

	private static void _mouseTimer_Tick(object sender, EventArgs e)
	{
		_mouseTimer.Stop();
		Show();
	}
}

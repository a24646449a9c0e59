/*
 * Hands mouse capture back to an element after it opens, and replays button clicks that the
 * hand-back would cut short. When the attached IsOpen flag turns true, the element that holds
 * capture at that moment is recorded and the element's PreviewMouseUp is watched. Any change of
 * IsOpen first detaches the previously watched element. The state is static, so only one element
 * is tracked at a time. On mouse up inside, if capture has moved elsewhere and the optional
 * ShouldTakeMouseCapture predicate allows it, capture returns to the recorded element, and a
 * button under the pointer has its action run.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Framework.Behaviors;

public static class PopupCloseBehavior
{
	public static readonly DependencyProperty IsOpenProperty =
		DependencyProperty.RegisterAttached("IsOpen",
		typeof(bool?),
		typeof(PopupCloseBehavior), new FrameworkPropertyMetadata(IsOpenBindingPropertyChanged));

	/// <summary>
	/// Holds an optional predicate; when it is absent, capture is always taken back.
	/// </summary>
	public static readonly DependencyProperty ShouldTakeMouseCaptureProperty =
	DependencyProperty.RegisterAttached("ShouldTakeMouseCapture",
	typeof(Func<bool>),
	typeof(PopupCloseBehavior), new FrameworkPropertyMetadata(null));

	public static void SetIsOpen(FrameworkElement element, bool? value)
	{
		element.SetValue(IsOpenProperty, value);
	}

	public static bool? GetIsOpen(UIElement element)
	{
		return (bool?)element.GetValue(IsOpenProperty);
	}

	/// <summary>
	/// This and _capturedElement are shared by all users, so opening a second element replaces the
	/// first one's tracking.
	/// </summary>
	static FrameworkElement _fe;
	static IInputElement _capturedElement;
	private static void IsOpenBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		// Runs on every IsOpen change, including false and null, so the last watched element is
		// always released first.
		if (_fe != null)
		{
			_fe.PreviewMouseUp -= Element_PreviewMouseUp;
			_fe = null;
		}

		if (e.NewValue != null && ((bool?)e.NewValue).Value)
		{
			// The element holding capture when IsOpen turns true is the one capture is later
			// returned to.
			_capturedElement = Mouse.Captured;
			_fe = d as FrameworkElement;
			if (_fe != null)
			{
				_fe.PreviewMouseUp += Element_PreviewMouseUp;
			}
		}
	}

	private static void Element_PreviewMouseUp(object sender, MouseButtonEventArgs e)
	{
		// Leaves the mouse-up unhandled so it still reaches its normal targets.
		e.Handled = false;
		if (_fe == null)
		{
			return;
		}

		if (_fe.IsMouseCaptureWithin)
		{
			if (Mouse.Captured != _capturedElement && ShouldTakeMouseCapture(_fe))
			{
				var oldButton = Mouse.Captured as ButtonBase;
				// CaptureMode.None releases capture from whatever holds it. Capture then goes back
				// to the recorded element in SubTree mode, so its descendants still get mouse
				// input.
				Mouse.Capture(Mouse.Captured, CaptureMode.None);
				Mouse.Capture(_capturedElement, CaptureMode.SubTree);

				// The button loses capture just before its own mouse-up, so its action is run here
				// instead, but only if the pointer is still over it. RepeatButtons are left out.
				if (oldButton != null && oldButton.IsMouseOver && !(oldButton is RepeatButton))
				{
					if (oldButton is Button)
					{
						// For a plain Button, the automation peer's Invoke pattern raises Click,
						// which also runs any bound command.
						var buttonPeer = new ButtonAutomationPeer(oldButton as Button);
						var invokeProv = buttonPeer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
						invokeProv.Invoke();
					}
					else if (oldButton.Command != null)
					{
						// Other ButtonBase types, such as toggle buttons, only have their Command
						// executed; Click is not raised and their state is not toggled.
						oldButton.Command.Execute(oldButton.CommandParameter);
					}
				}
			}
		}
	}

	public static void SetShouldTakeMouseCapture(DependencyObject d, Func<bool> value)
	{
		d.SetValue(ShouldTakeMouseCaptureProperty, value);
	}

	public static Func<bool> GetShouldTakeMouseCapture(DependencyObject d)
	{
		return (Func<bool>)d.GetValue(ShouldTakeMouseCaptureProperty);
	}

	/// <summary>
	/// A null element or a missing predicate both mean capture should be taken.
	/// </summary>
	private static bool ShouldTakeMouseCapture(DependencyObject d)
	{
		if (d == null)
		{
			return true;
		}
		Func<bool> predicate = GetShouldTakeMouseCapture(d);
		return predicate == null ? true : predicate();
	}
}

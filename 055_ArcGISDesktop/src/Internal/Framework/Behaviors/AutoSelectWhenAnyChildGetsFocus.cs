/*
 * Lets a selectable item become selected when keyboard focus lands on it or on anything inside it.
 * Setting the attached Enabled flag to true subscribes the element to
 * IsKeyboardFocusWithinChanged, and setting it to false unsubscribes it. Each time focus enters,
 * the element's Selector.IsSelected attached property is set to true. Focus leaving never clears
 * the selection.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Framework.Behaviors
{
	class AutoSelectWhenAnyChildGetsFocus
	{
		/// <summary>
		/// Defaults to false, so nothing is hooked until a true value is assigned; the callback
		/// fires only on real changes, which keeps handlers from being added twice.
		/// </summary>
		public static readonly DependencyProperty EnabledProperty =
			 DependencyProperty.RegisterAttached(
				  name: "Enabled",
				  propertyType: typeof(bool),
				  ownerType: typeof(AutoSelectWhenAnyChildGetsFocus),
				  defaultMetadata: new UIPropertyMetadata(defaultValue: false, propertyChangedCallback: Enabled_Changed));

		public static bool GetEnabled(DependencyObject obj)
		{
			return (bool)obj.GetValue(EnabledProperty);
		}

		public static void SetEnabled(DependencyObject obj, bool value)
		{
			obj.SetValue(EnabledProperty, value);
		}

		private static void Enabled_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var newValue = (bool)e.NewValue;
			// The hard cast means setting this on a DependencyObject that is not a UIElement
			// throws InvalidCastException.
			var newTarget = (UIElement)sender;

			if (newValue)
			{
				newTarget.IsKeyboardFocusWithinChanged
					+= TargetUiElement_IsKeyboardFocusWithinChanged;
			}
			else
			{
				newTarget.IsKeyboardFocusWithinChanged
					-= TargetUiElement_IsKeyboardFocusWithinChanged;
			}
		}

		private static void TargetUiElement_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var uie = (UIElement)sender;

			// The event fires both when focus enters and when it leaves; only entry is acted on.
			if (uie.IsKeyboardFocusWithin)
			{
				// Selector.IsSelected is an attached property.
				Selector.SetIsSelected(uie, true);
			}
		}
	}
}

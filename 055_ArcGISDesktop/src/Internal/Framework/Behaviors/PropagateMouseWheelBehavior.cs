/*
 * Marks the tunnelling PreviewMouseWheel as handled on the element, so controls inside never
 * scroll. It then raises a fresh bubbling MouseWheel from the element itself, which lets ancestors
 * such as an outer ScrollViewer handle the wheel instead.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.Framework.Behaviors;

public sealed class PropagateMouseWheelBehavior : Behavior<UIElement>
{
	protected override void OnAttached()
	{
		base.OnAttached();
		AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
	}

	protected override void OnDetaching()
	{
		AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;
		base.OnDetaching();
	}

	private void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
	{
		// Handling the preview also stops the paired bubbling MouseWheel from the original source.
		e.Handled = true;
		var newMouseWheelArgs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
		{
			RoutedEvent = UIElement.MouseWheelEvent
		};
		// The new args keep the original device, timestamp and delta, so ancestors scroll by the
		// same amount.
		AssociatedObject.RaiseEvent(newMouseWheelArgs);
	}
}

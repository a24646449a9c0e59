/*
 * Declares the PopupOpening routed event and attached add and remove handler accessors, so XAML
 * can subscribe on any element. RecyclingPopupBehavior raises it on the hovered element before
 * showing its popup, and a handler that marks it Handled stops the popup.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Framework.Behaviors;

public class PopupService
{
	/// <summary>
	/// Direct routing means only handlers on the element the event is raised on run; it does not
	/// bubble to parents.
	/// </summary>
	public static readonly RoutedEvent PopupOpeningEvent =
		EventManager.RegisterRoutedEvent("PopupOpening",
			RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PopupService));

	public static void AddPopupOpeningHandler(DependencyObject obj, RoutedEventHandler handler)
	{
		// Objects that are not UIElements are ignored without error.
		var uiElement = obj as UIElement;
		if (uiElement != null)
		{
			uiElement.AddHandler(PopupOpeningEvent, handler);
		}
	}

	public static void RemovePopupOpeningHandler(DependencyObject obj, RoutedEventHandler handler)
	{
		var uiElement = obj as UIElement;
		if (uiElement != null)
		{
			uiElement.RemoveHandler(PopupOpeningEvent, handler);
		}
	}
}

/*
 * Attached property that, while true on a UIElement, gives the element keyboard focus each time it
 * becomes visible. Setting it subscribes to IsVisibleChanged, and clearing it unsubscribes.
 */
using System;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

internal static class UIElementFocusOnVisibleBehavior
{
	internal static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(UIElementFocusOnVisibleBehavior), new PropertyMetadata((object)false, OnIsEnabledPropertyChanged));

	internal static void SetIsEnabled(DependencyObject dp, bool value)
	{
		dp.SetValue(IsEnabledProperty, value);
	}

	internal static bool GetIsEnabled(DependencyObject dp)
	{
		return (bool)dp.GetValue(IsEnabledProperty);
	}

	private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
	{
		if (dp is UIElement uIElement)
		{
			object newValue = e.NewValue;
			// A new value that is not a bool counts as false, so the handler is detached.
			if ((((newValue is bool) ? new bool?((bool)newValue) : ((bool?)null)) ?? false) == true)
			{
				uIElement.IsVisibleChanged += UiElement_IsVisibleChanged;
				return;
			}
			uIElement.IsVisibleChanged -= UiElement_IsVisibleChanged;
		}
	}

	private static void UiElement_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		object newValue = e.NewValue;
		if ((((newValue is bool) ? new bool?((bool)newValue) : ((bool?)null)) ?? false) == true && sender is UIElement uIElement)
		{
			// Queued at Loaded priority, so Focus runs after the visibility-change notification
			// has returned, not inside it.
			uIElement.Dispatcher.BeginInvoke(new Action(delegate
			{
				uIElement.Focus();
			}), System.Windows.Threading.DispatcherPriority.Loaded);
		}
	}
}

/*
 * Provides WPF behaviors and attached properties for item views. Three BehaviorContext subclasses
 * set an element's Visibility from its ItemBaseVM on every context change. Menus builds context
 * menus from the view model. ProjectBehaviors turns tree selection, visibility and search events
 * into command calls. Each event hook first removes and then re-adds its static handler, so an
 * element keeps a single subscription however often the property changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using TreeView = System.Windows.Controls.TreeView;

namespace ArcGIS.Desktop.Internal.Core.Views;

internal class HideProjectPathIfCIM : BehaviorContext<FrameworkElement, ItemBaseVM>
{
	protected override void Update()
	{
		// With a null DataContext the element keeps its current visibility.
		if (DataContext != null)
		{
			string cachePath = DataContext?.GraphItem?.CacheItem?.Path;
			// The element is made visible again when a later DataContext passes this check.
			if (string.IsNullOrEmpty(DataContext.Path) || DataContext.Path.Contains("CIMPATH=") || (cachePath != null && cachePath.Contains("CIMPATH=")) || string.IsNullOrEmpty(DataContext.Hyperlink) || (((object)DataContext?.GraphItem?.CacheItem as IDesktopItem)?.IsVirtualShellObject == true))
			{
				base.AssociatedObject.Visibility = Visibility.Collapsed;
			}
			else
			{
				base.AssociatedObject.Visibility = Visibility.Visible;
			}
		}
	}
}
internal class CollapseTextBlockIfNameEqualToTitle : BehaviorContext<TextBlock, ItemBaseVM>
{
	protected override void Update()
	{
		// Both names are trimmed before a case-insensitive comparison, so "Roads " beside "roads"
		// collapses the block, and so does an empty or missing cache name.
		string cacheName = DataContext?.GraphItem?.CacheItem?.Name?.Trim();
		string displayName = DataContext?.DisplayName?.Trim();
		Visibility visibility = Visibility.Visible;
		if (string.IsNullOrEmpty(cacheName) || string.Compare(cacheName, displayName, StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			visibility = Visibility.Collapsed;
		}
		base.AssociatedObject.Visibility = visibility;
	}
}
internal class CollapseTextBlockIfEmpty : BehaviorContext<TextBlock, ItemBaseVM>
{
	protected override void Update()
	{
		// An exception, such as a TextBlock without a Text binding, is swallowed and leaves the
		// visibility unchanged.
		try
		{
			string boundText = "";
			System.Windows.Data.BindingExpression bindingExpression = base.AssociatedObject.GetBindingExpression(TextBlock.TextProperty);
			// When the binding still points at an older data item, the source property is read by
			// reflection from the new DataContext instead of from Text, which may not have
			// refreshed yet.
			if ((object)bindingExpression.DataItem != base.AssociatedObject.DataContext)
			{
				string resolvedSourcePropertyName = bindingExpression.ResolvedSourcePropertyName;
				if (!string.IsNullOrEmpty(resolvedSourcePropertyName))
				{
					ItemBaseVM itemBaseVM = base.AssociatedObject.DataContext as ItemBaseVM;
					boundText = itemBaseVM.GetType().GetProperty(resolvedSourcePropertyName).GetValue(itemBaseVM) as string;
				}
			}
			else
			{
				boundText = base.AssociatedObject.Text;
			}
			if (!string.IsNullOrEmpty(boundText))
			{
				boundText = boundText.Trim();
			}
			base.AssociatedObject.Visibility = (string.IsNullOrEmpty(boundText) ? Visibility.Collapsed : Visibility.Visible);
		}
		catch
		{
		}
	}
}
public class Menus
{
	/// <summary>
	/// The suppress flag is read only when ContextMenu changes, so it must be set before that
	/// change to take effect.
	/// </summary>
	public static readonly DependencyProperty SupressContextMenuProperty = DependencyProperty.RegisterAttached("SupressContextMenu", typeof(bool), typeof(Menus), new FrameworkPropertyMetadata(false));

	public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached("ContextMenu", typeof(string), typeof(Menus), new FrameworkPropertyMetadata(null, OnContextMenuChanged));

	public static void SetSupressContextMenu(UIElement element, bool value)
	{
		element.SetValue(SupressContextMenuProperty, value);
	}

	public static bool GetSupressContextMenu(UIElement element)
	{
		return (bool)element.GetValue(SupressContextMenuProperty);
	}

	public static void SetContextMenu(UIElement element, string value)
	{
		element.SetValue(ContextMenuProperty, value);
	}

	public static string GetContextMenu(UIElement element)
	{
		return (string)element.GetValue(ContextMenuProperty);
	}

	private static void OnContextMenuChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		if (sender is not FrameworkElement frameworkElement || (bool)frameworkElement.GetValue(SupressContextMenuProperty))
		{
			return;
		}
		// The string value only triggers the rebuild; a DataContext other than an ItemBaseVM sets
		// the menu to null.
		frameworkElement.ContextMenu = (frameworkElement.DataContext as ItemBaseVM)?.GetMenu();
	}
}
internal class GalleryEvent
{
	/// <summary>
	/// A bubbling routed event, so ancestors of the element that raises it can handle it.
	/// </summary>
	public static readonly RoutedEvent GalleryActionExecutedEvent = EventManager.RegisterRoutedEvent("GalleryActionExecuted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GalleryEvent));
}
internal class ProjectBehaviors
{
	public static readonly DependencyProperty CustomCollectionViewProperty = DependencyProperty.RegisterAttached("CustomView", typeof(System.Windows.Input.ICommand), typeof(ProjectBehaviors), new FrameworkPropertyMetadata(null, OnCustomCollectionViewChanged));

	public static readonly DependencyProperty SelectedItemChangedProperty = DependencyProperty.RegisterAttached("SelectedItemChangedCommand", typeof(System.Windows.Input.ICommand), typeof(ProjectBehaviors), new FrameworkPropertyMetadata(null, OnSelectedItemChanged));

	public static readonly DependencyProperty DetectVisibleProperty = DependencyProperty.RegisterAttached("OnVisibleCommand", typeof(object), typeof(ProjectBehaviors), new FrameworkPropertyMetadata(null, OnDetectVisibleChanged));

	public static readonly DependencyProperty SearchCommandProperty = DependencyProperty.RegisterAttached("SearchCommand", typeof(System.Windows.Input.ICommand), typeof(ProjectBehaviors), new FrameworkPropertyMetadata(null, OnSearchCommand));

	public static void SetCustomView(UIElement element, System.Windows.Input.ICommand value)
	{
		element.SetValue(CustomCollectionViewProperty, value);
	}

	public static System.Windows.Input.ICommand GetCustomView(UIElement element)
	{
		return (System.Windows.Input.ICommand)element.GetValue(CustomCollectionViewProperty);
	}

	private static void OnCustomCollectionViewChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		(e.NewValue as System.Windows.Input.ICommand)?.Execute(sender);
	}

	public static void SetSelectedItemChangedCommand(UIElement element, object value)
	{
		element.SetValue(SelectedItemChangedProperty, value);
	}

	public static object GetSelectedItemChangedCommand(UIElement element)
	{
		return element.GetValue(SelectedItemChangedProperty);
	}

	private static void OnSelectedItemChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		if (!(sender is TreeView treeView))
		{
			return;
		}
		// A single handler is kept attached; it runs the command currently set on the tree view.
		treeView.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
		treeView.SelectedItemChanged += OnTreeViewSelectedItemChanged;
	}

	private static void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
	{
		((sender as DependencyObject)?.GetValue(SelectedItemChangedProperty) as System.Windows.Input.ICommand)?.Execute(e.NewValue);
	}

	public static void SetOnVisibleCommand(UIElement element, object value)
	{
		element.SetValue(DetectVisibleProperty, value);
	}

	public static object GetOnVisibleCommand(UIElement element)
	{
		return element.GetValue(DetectVisibleProperty);
	}

	private static void OnDetectVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		if (sender is FrameworkElement frameworkElement)
		{
			frameworkElement.IsVisibleChanged -= OnElementIsVisibleChanged;
			frameworkElement.IsVisibleChanged += OnElementIsVisibleChanged;
		}
	}

	private static void OnElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		// Only a change to visible runs the command, with a null parameter and only if CanExecute
		// allows it.
		if (true.Equals(e.NewValue))
		{
			if ((sender as DependencyObject)?.GetValue(DetectVisibleProperty) is System.Windows.Input.ICommand command && command.CanExecute(null))
			{
				command.Execute(null);
			}
		}
	}

	public static void SetSearchCommand(UIElement element, System.Windows.Input.ICommand value)
	{
		element.SetValue(SearchCommandProperty, value);
	}

	public static System.Windows.Input.ICommand GetSearchCommand(UIElement element)
	{
		return (System.Windows.Input.ICommand)element.GetValue(SearchCommandProperty);
	}

	private static void OnSearchCommand(object sender, DependencyPropertyChangedEventArgs e)
	{
		if (sender is FrameworkElement frameworkElement)
		{
			frameworkElement.RemoveHandler(SearchTextBox.SearchEvent, new RoutedEventHandler(OnElementSearch));
			frameworkElement.AddHandler(SearchTextBox.SearchEvent, new RoutedEventHandler(OnElementSearch));
		}
	}

	private static void OnElementSearch(object sender, RoutedEventArgs e)
	{
		if ((sender as DependencyObject)?.GetValue(SearchCommandProperty) is System.Windows.Input.ICommand command)
		{
			// The event is marked handled whenever a command is set, even when the source is not a
			// TextBox or CanExecute refuses the text.
			e.Handled = true;
			if (e.OriginalSource is TextBox { Text: var text } && command.CanExecute(text))
			{
				command.Execute(text);
			}
		}
	}
}

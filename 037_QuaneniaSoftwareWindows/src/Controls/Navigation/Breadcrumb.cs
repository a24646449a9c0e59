/*
 * Keeps a selected item, its trail from the root and its path text in step, asking the owner for
 * every conversion through the ConvertItem routed event. Setting SelectedItem asks for a trail and
 * then a path; setting a non-empty SelectedPath asks for a trail and selects its last item. The
 * _updating flag lets each side write the other without the two change handlers calling back into
 * each other. The SelectItem command sets SelectedItem from its parameter, and items are shown in
 * BreadcrumbItem containers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Navigation.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Navigation {

	/// <summary>
	/// A breadcrumb bar: shows the trail of items from the root down to the selected item, and lets the
	/// path be typed. The owner converts items to path text and paths or items to trails through the
	/// <see cref="ConvertItem"/> event.
	/// </summary>
	public class Breadcrumb : ItemsControl, IBreadcrumbCommon {

		/// <summary>Selects the item given as the command's parameter.</summary>
		public static readonly RoutedCommand SelectItem = new RoutedCommand(nameof(SelectItem), typeof(Breadcrumb));

		/// <summary>
		/// Bubbles, so a handler on any ancestor can fill in the trail or path; the arguments carry
		/// the root item, the item, the path and the trail known so far.
		/// </summary>
		public static readonly RoutedEvent ConvertItemEvent = EventManager.RegisterRoutedEvent(nameof(ConvertItem), RoutingStrategy.Bubble,
			typeof(System.EventHandler<BreadcrumbConvertItemEventArgs>), typeof(Breadcrumb));

		/// <summary>
		/// Two-way by default; on each change the trail and path are rebuilt first and
		/// SelectedItemChanged is raised after, even when the change comes from a typed path while
		/// _updating is set.
		/// </summary>
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(Breadcrumb),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => {
				((Breadcrumb)d).OnSelectedItemChanged(e.NewValue);
				((Breadcrumb)d).RaiseEvent(new ObjectPropertyChangedRoutedEventArgs(SelectedItemChangedEvent, e.OldValue, e.NewValue));
			}));

		public static readonly RoutedEvent SelectedItemChangedEvent = EventManager.RegisterRoutedEvent(nameof(SelectedItemChanged), RoutingStrategy.Bubble,
			typeof(System.EventHandler<ObjectPropertyChangedRoutedEventArgs>), typeof(Breadcrumb));

		/// <summary>
		/// Two-way by default so typed text flows back to a bound source; only
		/// OnSelectedPathChanged reacts to it.
		/// </summary>
		public static readonly DependencyProperty SelectedPathProperty = DependencyProperty.Register(nameof(SelectedPath), typeof(string), typeof(Breadcrumb),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((Breadcrumb)d).OnSelectedPathChanged((string)e.NewValue)));

		public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register(nameof(IsEditing), typeof(bool), typeof(Breadcrumb),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>
		/// The key stays private, so only this class can set Trail; outside code can read it but
		/// not write it.
		/// </summary>
		private static readonly DependencyPropertyKey TrailPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Trail), typeof(IList), typeof(Breadcrumb),
			new PropertyMetadata(null));

		public static readonly DependencyProperty TrailProperty = TrailPropertyKey.DependencyProperty;

		/// <summary>
		/// These menu item styles, selectors and templates are plain registered properties with no
		/// default value and no change callback.
		/// </summary>
		public static readonly DependencyProperty MenuItemContainerStyleProperty = DependencyProperty.Register(nameof(MenuItemContainerStyle), typeof(Style), typeof(Breadcrumb));
		public static readonly DependencyProperty MenuItemContainerStyleSelectorProperty = DependencyProperty.Register(nameof(MenuItemContainerStyleSelector), typeof(StyleSelector), typeof(Breadcrumb));
		public static readonly DependencyProperty MenuItemContainerExpandedStyleProperty = DependencyProperty.Register(nameof(MenuItemContainerExpandedStyle), typeof(Style), typeof(Breadcrumb));
		public static readonly DependencyProperty MenuItemContainerExpandedStyleSelectorProperty = DependencyProperty.Register(nameof(MenuItemContainerExpandedStyleSelector), typeof(StyleSelector), typeof(Breadcrumb));
		public static readonly DependencyProperty MenuItemTemplateProperty = DependencyProperty.Register(nameof(MenuItemTemplate), typeof(DataTemplate), typeof(Breadcrumb));
		public static readonly DependencyProperty MenuItemTemplateSelectorProperty = DependencyProperty.Register(nameof(MenuItemTemplateSelector), typeof(DataTemplateSelector), typeof(Breadcrumb));
		public static readonly DependencyProperty MenuItemExpandedTemplateProperty = DependencyProperty.Register(nameof(MenuItemExpandedTemplate), typeof(DataTemplate), typeof(Breadcrumb));
		public static readonly DependencyProperty MenuItemExpandedTemplateSelectorProperty = DependencyProperty.Register(nameof(MenuItemExpandedTemplateSelector), typeof(DataTemplateSelector), typeof(Breadcrumb));

		/// <summary>
		/// True while one handler writes the other property, so the handler that write triggers
		/// returns at once instead of asking the owner again.
		/// </summary>
		private bool _updating;

		static Breadcrumb() {
			// A parameter that is a BreadcrumbItem container selects the item it holds, any other
			// parameter is selected as it is; the command can run only with a non-null parameter.
			CommandManager.RegisterClassCommandBinding(typeof(Breadcrumb), new CommandBinding(SelectItem,
				(s, e) => ((Breadcrumb)s).SelectedItem = e.Parameter is BreadcrumbItem container ? container.Item : e.Parameter,
				(s, e) => e.CanExecute = e.Parameter != null));
		}

		/// <summary>Raised when an item must be converted to its path or trail, or a typed path to a trail.</summary>
		public event System.EventHandler<BreadcrumbConvertItemEventArgs> ConvertItem {
			add { AddHandler(ConvertItemEvent, value); }
			remove { RemoveHandler(ConvertItemEvent, value); }
		}

		/// <summary>Raised after the selected item has changed.</summary>
		public event System.EventHandler<ObjectPropertyChangedRoutedEventArgs> SelectedItemChanged {
			add { AddHandler(SelectedItemChangedEvent, value); }
			remove { RemoveHandler(SelectedItemChangedEvent, value); }
		}

		/// <summary>The item at the end of the trail.</summary>
		public object SelectedItem {
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		/// <summary>The path text of the selected item; setting it navigates to the item it names.</summary>
		public string SelectedPath {
			get { return (string)GetValue(SelectedPathProperty); }
			set { SetValue(SelectedPathProperty, value); }
		}

		/// <summary>Whether the path is shown as text to edit.</summary>
		public bool IsEditing {
			get { return (bool)GetValue(IsEditingProperty); }
			set { SetValue(IsEditingProperty, value); }
		}

		/// <summary>The items from the root down to the selected item.</summary>
		public IList Trail {
			get { return (IList)GetValue(TrailProperty); }
		}

		/// <summary>The first item, where every trail starts.</summary>
		public object RootItem {
			// Null when there are no items; RaiseConvertItem passes this to the owner as the start
			// of every trail.
			get { return this.Items.Count > 0 ? this.Items[0] : null; }
		}

		public Style MenuItemContainerStyle {
			get { return (Style)GetValue(MenuItemContainerStyleProperty); }
			set { SetValue(MenuItemContainerStyleProperty, value); }
		}

		public StyleSelector MenuItemContainerStyleSelector {
			get { return (StyleSelector)GetValue(MenuItemContainerStyleSelectorProperty); }
			set { SetValue(MenuItemContainerStyleSelectorProperty, value); }
		}

		public Style MenuItemContainerExpandedStyle {
			get { return (Style)GetValue(MenuItemContainerExpandedStyleProperty); }
			set { SetValue(MenuItemContainerExpandedStyleProperty, value); }
		}

		public StyleSelector MenuItemContainerExpandedStyleSelector {
			get { return (StyleSelector)GetValue(MenuItemContainerExpandedStyleSelectorProperty); }
			set { SetValue(MenuItemContainerExpandedStyleSelectorProperty, value); }
		}

		public DataTemplate MenuItemTemplate {
			get { return (DataTemplate)GetValue(MenuItemTemplateProperty); }
			set { SetValue(MenuItemTemplateProperty, value); }
		}

		public DataTemplateSelector MenuItemTemplateSelector {
			get { return (DataTemplateSelector)GetValue(MenuItemTemplateSelectorProperty); }
			set { SetValue(MenuItemTemplateSelectorProperty, value); }
		}

		public DataTemplate MenuItemExpandedTemplate {
			get { return (DataTemplate)GetValue(MenuItemExpandedTemplateProperty); }
			set { SetValue(MenuItemExpandedTemplateProperty, value); }
		}

		public DataTemplateSelector MenuItemExpandedTemplateSelector {
			get { return (DataTemplateSelector)GetValue(MenuItemExpandedTemplateSelectorProperty); }
			set { SetValue(MenuItemExpandedTemplateSelectorProperty, value); }
		}

		/// <summary>
		/// Each item not already a BreadcrumbItem is wrapped in a new one.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride() {
			return new BreadcrumbItem();
		}

		protected override bool IsItemItsOwnContainerOverride(object item) {
			return item is BreadcrumbItem;
		}

		/// <summary>
		/// A new selected item: its trail and path are asked of the owner (an item alone makes the trail
		/// when the owner gives none).
		/// </summary>
		private void OnSelectedItemChanged(object item) {
			// Set when OnSelectedPathChanged has already stored the trail for this item, so asking
			// the owner again is skipped.
			if (_updating)
				return;
			IList trail = null;
			string path = null;
			if (item != null) {
				var trailArgs = RaiseConvertItem(BreadcrumbConvertItemTargetType.Trail, item, null, null);
				// When the owner gives no trail, the item alone is the trail: selecting X with no
				// handler gives Trail = [X].
				trail = trailArgs.Trail ?? new List<object> { item };
				// The path is asked for second, with the trail just found and any path the trail
				// handler left in its arguments, so the owner can build the text from the trail.
				path = RaiseConvertItem(BreadcrumbConvertItemTargetType.Path, item, trailArgs.Path, trail).Path;
			}
			// Writing SelectedPath here would otherwise run OnSelectedPathChanged and ask the
			// owner for a trail a second time.
			_updating = true;
			try {
				SetValue(TrailPropertyKey, trail);
				SelectedPath = path;
			}
			finally {
				_updating = false;
			}
		}

		/// <summary>A typed path: the owner gives its trail, whose last item becomes the selected item.</summary>
		private void OnSelectedPathChanged(string path) {
			// An empty or null path changes nothing, so clearing the text keeps the current
			// selection and trail.
			if (_updating || string.IsNullOrEmpty(path))
				return;
			var args = RaiseConvertItem(BreadcrumbConvertItemTargetType.Trail, null, path, null);
			// A path the owner cannot resolve leaves the selection, the trail and the editing
			// state as they were.
			if (args.Trail == null || args.Trail.Count == 0)
				return;
			_updating = true;
			try {
				SetValue(TrailPropertyKey, args.Trail);
				// The last item of the trail is the selected one: a trail [Root, A, B] selects B,
				// and the guard stops OnSelectedItemChanged from rebuilding the trail just stored.
				SelectedItem = args.Trail[args.Trail.Count - 1];
			}
			finally {
				_updating = false;
			}
			// Editing ends only once the path has resolved, since a failed path returns before
			// this line.
			this.IsEditing = false;
		}

		private BreadcrumbConvertItemEventArgs RaiseConvertItem(BreadcrumbConvertItemTargetType targetType, object item, string path, IList trail) {
			// The owner writes its answer into these arguments while the event is raised, so the
			// caller reads Trail or Path from the returned object.
			var args = new BreadcrumbConvertItemEventArgs(ConvertItemEvent, this, targetType, this.RootItem, item, path, trail);
			RaiseEvent(args);
			return args;
		}
	}
}

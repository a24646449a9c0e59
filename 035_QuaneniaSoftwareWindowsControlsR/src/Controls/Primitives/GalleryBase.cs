using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {

	/// <summary>
	/// The base class for controls that present a gallery which allows the user to select from a predefined list of values.
	/// </summary>
	public abstract class GalleryBase : ItemsControlBase {

		// Registered events
		public static readonly RoutedEvent ActiveItemChangedEvent = RibbonControlService.ActiveItemChangedEvent.AddOwner(typeof(GalleryBase));
		public static readonly RoutedEvent ItemClickEvent = RibbonControlService.ItemClickEvent.AddOwner(typeof(GalleryBase));
		/// <summary>
		/// Declared with a bubbling strategy, so handlers on ancestor elements also receive
		/// selection changes.
		/// </summary>
		public static readonly RoutedEvent SelectedItemChangedEvent = EventManager.RegisterRoutedEvent("SelectedItemChanged", RoutingStrategy.Bubble, typeof(EventHandler<ObjectPropertyChangedRoutedEventArgs>), typeof(GalleryBase));

		// Private members
		private object defaultCommandParameter = null;
		/// <summary>
		/// True only between a preview that ran while IsPreviewEnabled was set and the next commit
		/// or cancel; it gates whether leaving the control sends a CancelPreview.
		/// </summary>
		private bool isPreviewActive;

		// Dependency property registrations
		private static readonly DependencyPropertyKey ItemSizePropertyKey = DependencyProperty.RegisterReadOnly("ItemSize", typeof(Size), typeof(GalleryBase), new FrameworkPropertyMetadata(Size.Empty));
		/// <summary>
		/// Read-only so only hover tracking and selection changes move it; every change raises
		/// ActiveItemChanged through the callback.
		/// </summary>
		private static readonly DependencyPropertyKey ActiveItemPropertyKey = DependencyProperty.RegisterReadOnly("ActiveItem", typeof(object), typeof(GalleryBase), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnActiveItemPropertyValueChanged)));
		public static readonly DependencyProperty ActiveItemProperty = ActiveItemPropertyKey.DependencyProperty;
		public static readonly DependencyProperty IsPreviewEnabledProperty = DependencyProperty.Register("IsPreviewEnabled", typeof(bool), typeof(GalleryBase), new FrameworkPropertyMetadata(false));
		public static readonly DependencyProperty IsSelectionHighlightVisibleProperty = DependencyProperty.Register("IsSelectionHighlightVisible", typeof(bool), typeof(GalleryBase), new FrameworkPropertyMetadata(true, new PropertyChangedCallback(OnIsSelectionHighlightVisiblePropertyValueChanged)));
		public static readonly DependencyProperty ItemSizeProperty = ItemSizePropertyKey.DependencyProperty;
		/// <summary>
		/// Binds two-way by default, so a plain binding writes user picks back to the source.
		/// </summary>
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(GalleryBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnSelectedItemPropertyValueChanged)));
		public static readonly DependencyProperty ZoomedInItemTemplateProperty = DependencyProperty.Register("ZoomedInItemTemplate", typeof(DataTemplate), typeof(GalleryBase), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnZoomedInItemTemplatePropertyValueChanged)));
		public static readonly DependencyProperty ZoomedInItemTemplateSelectorProperty = DependencyProperty.Register("ZoomedInItemTemplateSelector", typeof(DataTemplateSelector), typeof(GalleryBase), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnZoomedInItemTemplateSelectorPropertyValueChanged)));

		/// <summary>
		/// Occurs when the <see cref="GalleryBase.ActiveItem" /> property is changed.
		/// </summary>
		[System.ComponentModel.Description("Occurs when the ActiveItem property is changed.")]
		public event EventHandler<ObjectPropertyChangedRoutedEventArgs> ActiveItemChanged {
			add { AddHandler(ActiveItemChangedEvent, value); }
			remove { RemoveHandler(ActiveItemChangedEvent, value); }
		}

		/// <summary>
		/// Occurs after a click event occurs on an item in the control.
		/// </summary>
		[System.ComponentModel.Description("Occurs after a click event occurs on an item in the control.")]
		public event EventHandler<ObjectItemRoutedEventArgs> ItemClick {
			add { AddHandler(ItemClickEvent, value); }
			remove { RemoveHandler(ItemClickEvent, value); }
		}

		/// <summary>
		/// Occurs when the <see cref="GalleryBase.SelectedItem" /> property is changed.
		/// </summary>
		[System.ComponentModel.Description("Occurs when the SelectedItem property is changed.")]
		public event EventHandler<ObjectPropertyChangedRoutedEventArgs> SelectedItemChanged {
			add { AddHandler(SelectedItemChangedEvent, value); }
			remove { RemoveHandler(SelectedItemChangedEvent, value); }
		}

		/// <summary>
		/// Initializes the <see cref="GalleryBase" /> class.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static GalleryBase() {
			// Galleries are not tab stops or focusable themselves; keyboard handling is left to
			// the items and the ribbon.
			IsTabStopProperty.OverrideMetadata(typeof(GalleryBase), new FrameworkPropertyMetadata(false));
			FocusableProperty.OverrideMetadata(typeof(GalleryBase), new FrameworkPropertyMetadata(false));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GalleryBase" /> class.
		/// </summary>
		protected GalleryBase() {
			// Selection highlight can only be applied once containers exist, so the generator
			// status is watched.
			ItemContainerGenerator.StatusChanged += OnItemContainerGeneratorStatusChanged;
		}

		private static bool AreValuesEqual(object itemInControlValue, object updatedValue) {
			var itemInControlSolidColorBrush = itemInControlValue as System.Windows.Media.SolidColorBrush;
			var updatedValueSolidColorBrush = updatedValue as System.Windows.Media.SolidColorBrush;
			// Two solid brushes count as equal when color and opacity match, even if they are
			// different instances; any other pair falls back to Equals, which throws if the item
			// value is null.
			if (itemInControlSolidColorBrush != null && updatedValueSolidColorBrush != null)
				return (itemInControlSolidColorBrush.Color == updatedValueSolidColorBrush.Color && itemInControlSolidColorBrush.Opacity == updatedValueSolidColorBrush.Opacity);
			else
				return itemInControlValue.Equals(updatedValue);
		}

		/// <summary>
		/// Gets whether at least one zoomed in item template is defined.
		/// </summary>
		internal bool CanZoomIn {
			get { return ((ZoomedInItemTemplate != null) || (ZoomedInItemTemplateSelector != null)); }
		}

		/// <summary>
		/// Notifies the gallery that a preview should be cancelled.
		/// </summary>
		internal void NotifyCancelPreview(bool raiseCancelPreviewNotification) {

			// If preview is active, notify
			if ((isPreviewActive) && (ActiveItem != null)) {
				// Without a notification the flag is cleared silently, leaving the command
				// unexecuted.
				if (raiseCancelPreviewNotification)
					RaiseClickEvent(ValueCommandParameterAction.CancelPreview, ExecuteReason.Unknown);
				else
					isPreviewActive = false;
			}
		}

		/// <summary>
		/// Notifies the gallery that a <see cref="GalleryItem" /> was clicked.
		/// </summary>
		internal void NotifyGalleryItemClick(GalleryItem item, ExecuteReason reason) {
			// Order matters: SelectedItem is set first so the commit parameter carries the new
			// value, and ItemClick fires last, after the command has run.
			SelectedItem = item.DataContext;
			RaiseClickEvent(ValueCommandParameterAction.Commit, reason);
			OnItemClick(new ObjectItemRoutedEventArgs(item.DataContext));
		}

		/// <summary>
		/// Notifies the gallery that a <see cref="GalleryItem" /> was mouse moved.
		/// </summary>
		internal void NotifyGalleryItemMouseMove(GalleryItem item) {
			// Reference comparison, so moving within the same item does not re-run the preview on
			// every mouse move.
			if (ActiveItem != item.DataContext) {
				ActiveItem = item.DataContext;
				RaiseClickEvent(ValueCommandParameterAction.Preview, ExecuteReason.Mouse);
			}
		}

		/// <summary>
		/// Called when the ActiveItem dependency property is changed.
		/// </summary>
		private static void OnActiveItemPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((GalleryBase)obj).OnActiveItemChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Called when the IsSelectionHighlightVisible dependency property is changed.
		/// </summary>
		private static void OnIsSelectionHighlightVisiblePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			GalleryBase galleryBase = (GalleryBase)obj;
			// The container of the current selection, if any, is looked up and its highlight
			// updated.
			GalleryItem lastSelected = galleryBase.SelectedItem != null ? galleryBase.ItemContainerGenerator.ContainerFromItem(galleryBase.SelectedItem) as GalleryItem : null;
			if (lastSelected != null) {
				if (true.Equals(e.NewValue))
					(lastSelected).IsSelected = true;
				else
					(lastSelected).IsSelected = false;
			}
		}

		/// <summary>
		/// Sent when the container status changes.
		/// </summary>
		private void OnItemContainerGeneratorStatusChanged(object sender, EventArgs e) {
			if (ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated) {
				// With grouping, containers sit inside group containers that may not be realized
				// yet, so the highlight is deferred to Input priority.
				if (GroupStyle == null)
					SetIsSelectedOnSelectedItem();
				else
					Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new System.Windows.Threading.DispatcherOperationCallback((d) => {
						SetIsSelectedOnSelectedItem();
						return null;
					}), null);
			}
		}

		/// <summary>
		/// Called when the SelectedItem dependency property is changed.
		/// </summary>
		private static void OnSelectedItemPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			GalleryBase galleryBase = (GalleryBase)obj;

			// Set selection highlight
			if (galleryBase.IsSelectionHighlightVisible) {
				// Only realized containers are found; items virtualized away get their highlight
				// later in SetIsSelectedOnSelectedItem.
				GalleryItem oldSelection = (e.OldValue != null ? galleryBase.ItemContainerGenerator.ContainerFromItem(e.OldValue) as GalleryItem : null);
				GalleryItem newSelection = (e.NewValue != null ? galleryBase.ItemContainerGenerator.ContainerFromItem(e.NewValue) as GalleryItem : null);
				if (oldSelection != null)
					oldSelection.IsSelected = false;
				if (newSelection != null)
					newSelection.IsSelected = true;
			}

			// Raise events
			galleryBase.OnSelectedItemChanged(e.OldValue, e.NewValue);
			// Resets the hover item to the new selection, so a later mouse move over any other
			// item counts as a change.
			galleryBase.ActiveItem = galleryBase.SelectedItem;
		}

		/// <summary>
		/// Called when the ZoomedInItemTemplate dependency property is changed.
		/// </summary>
		private static void OnZoomedInItemTemplatePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			GalleryBase galleryBase = (GalleryBase)obj;
			// Items that are their own containers are updated directly; others go through their
			// generated container if one exists.
			foreach (object item in galleryBase.Items) {
				GalleryItem galleryItem = item as GalleryItem;
				if (galleryItem == null)
					galleryItem = galleryBase.ItemContainerGenerator.ContainerFromItem(item) as GalleryItem;
				if (galleryItem != null)
					galleryItem.CanZoomIn = galleryBase.CanZoomIn;
			}
		}

		/// <summary>
		/// Called when the ZoomedInItemTemplateSelector dependency property is changed.
		/// </summary>
		private static void OnZoomedInItemTemplateSelectorPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			GalleryBase galleryBase = (GalleryBase)obj;
			foreach (object item in galleryBase.Items) {
				GalleryItem galleryItem = item as GalleryItem;
				if (galleryItem == null)
					galleryItem = galleryBase.ItemContainerGenerator.ContainerFromItem(item) as GalleryItem;
				if (galleryItem != null)
					galleryItem.CanZoomIn = galleryBase.CanZoomIn;
			}
		}

		/// <summary>
		/// Raise the click event.
		/// </summary>
		private void RaiseClickEvent(ValueCommandParameterAction action, ExecuteReason reason) {

			// Update instance variables
			if (action == ValueCommandParameterAction.Preview) {
				// The flag is raised only when previewing is enabled, so a cancel is never sent
				// for a preview that never ran.
				if (IsPreviewEnabled)
					isPreviewActive = true;
			}
			else {
				// Commit and cancel both end any preview and bring the hover item back to the
				// selection.
				ActiveItem = SelectedItem;
				isPreviewActive = false;
			}

			// Perform action specific processing
			UpdateParameter(action);
			if (action == ValueCommandParameterAction.Commit) {
				// Commit goes through the Click path, where OnClick updates the parameter again
				// and runs the base click handling.
				RaiseClickEvent(new ExecuteRoutedEventArgs(reason));
			}
			else if (IsPreviewEnabled) {
					// Preview and cancel run the command directly and only when previewing is
					// enabled; the parameter's Action tells the handler which one it is.
					RibbonCommand.ExecuteCommandSource(this);
			}

		}

		/// <summary>
		/// Sets the IsSelected property to True for the SelectedItem.
		/// </summary>
		private void SetIsSelectedOnSelectedItem() {
			if (SelectedItem != null && IsSelectionHighlightVisible) {
				GalleryItem newSelection = (SelectedItem != null ? ItemContainerGenerator.ContainerFromItem(SelectedItem) as GalleryItem : null);
				if (newSelection != null)
					newSelection.IsSelected = true;
			}
		}

		/// <summary>
		/// Updates the value command parameter with the current states of this control.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void UpdateParameter(ValueCommandParameterAction action) {
			IValueCommandParameter parameter = (CommandParameter as IValueCommandParameter);
			if (parameter != null) {
				parameter.Action = action;
				// PreviewValue follows the hovered item and Value the committed one; both are
				// unwrapped from GalleryItem containers.
				parameter.PreviewValue = ExtractDataItem(ActiveItem);
				// Any exception from setting Value is stored on the parameter rather than thrown.
				try {
					parameter.ConversionException = null;
					parameter.Value = ExtractDataItem(SelectedItem);
				}
				catch (Exception exception) {
					parameter.ConversionException = exception;
				}
				// UpdatedValue starts equal to Value; a command handler may change it and set
				// Handled so UpdateCanExecute can reselect the matching item.
				parameter.UpdatedValue = parameter.Value;
			}
		}

		/// <summary>
		/// Gets the item that was recently moused over and whose preview has been loaded.
		/// </summary>
		public object ActiveItem {
			get { return GetValue(ActiveItemProperty); }
			private set { SetValue(ActiveItemPropertyKey, value); }
		}

		/// <summary>
		/// Coerces the command parameter value provided by a binding based on the command.
		/// </summary>
		protected override object CoerceCommandParameter(DependencyObject obj, object value) {
			// A null parameter on a control with a command is replaced by one shared
			// ObjectValueCommandParameter, so preview and commit values always have somewhere to
			// go.
			if ((value == null) && (Command != null)) {
				if (defaultCommandParameter == null)
					defaultCommandParameter = new ObjectValueCommandParameter();
				return defaultCommandParameter;
			}
			return value;
		}

		/// <summary>
		/// Extracts the actual data item from a specified item container.
		/// </summary>
		protected virtual object ExtractDataItem(object itemContainer) {
			if (itemContainer is GalleryItem) {
				GalleryItem container = (GalleryItem)itemContainer;
				// A GalleryItem with null Content is returned as itself, not as null.
				if (container.Content != null)
					return container.Content;
			}
			return itemContainer;
		}

		/// <summary>
		/// Gets the element that is used to display the given item.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride() {
			return new GalleryItem();
		}

		/// <summary>
		/// Determines if the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			return (item is GalleryItem);
		}

		/// <summary>
		/// Gets or sets whether temporary previewing of a selection is enabled.
		/// </summary>
		public bool IsPreviewEnabled {
			get { return (bool)GetValue(IsPreviewEnabledProperty); }
			set { SetValue(IsPreviewEnabledProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether highlighting of the selected item is visible.
		/// </summary>
		public bool IsSelectionHighlightVisible {
			get { return (bool)GetValue(IsSelectionHighlightVisibleProperty); }
			set { SetValue(IsSelectionHighlightVisibleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of each item's presentation.
		/// </summary>
		public Size ItemSize {
			get { return (Size)GetValue(ItemSizeProperty); }
			internal set { SetValue(ItemSizePropertyKey, value); }
		}

		/// <summary>
		/// Raises the <see cref="GalleryBase.ActiveItemChanged" /> event.
		/// </summary>
		/// <param name="oldActiveItem">The active item before the property was changed.</param>
		/// <param name="newActiveItem">The new active item.</param>
		protected virtual void OnActiveItemChanged(object oldActiveItem, object newActiveItem) {
			ObjectPropertyChangedRoutedEventArgs eventArgs = new ObjectPropertyChangedRoutedEventArgs(ActiveItemChangedEvent, oldActiveItem, newActiveItem);
			eventArgs.Source = this;
			RaiseEvent(eventArgs);
		}

		/// <summary>
		/// Raises the <see cref="ItemsControlBase.Click" /> event.
		/// </summary>
		/// <param name="e">The <see cref="ExecuteRoutedEventArgs" /> instance containing the event data.</param>
		protected override void OnClick(ExecuteRoutedEventArgs e) {
			// Refreshes the parameter with Commit before the base click executes the command.
			UpdateParameter(ValueCommandParameterAction.Commit);
			base.OnClick(e);

			// Check for focus
			bool mustReturnFocus = this.IsKeyboardFocusWithin;
			// Focus is handed back when it sits inside the gallery or on the parent popup anchor,
			// so keyboard focus does not stay in the ribbon after a pick.
			if (!mustReturnFocus) {
				IPopupAnchor popupAnchor = PopupControlService.GetParentPopupAnchor(this);
				if ((popupAnchor != null) && (popupAnchor == Keyboard.FocusedElement))
					mustReturnFocus = true;
			}
			if (mustReturnFocus)
				Ribbon.BlurFocus(this, false);
		}

		/// <summary>
		/// Raises the <see cref="ItemClick" /> event.
		/// </summary>
		/// <param name="e">The <see cref="ObjectItemRoutedEventArgs" /> instance containing the event data.</param>
		protected virtual void OnItemClick(ObjectItemRoutedEventArgs e) {
			if (e == null)
				throw new ArgumentNullException("e");
			e.RoutedEvent = ItemClickEvent;
			e.Source = this;
			RaiseEvent(e);
		}

		/// <summary>
		/// Called when a new value is assigned to the <see cref="ItemsControlBase.ItemTemplate" /> property.
		/// </summary>
		protected override void OnItemTemplateChanged(DataTemplate oldItemTemplate, DataTemplate newItemTemplate) {
			// Clearing ItemSize before the base call makes it be worked out again for the new
			// template.
			ItemSize = Size.Empty;
			base.OnItemTemplateChanged(oldItemTemplate, newItemTemplate);
		}

		/// <summary>
		/// Invoked when an unhandled MouseLeave attached event is raised on this element.
		/// </summary>
		/// <param name="e">A mouse event arguments object with data about the MouseLeave event.</param>
		protected override void OnMouseLeave(MouseEventArgs e) {
			base.OnMouseLeave(e);
			// Leaving the control always cancels an active preview, which restores the committed
			// value.
			NotifyCancelPreview(true);
		}

		/// <summary>
		/// Raises the <see cref="GalleryBase.SelectedItemChanged" /> event.
		/// </summary>
		/// <param name="oldSelectedItem">The selected item before the property was changed.</param>
		/// <param name="newSelectedItem">The new selected item.</param>
		protected virtual void OnSelectedItemChanged(object oldSelectedItem, object newSelectedItem) {
			ObjectPropertyChangedRoutedEventArgs eventArgs = new ObjectPropertyChangedRoutedEventArgs(SelectedItemChangedEvent, oldSelectedItem, newSelectedItem);
			eventArgs.Source = this;
			RaiseEvent(eventArgs);
		}

		/// <summary>
		/// Prepares the specified element to display the specified item.
		/// </summary>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			base.PrepareContainerForItemOverride(element, item);

			GalleryItem galleryItem = (element as GalleryItem);
			if (galleryItem != null)
				galleryItem.CanZoomIn = CanZoomIn;

			// Set ScreenTip related properties
			if (element != item) {
				DependencyObject itemAsDependencyObject = (item as DependencyObject);
				if ((galleryItem != null) && (itemAsDependencyObject != null)) {
					ScreenTipService.SetScreenTipDescription(galleryItem, ScreenTipService.GetScreenTipDescription(itemAsDependencyObject));
					ScreenTipService.SetScreenTipFooter(galleryItem, ScreenTipService.GetScreenTipFooter(itemAsDependencyObject));
					ScreenTipService.SetScreenTipHeader(galleryItem, ScreenTipService.GetScreenTipHeader(itemAsDependencyObject));
					ScreenTipService.SetScreenTipHelpUri(galleryItem, ScreenTipService.GetScreenTipHelpUri(itemAsDependencyObject));
					ScreenTipService.SetScreenTipImageSource(galleryItem, ScreenTipService.GetScreenTipImageSource(itemAsDependencyObject));
					ScreenTipService.SetScreenTipIsEnabled(galleryItem, ScreenTipService.GetScreenTipIsEnabled(itemAsDependencyObject));
				}
			}
		}

		/// <summary>
		/// Gets or sets the selected item.
		/// </summary>
		public object SelectedItem {
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		/// <summary>
		/// Performs the update of the command can execute state.
		/// </summary>
		protected override void UpdateCanExecute() {
			if (Command != null)
				IsEnabled = RibbonCommand.CanExecuteCommandSource(this);
			// Skipped while the user has keyboard focus inside, so outside updates do not change
			// the selection during interaction.
			if (!IsKeyboardFocusWithin) {
				IValueCommandParameter parameter = (CommandParameter as IValueCommandParameter);
				if ((parameter != null) && (parameter.Handled)) {

					// Update selected item by searching for the updated value in the available items
					if (parameter.UpdatedValue != null) {
						foreach (object item in Items) {
							// First match wins; if no item matches, SelectedItem is left as it
							// was.
							if (AreValuesEqual(ExtractDataItem(item), parameter.UpdatedValue)) {
								this.SelectedItem = item;
								break;
							}
						}
					}
					else
						this.SelectedItem = null;

					// Consume value changed command
					parameter.Handled = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the template that presents data in preview or when zoomed in.
		/// </summary>
		public DataTemplate ZoomedInItemTemplate {
			get { return (DataTemplate)GetValue(ZoomedInItemTemplateProperty); }
			set { SetValue(ZoomedInItemTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets a custom selector that provides logic to choose a template that presents data in preview or when zoomed in.
		/// </summary>
		public DataTemplateSelector ZoomedInItemTemplateSelector {
			get { return (DataTemplateSelector)GetValue(ZoomedInItemTemplateSelectorProperty); }
			set { SetValue(ZoomedInItemTemplateSelectorProperty, value); }
		}
	}
}

using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {

	/// <summary>
	/// Represents a base control that contains items.
	/// </summary>
	public abstract class ItemsControlBase : ItemsControl, ICommandSource, IRibbonControl, IKeyTipTarget, ILogicalParent, IVariantControl {

		/// <summary>
		/// Identifies the Click event.  This is a routed event.
		/// </summary>
		/// <seealso cref="Click"/>
		public static readonly RoutedEvent ClickEvent;
		
		/// <summary>
		/// Identifes the PreviewClick event.  This is a routed event.
		/// </summary>
		/// <seealso cref="PreviewClick"/>
		public static readonly RoutedEvent PreviewClickEvent;

		/// <summary>
		/// Identifes the ScreenTipClosing event.  This is a routed event.
		/// </summary>
		/// <seealso cref="ScreenTipClosing"/>
		public static readonly RoutedEvent ScreenTipClosingEvent;

		/// <summary>
		/// Identifes the ScreenTipOpening event.  This is a routed event.
		/// </summary>
		/// <seealso cref="ScreenTipOpening"/>
		public static readonly RoutedEvent ScreenTipOpeningEvent;

		#region Dependency Properties

		/// <summary>
		/// Identifies the <see cref="Command"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CommandProperty;

		/// <summary>
		/// Identifies the <see cref="CommandParameter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CommandParameterProperty;

		/// <summary>
		/// Identifies the <see cref="CommandTarget"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CommandTargetProperty;

		/// <summary>
		/// Identifes the <see cref="Context"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContextProperty;

		/// <summary>
		/// Identifies the <see cref="HasImage"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasImageProperty;

		/// <summary>
		/// Identifies the <see cref="HasLabel"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasLabelProperty;

		/// <summary>
		/// Identifies the <see cref="Id"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IdProperty;

		/// <summary>
		/// Identifes the <see cref="ImageSourceLarge"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageSourceLargeProperty;

		/// <summary>
		/// Identifies the <see cref="ImageSourceSmall"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageSourceSmallProperty;

		/// <summary>
		/// Identifies the <see cref="IsHighlighted"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsHighlightedProperty;

		/// <summary>
		/// Identifies the <see cref="KeyTipAccessText"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty KeyTipAccessTextProperty;

		/// <summary>
		/// Identifies the <see cref="Label"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelProperty;

		/// <summary>
		/// Identifies the <see cref="ScreenTipDescription"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipDescriptionProperty;

		/// <summary>
		/// Identifies the <see cref="ScreenTipFooter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipFooterProperty;

		/// <summary>
		/// Identifies the <see cref="ScreenTipHeader"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipHeaderProperty;

		/// <summary>
		/// Identifies the <see cref="ScreenTipHelpUri"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipHelpUriProperty;

		/// <summary>
		/// Identifies the <see cref="ScreenTipImageSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipImageSourceProperty;

		/// <summary>
		/// Identifies the <see cref="VariantSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty VariantSizeProperty;

		#endregion

		/// <summary>
		/// Initializes the <see cref="ItemsControlBase"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ItemsControlBase() {
			// Create events
			ClickEvent = RibbonControlService.ClickEvent.AddOwner(typeof(ItemsControlBase));
			// PreviewClick, ScreenTipClosing and ScreenTipOpening reuse the service's routed
			// events too, so this control and the other ribbon controls raise the same events and
			// one handler catches all of them.
			PreviewClickEvent = RibbonControlService.PreviewClickEvent.AddOwner(typeof(ItemsControlBase));
			ScreenTipClosingEvent = ScreenTipService.ScreenTipClosingEvent.AddOwner(typeof(ItemsControlBase));
			ScreenTipOpeningEvent = ScreenTipService.ScreenTipOpeningEvent.AddOwner(typeof(ItemsControlBase));

			// Each property is added as an owner of the shared service property, not registered
			// anew, so setting it here or through the attached service property sets the same
			// value.
			CommandProperty = RibbonControlService.CommandProperty.AddOwner(typeof(ItemsControlBase));
			CommandParameterProperty = RibbonControlService.CommandParameterProperty.AddOwner(typeof(ItemsControlBase));
			CommandTargetProperty = RibbonControlService.CommandTargetProperty.AddOwner(typeof(ItemsControlBase));
			// The metadata for this owner makes the default ControlContext.None and sends changes
			// to the OnContextChanged virtual.
			ContextProperty = RibbonControlService.ContextProperty.AddOwner(typeof(ItemsControlBase), new FrameworkPropertyMetadata(ControlContext.None, OnContextPropertyValueChanged));
			HasImageProperty = RibbonControlService.HasImageProperty.AddOwner(typeof(ItemsControlBase));
			HasLabelProperty = RibbonControlService.HasLabelProperty.AddOwner(typeof(ItemsControlBase));
			IdProperty = RibbonControlService.IdProperty.AddOwner(typeof(ItemsControlBase));
			ImageSourceLargeProperty = RibbonControlService.ImageSourceLargeProperty.AddOwner(typeof(ItemsControlBase));
			ImageSourceSmallProperty = RibbonControlService.ImageSourceSmallProperty.AddOwner(typeof(ItemsControlBase));
			IsHighlightedProperty = RibbonControlService.IsHighlightedProperty.AddOwner(typeof(ItemsControlBase));
			KeyTipAccessTextProperty = KeyTipService.KeyTipAccessTextProperty.AddOwner(typeof(ItemsControlBase));
			LabelProperty = RibbonControlService.LabelProperty.AddOwner(typeof(ItemsControlBase));
			ScreenTipDescriptionProperty = ScreenTipService.ScreenTipDescriptionProperty.AddOwner(typeof(ItemsControlBase));
			ScreenTipFooterProperty = ScreenTipService.ScreenTipFooterProperty.AddOwner(typeof(ItemsControlBase));
			ScreenTipHeaderProperty = ScreenTipService.ScreenTipHeaderProperty.AddOwner(typeof(ItemsControlBase));
			ScreenTipHelpUriProperty = ScreenTipService.ScreenTipHelpUriProperty.AddOwner(typeof(ItemsControlBase));
			ScreenTipImageSourceProperty = ScreenTipService.ScreenTipImageSourceProperty.AddOwner(typeof(ItemsControlBase));
			// A control that never sets VariantSize reads Medium, and every change is forwarded to
			// OnVariantSizeChanged so that subclasses can adjust their layout.
			VariantSizeProperty = RibbonControlService.VariantSizeProperty.AddOwner(typeof(ItemsControlBase), new FrameworkPropertyMetadata(VariantSize.Medium, OnVariantSizePropertyValueChanged));

			// Specify that the ContextMenu should show for disabled controls
			ContextMenuService.ShowOnDisabledProperty.OverrideMetadata(typeof(ItemsControlBase), new FrameworkPropertyMetadata(true));

			// Register class handlers
			EventManager.RegisterClassHandler(typeof(ItemsControlBase), FrameworkElement.ContextMenuOpeningEvent, new ContextMenuEventHandler(RibbonControlService.OnContextMenuOpeningEvent));
			// The class handlers cast the sender to ItemsControlBase, which holds because they are
			// registered only for this type and the types derived from it.
			EventManager.RegisterClassHandler(typeof(ItemsControlBase), ScreenTipService.ScreenTipClosingEvent, new RoutedEventHandler(OnScreenTipClosingEvent));
			EventManager.RegisterClassHandler(typeof(ItemsControlBase), ScreenTipService.ScreenTipOpeningEvent, new RoutedEventHandler(OnScreenTipOpeningEvent));
		}

		#region ILogicalParent Members

		/// <summary>
		/// The ILogicalParent methods expose the protected logical-child methods of the base class
		/// so outside helpers can attach and detach children.
		/// </summary>
		void ILogicalParent.AddLogicalChild(object child) {
			base.AddLogicalChild(child);
		}

		void ILogicalParent.RemoveLogicalChild(object child) {
			base.RemoveLogicalChild(child);
		}

		#endregion

		#region IRibbonControl Members

		/// <summary>
		/// The explicit IRibbonControl members hand the shared service code its hooks into this
		/// control while keeping them off the public surface.
		/// </summary>
		bool IRibbonControl.CanUpdateCanExecuteWhenHidden {
			get { return this.CanUpdateCanExecuteWhenHidden; }
		}

		object IRibbonControl.CoerceCommandParameter(DependencyObject obj, object value) {
			return this.CoerceCommandParameter(obj, value);
		}

		/// <summary>
		/// The service stores its own CanExecuteChanged handler here, so it can detach the same
		/// delegate it attached.
		/// </summary>
		EventHandler IRibbonControl.CommandCanExecuteHandler { get; set; }

		/// <summary>
		/// The flag manager is created per instance and is reached only through
		/// IRibbonControl.Flags.
		/// </summary>
		private RibbonControlService.RibbonControlFlagManager flags = new RibbonControlService.RibbonControlFlagManager();

		RibbonControlService.RibbonControlFlagManager IRibbonControl.Flags {
			get { return this.flags; }
		}

		bool IRibbonControl.HasImage {
			get { return this.HasImage; }
			set { this.HasImage = value; }
		}

		bool IRibbonControl.HasLabel {
			get { return this.HasLabel; }
			set { this.HasLabel = value; }
		}

		/// <summary>
		/// CanExecuteChanged on the command is sent to the overridable UpdateCanExecute, which by
		/// default does nothing.
		/// </summary>
		void IRibbonControl.OnCanExecuteChanged(object sender, EventArgs e) {
			this.UpdateCanExecute();
		}

		void IRibbonControl.OnCommandChanged(ICommand oldCommand, ICommand newCommand) {
			this.OnCommandChanged(oldCommand, newCommand);
		}

		/// <summary>
		/// A property change on a command that acts as a UI provider pushes the new values into
		/// this control's label, image and the like.
		/// </summary>
		void IRibbonControl.OnCommandUIProviderPropertyChanged(object sender, PropertyChangedEventArgs e) {
			RibbonControlService.UpdateUIFromCommand(this);
		}

		void IRibbonControl.UpdateCanExecute() {
			this.UpdateCanExecute();
		}

		/// <summary>
		/// The explicit members give the service access to base members that would otherwise be
		/// hidden by members of the interface.
		/// </summary>
		bool IRibbonControl.IsVisible => base.IsVisible;

		void IRibbonControl.CoerceValue(DependencyProperty property) => base.CoerceValue(property);

		#endregion

		#region IKeyTipTarget Members

		/// <summary>
		/// The value returned says whether the KeyTip access was handled, and the base class always
		/// reports true.
		/// </summary>
		bool IKeyTipTarget.NotifyKeyTipAccessed(string keyTipAccessText) {
			return this.OnKeyTipAccessed(keyTipAccessText);
		}

		#endregion

		/// <summary>
		/// Occurs when the <see cref="DependencyProperty">Context dependency property</see> value changes.
		/// </summary>
		/// <param name="obj">The object containing the dependency property.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing event data.</param>
		private static void OnContextPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// The callback is wired only through metadata added for this owner type, so the cast
			// holds.
			ItemsControlBase instance = (ItemsControlBase)obj;
			ControlContext oldContext = (ControlContext)e.OldValue;
			ControlContext newContext = (ControlContext)e.NewValue;

			instance.OnContextChanged(oldContext, newContext);
		}

		/// <summary>
		/// Handles the <see cref="ScreenTipClosingEvent"/> routed event.
		/// </summary>
		/// <param name="sender">The object sending the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing event data.</param>
		private static void OnScreenTipClosingEvent(object sender, RoutedEventArgs e) {
			((ItemsControlBase)sender).OnScreenTipClosing(e);
		}

		/// <summary>
		/// Handles the <see cref="ScreenTipOpeningEvent"/> routed event.
		/// </summary>
		/// <param name="sender">The object sending the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing event data.</param>
		private static void OnScreenTipOpeningEvent(object sender, RoutedEventArgs e) {
			((ItemsControlBase)sender).OnScreenTipOpening(e);
		}

		/// <summary>
		/// Occurs when the <see cref="DependencyProperty">VariantSize dependency property</see> value changes.
		/// </summary>
		/// <param name="obj">The object containing the dependency property.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing event data.</param>
		private static void OnVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			ItemsControlBase instance = (ItemsControlBase)obj;
			VariantSize oldVariantSize = (VariantSize)e.OldValue;
			VariantSize newVariantSize = (VariantSize)e.NewValue;

			instance.OnVariantSizeChanged(oldVariantSize, newVariantSize);
		}

		/// <summary>
		/// Gets a value indicating whether the control can update its executable state when it is hidden.
		/// </summary>
		/// <value>
		/// <c>true</c> if the control can update its executable state when it is hidden; otherwise, <c>false</c>.
		/// </value>
		protected virtual bool CanUpdateCanExecuteWhenHidden {
			// By default a hidden control does not refresh its CanExecute state, and subclasses
			// override this to change that.
			get { return false; }
		}

		/// <summary>
		/// Called to coerce the <see cref="RibbonControlService.CommandParameterProperty"/> value.
		/// </summary>
		/// <param name="obj">The object for which to coerce the value.</param>
		/// <param name="value">The original value of the <see cref="RibbonControlService.CommandParameterProperty"/>.</param>
		/// <returns>The coerced value of the <see cref="RibbonControlService.CommandParameterProperty"/>.</returns>
		protected virtual object CoerceCommandParameter(DependencyObject obj, object value) {
			// The parameter passes through unchanged unless a subclass coerces it.
			return value;
		}

		/// <summary>
		/// Gets or sets the command to execute when clicked.
		/// </summary>
		/// <value>The command that is associated with the control.</value>
		public ICommand Command {
			get { return (ICommand)this.GetValue(ItemsControlBase.CommandProperty); }
			set { this.SetValue(ItemsControlBase.CommandProperty, value); }
		}

		/// <summary>
		/// Gets or sets the command parameter.
		/// </summary>
		/// <value>The parameter passed to the <see cref="Command"/> property.</value>
		public object CommandParameter {
			get { return (object)this.GetValue(ItemsControlBase.CommandParameterProperty); }
			set { this.SetValue(ItemsControlBase.CommandParameterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the element on which to raise the specified command.
		/// </summary>
		/// <value>The element on which to raise the specified command.</value>
		public IInputElement CommandTarget {
			get { return (IInputElement)this.GetValue(ItemsControlBase.CommandTargetProperty); }
			set { this.SetValue(ItemsControlBase.CommandTargetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="ControlContext"/> bit flags that indicate when the control should be visible.
		/// </summary>
		/// <value>The <see cref="ControlContext"/> bit flags that indicate when the control should be visible.</value>
		public ControlContext Context {
			get { return (ControlContext)this.GetValue(ContextProperty); }
			set { this.SetValue(ContextProperty, value); }
		}

		/// <summary>
		/// Returns a <c>Boolean</c> value indicating if the item has an image.
		/// </summary>
		/// <value><c>true</c> if the item has an image; otherwise, <c>false</c>.</value>
		public bool HasImage {
			get { return (bool)this.GetValue(ItemsControlBase.HasImageProperty); }
			// HasImage and HasLabel have private setters because only the service sets them,
			// through IRibbonControl.
			private set { this.SetValue(ItemsControlBase.HasImageProperty, value); }
		}

		/// <summary>
		/// Returns a <c>Boolean</c> value indicating if the item has a label of some type.
		/// </summary>
		/// <value><c>true</c> if the item has a label of any type; otherwise, <c>false</c>.</value>
		public bool HasLabel {
			get { return (bool)this.GetValue(ItemsControlBase.HasLabelProperty); }
			private set { this.SetValue(ItemsControlBase.HasLabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets an optional identifier string value generally used to uniquely identify the current or associated button elements.
		/// </summary>
		/// <value>An optional identifier string value generally used to uniquely identify the current or associated button elements.</value>
		[Localizability(LocalizationCategory.NeverLocalize)]
		public string Id {
			get { return (string)this.GetValue(ItemsControlBase.IdProperty); }
			set { this.SetValue(ItemsControlBase.IdProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="ImageSource"/> for the large image that is displayed on the control.
		/// </summary>
		/// <value>The large <see cref="ImageSource"/> for the image that is displayed on the control.</value>
		public ImageSource ImageSourceLarge {
			get { return (ImageSource)this.GetValue(ItemsControlBase.ImageSourceLargeProperty); }
			set { this.SetValue(ItemsControlBase.ImageSourceLargeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="ImageSource"/> for the small image that is displayed on the control.
		/// </summary>
		/// <value>The small <see cref="ImageSource"/> for the image that is displayed on the control.</value>
		public ImageSource ImageSourceSmall {
			get { return (ImageSource)this.GetValue(ItemsControlBase.ImageSourceSmallProperty); }
			set { this.SetValue(ItemsControlBase.ImageSourceSmallProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the item is highlighted.
		/// </summary>
		/// <value><c>true</c> if the item is highlighted; otherwise, <c>false</c>.</value>
		public bool IsHighlighted {
			get { return (bool)this.GetValue(ItemsControlBase.IsHighlightedProperty); }
			set { this.SetValue(ItemsControlBase.IsHighlightedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the text of the access key that will appear in the KeyTip for a single-character KeyTip.
		/// </summary>
		/// <value>The text of the access key that will appear in the KeyTip for a single-character KeyTip.</value>
		[Localizability(LocalizationCategory.Text)]
		public string KeyTipAccessText {
			get { return (string)this.GetValue(ItemsControlBase.KeyTipAccessTextProperty); }
			set { this.SetValue(ItemsControlBase.KeyTipAccessTextProperty, value); }
		}

		/// <summary>
		/// Gets or sets the control's label.
		/// </summary>
		/// <value>The control's label.</value>
		[Localizability(LocalizationCategory.Label)]
		public string Label {
			get { return (string)this.GetValue(ItemsControlBase.LabelProperty); }
			set { this.SetValue(ItemsControlBase.LabelProperty, value); }
		}

		/// <summary>
		/// Called when a click event occurs on the control.
		/// </summary>
		/// <param name="e">An <see cref="ExecuteRoutedEventArgs"/> containing event data.</param>
		protected virtual void OnClick(ExecuteRoutedEventArgs e) {
			// The event arguments are reused: the RoutedEvent and Source are overwritten before
			// the event is raised.
			if (e == null)
				throw new ArgumentNullException("e");

			// Raise the event
			e.RoutedEvent = ClickEvent;
			// Setting Source to this makes handlers see this control even when the arguments were
			// created somewhere else.
			e.Source = this;
			// The Click event is raised before the command runs, so a handler sees the click
			// before the command executes.
			this.RaiseEvent(e);

			// Perform the command
			RibbonCommand.ExecuteCommandSource(this);
		}

		/// <summary>
		/// Called when the <see cref="Command"/> property value changes.
		/// </summary>
		/// <param name="oldCommand">The old command.</param>
		/// <param name="newCommand">The new command.</param>
		protected virtual void OnCommandChanged(ICommand oldCommand, ICommand newCommand) {
		}

		/// <summary>
		/// Called when the <see cref="Context"/> property value changes.
		/// </summary>
		/// <param name="oldContext">The old context.</param>
		/// <param name="newContext">The new context.</param>
		protected virtual void OnContextChanged(ControlContext oldContext, ControlContext newContext) {
		}

		/// <summary>
		/// Returns items that are appropriate to be automated.
		/// </summary>
		/// <returns>
		/// The <see cref="ItemAutomationPeer"/> instance.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "WPF overrides this method and already calls OnCreateAutomationPeer with a valid parameter.")]
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers.RibbonItemsControlAutomationPeer(this);
		}

		/// <summary>
		/// Called when the collection of items changes.
		/// </summary>
		/// <param name="e">The items change event arguments.</param>
		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			// After a Reset the whole collection is validated again; for other actions only the
			// added items are, and removals are not validated.
			if (e == null)
				throw new ArgumentNullException("e");

			// Perform validation
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
				this.OnValidateItems(this.Items);
			else if ((e.NewItems != null) && (e.NewItems.Count > 0))
				this.OnValidateItems(e.NewItems);

			// Pass to the base implementation
			base.OnItemsChanged(e);
		}

		/// <summary>
		/// Called when the <see cref="Ribbon"/> notifies the control that a KeyTip was accessed.
		/// </summary>
		/// <param name="keyTipAccessText">The access text used to access the KeyTip.</param>
		protected virtual bool OnKeyTipAccessed(string keyTipAccessText) {
			return true;
		}

		/// <summary>
		/// Called when a preview click event occurs on the control.
		/// </summary>
		/// <param name="e">An <see cref="ExecuteRoutedEventArgs"/> containing event data.</param>
		protected virtual void OnPreviewClick(ExecuteRoutedEventArgs e) {
			// The same arguments object is later passed to OnClick, which sets RoutedEvent and
			// Source again.
			if (e == null)
				throw new ArgumentNullException("e");

			// Raise the event
			e.RoutedEvent = ItemsControlBase.PreviewClickEvent;
			e.Source = this;
			this.RaiseEvent(e);
		}

		/// <summary>
		/// Occurs when a dependency property value changes
		/// </summary>
		/// <param name="e">Information about the property value change.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {

			// Handle control visibility
			if (e.Property == UIElement.IsVisibleProperty)
				RibbonControlService.HookCommands(this, this.Command, this.Command);

			// Call the base implementation
			base.OnPropertyChanged(e);
		}

		/// <summary>
		/// Called before a screen tip on the control closes.
		/// </summary>
		/// <param name="e">Information about the event.</param>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "OnScreen")]
		protected virtual void OnScreenTipClosing(RoutedEventArgs e) {
		}

		/// <summary>
		/// Called before a screen tip on the control opens.
		/// </summary>
		/// <param name="e">Information about the event.</param>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "OnScreen")]
		protected virtual void OnScreenTipOpening(RoutedEventArgs e) {
		}

		/// <summary>
		/// Called when items are inserted into the control's items collection to validate the items.
		/// </summary>
		/// <param name="items">The items to validate.</param>
		protected virtual void OnValidateItems(System.Collections.IList items) {
		}

		/// <summary>
		/// Called when the <see cref="VariantSize"/> dependency property value has changed.
		/// </summary>
		/// <param name="oldVariantSize">The old <see cref="VariantSize"/> value.</param>
		/// <param name="newVariantSize">The new <see cref="VariantSize"/> value.</param>
		protected virtual void OnVariantSizeChanged(VariantSize oldVariantSize, VariantSize newVariantSize) {
		}

		/// <summary>
		/// Raises a Click event on the control.
		/// </summary>
		/// <param name="e">An <see cref="ExecuteRoutedEventArgs"/> containing event data.</param>
		[SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
		public void RaiseClickEvent(ExecuteRoutedEventArgs e) {
			// PreviewClick runs synchronously, while Click and the command run later on the
			// dispatcher.
			this.OnPreviewClick(e);

			// Call at a delayed interval to ensure that the control is not removed from the visual tree
			// Scenario:  If the user clicks a button that results in the ribbon layout being rebuilt,
			// the control clicked would be removed from the visual tree, and, as a result, the
			// control cannot be searched for in a template, which is required for successful
			// completion of the click event.
			// This also gives the click associated storyboard time to update the control
			this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new DispatcherOperationCallback(d => {
				// The OnClick call is queued at Render priority. Because it is deferred, the
				// control may be disabled or its command changed by the time it runs.
				this.OnClick(e);
				return null;
			}), true);
		}

		/// <summary>
		/// Gets or sets the screen tip description.
		/// </summary>
		/// <value>The screen tip description.</value>
		[Localizability(LocalizationCategory.ToolTip)]
		public object ScreenTipDescription {
			get { return this.GetValue(ItemsControlBase.ScreenTipDescriptionProperty); }
			set { this.SetValue(ItemsControlBase.ScreenTipDescriptionProperty, value); }
		}

		/// <summary>
		/// Gets or sets the screen tip footer.
		/// </summary>
		/// <value>The screen tip footer.</value>
		[Localizability(LocalizationCategory.ToolTip)]
		public object ScreenTipFooter {
			get { return this.GetValue(ItemsControlBase.ScreenTipFooterProperty); }
			set { this.SetValue(ItemsControlBase.ScreenTipFooterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the screen tip header.
		/// </summary>
		/// <value>The screen tip header.</value>
		[Localizability(LocalizationCategory.ToolTip)]
		public object ScreenTipHeader {
			get { return this.GetValue(ItemsControlBase.ScreenTipHeaderProperty); }
			set { this.SetValue(ItemsControlBase.ScreenTipHeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the help <see cref="Uri"/> for the screen tip.
		/// </summary>
		/// <value>The help <see cref="Uri"/> for the screen tip.</value>
		public Uri ScreenTipHelpUri {
			get { return (Uri)this.GetValue(ItemsControlBase.ScreenTipHelpUriProperty); }
			set { this.SetValue(ItemsControlBase.ScreenTipHelpUriProperty, value); }
		}

		/// <summary>
		/// Gets or sets the large image source to display within the screen tip.
		/// </summary>
		/// <value>The large image source to display within the screen tip.</value>
		public ImageSource ScreenTipImageSource {
			get { return (ImageSource)this.GetValue(ItemsControlBase.ScreenTipImageSourceProperty); }
			set { this.SetValue(ItemsControlBase.ScreenTipImageSourceProperty, value); }
		}

		/// <summary>
		/// Updates the command state.
		/// </summary>
		protected virtual void UpdateCanExecute() {
		}

		/// <summary>
		/// Occurs after a click event occurs on the control.
		/// </summary>
		[Description("Occurs after a click event occurs on the control.")]
		public event EventHandler<ExecuteRoutedEventArgs> Click {
			add { this.AddHandler(ItemsControlBase.ClickEvent, value); }
			remove { this.RemoveHandler(ItemsControlBase.ClickEvent, value); }
		}

		/// <summary>
		/// Occurs when a click event is about to occur on the control, thereby causing any containing menus to close.
		/// </summary>
		[Description("Occurs when a click event is about to occur on the control, thereby causing any containing menus to close.")]
		public event EventHandler<ExecuteRoutedEventArgs> PreviewClick {
			add { this.AddHandler(ItemsControlBase.PreviewClickEvent, value); }
			remove { this.RemoveHandler(ItemsControlBase.PreviewClickEvent, value); }
		}

		/// <summary>
		/// Occurs before any screen tip on the control is closed.
		/// </summary>
		[Description("Occurs before any screen tip on the control is closed.")]
		public event RoutedEventHandler ScreenTipClosing {
			add { this.AddHandler(ItemsControlBase.ScreenTipClosingEvent, value); }
			remove { this.RemoveHandler(ItemsControlBase.ScreenTipClosingEvent, value); }
		}

		/// <summary>
		/// Occurs before any screen tip on the control is opened.
		/// </summary>
		[Description("Occurs before any screen tip on the control is opened.")]
		public event RoutedEventHandler ScreenTipOpening {
			add { this.AddHandler(ItemsControlBase.ScreenTipOpeningEvent, value); }
			remove { this.RemoveHandler(ItemsControlBase.ScreenTipOpeningEvent, value); }
		}

		/// <summary>
		/// Gets a value indicating how large the variant element should be.
		/// </summary>
		/// <value>The maximum size of the variant that should be displayed.</value>
		public VariantSize VariantSize {
			get { return (VariantSize)this.GetValue(ItemsControlBase.VariantSizeProperty); }
			set { this.SetValue(ItemsControlBase.VariantSizeProperty, value); }
		}

	}
}

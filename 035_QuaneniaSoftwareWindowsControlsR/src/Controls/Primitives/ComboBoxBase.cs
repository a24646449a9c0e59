using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	/// <summary>
	/// Represents the base class that is the foundation of all <see cref="RibbonComboBox"/> delegate classes.
	/// </summary>
	public abstract class ComboBoxBase : System.Windows.Controls.ComboBox, ICommandSource, IRibbonControl, IKeyTipTarget, IVariantControl {

		// Fields
		private RibbonControlService.RibbonControlFlagManager flags = new RibbonControlService.RibbonControlFlagManager();

		/// <summary>Identifies the <see cref="Click"/> attached routed event.</summary>
		public static readonly RoutedEvent ClickEvent;
		/// <summary>Identifies the <see cref="PreviewClick"/> attached routed event.</summary>
		public static readonly RoutedEvent PreviewClickEvent;
		/// <summary>Identifies the <see cref="ScreenTipClosing"/> attached routed event.</summary>
		public static readonly RoutedEvent ScreenTipClosingEvent;
		/// <summary>Identifies the <see cref="ScreenTipOpening"/> attached routed event.</summary>
		public static readonly RoutedEvent ScreenTipOpeningEvent;

		private static readonly DependencyPropertyKey IsPointerOverPropertyKey;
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
		/// Identifies the <see cref="Context"/> dependency property.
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
		/// Identifies the <see cref="Hint"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HintProperty;
		/// <summary>
		/// Identifies the <see cref="HintTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HintTemplateProperty;
		/// <summary>
		/// Identifies the <see cref="HintTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HintTemplateSelectorProperty;
		/// <summary>
		/// Identifies the <see cref="Id"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IdProperty;
		/// <summary>
		/// Identifies the <see cref="ImageSourceLarge"/> dependency property.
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
		/// Identifies the <see cref="IsPointerOver"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsPointerOverProperty;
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

		/// <summary>Occurs after a <see cref="Click"/> event occurs on the control.</summary>
		[Description("Occurs after a click event occurs on the control.")]
		public event EventHandler<ExecuteRoutedEventArgs>? Click {
			// The add and remove accessors store handlers in the routed event system rather than
			// in a delegate field, so the events bubble like other routed events.
			add { AddHandler(ClickEvent, value); }
			remove { RemoveHandler(ClickEvent, value); }
		}

		/// <summary>Occurs when a <see cref="Click"/> event is about to occur on the control, thereby causing any containing menus to close.</summary>
		[Description("Occurs when a click event is about to occur on the control, thereby causing any containing menus to close.")]
		public event EventHandler<ExecuteRoutedEventArgs>? PreviewClick {
			add { AddHandler(PreviewClickEvent, value); }
			remove { RemoveHandler(PreviewClickEvent, value); }
		}

		/// <summary>Occurs before any screen tip on the control is closed.</summary>
		[Description("Occurs before any screen tip on the control is closed.")]
		public event RoutedEventHandler ScreenTipClosing {
			add { AddHandler(ScreenTipClosingEvent, value); }
			remove { RemoveHandler(ScreenTipClosingEvent, value); }
		}

		/// <summary>Occurs before any screen tip on the control is opened.</summary>
		[Description("Occurs before any screen tip on the control is opened.")]
		public event RoutedEventHandler ScreenTipOpening {
			add { AddHandler(ScreenTipOpeningEvent, value); }
			remove { RemoveHandler(ScreenTipOpeningEvent, value); }
		}

		/// <summary>
		/// Initializes the class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ComboBoxBase() {
			// The routed events are shared with the owning services through AddOwner, so a handler
			// added on a service event also receives events raised here.
			ClickEvent = RibbonControlService.ClickEvent.AddOwner(typeof(ComboBoxBase));
			PreviewClickEvent = RibbonControlService.PreviewClickEvent.AddOwner(typeof(ComboBoxBase));
			ScreenTipClosingEvent = ScreenTipService.ScreenTipClosingEvent.AddOwner(typeof(ComboBoxBase));
			ScreenTipOpeningEvent = ScreenTipService.ScreenTipOpeningEvent.AddOwner(typeof(ComboBoxBase));
			
			// This is registered as read-only, so only this class can write IsPointerOver, through
			// the private setter and this key. Outside code can only read it through
			// IsPointerOverProperty.
			IsPointerOverPropertyKey = DependencyProperty.RegisterReadOnly("IsPointerOver", typeof(bool), typeof(ComboBoxBase), new FrameworkPropertyMetadata(false));
			
			CommandProperty = RibbonControlService.CommandProperty.AddOwner(typeof(ComboBoxBase));
			CommandParameterProperty = RibbonControlService.CommandParameterProperty.AddOwner(typeof(ComboBoxBase));
			CommandTargetProperty = RibbonControlService.CommandTargetProperty.AddOwner(typeof(ComboBoxBase));
			// Overriding the metadata sets the default to ControlContext.None and routes every
			// change to the virtual OnContextChanged through the static callback.
			ContextProperty = RibbonControlService.ContextProperty.AddOwner(typeof(ComboBoxBase), new FrameworkPropertyMetadata(ControlContext.None, OnContextPropertyValueChanged));
			HasImageProperty = RibbonControlService.HasImageProperty.AddOwner(typeof(ComboBoxBase));
			HasLabelProperty = RibbonControlService.HasLabelProperty.AddOwner(typeof(ComboBoxBase));
			HintProperty = HintProperties.HintProperty.AddOwner(typeof(ComboBoxBase));
			HintTemplateProperty = HintProperties.HintTemplateProperty.AddOwner(typeof(ComboBoxBase));
			HintTemplateSelectorProperty = HintProperties.HintTemplateSelectorProperty.AddOwner(typeof(ComboBoxBase));
			IdProperty = RibbonControlService.IdProperty.AddOwner(typeof(ComboBoxBase));
			ImageSourceLargeProperty = RibbonControlService.ImageSourceLargeProperty.AddOwner(typeof(ComboBoxBase));
			ImageSourceSmallProperty = RibbonControlService.ImageSourceSmallProperty.AddOwner(typeof(ComboBoxBase));
			IsHighlightedProperty = RibbonControlService.IsHighlightedProperty.AddOwner(typeof(ComboBoxBase));
			// The public identifier is taken from the read-only key rather than from AddOwner,
			// because this property is defined here and not shared from a service.
			IsPointerOverProperty = IsPointerOverPropertyKey.DependencyProperty;
			KeyTipAccessTextProperty = KeyTipService.KeyTipAccessTextProperty.AddOwner(typeof(ComboBoxBase));
			LabelProperty = RibbonControlService.LabelProperty.AddOwner(typeof(ComboBoxBase));
			ScreenTipDescriptionProperty = ScreenTipService.ScreenTipDescriptionProperty.AddOwner(typeof(ComboBoxBase));
			ScreenTipFooterProperty = ScreenTipService.ScreenTipFooterProperty.AddOwner(typeof(ComboBoxBase));
			ScreenTipHeaderProperty = ScreenTipService.ScreenTipHeaderProperty.AddOwner(typeof(ComboBoxBase));
			ScreenTipHelpUriProperty = ScreenTipService.ScreenTipHelpUriProperty.AddOwner(typeof(ComboBoxBase));
			ScreenTipImageSourceProperty = ScreenTipService.ScreenTipImageSourceProperty.AddOwner(typeof(ComboBoxBase));
			// The default size here is Medium, and every change is forwarded to the virtual
			// OnVariantSizeChanged.
			VariantSizeProperty = RibbonControlService.VariantSizeProperty.AddOwner(typeof(ComboBoxBase), new FrameworkPropertyMetadata(VariantSize.Medium, OnVariantSizePropertyValueChanged));
			
			// With this false, focus on the combo box keeps it from being unhighlighted while it
			// stays focused.
			Menu.CanUnhighlightWhenFocusedProperty.OverrideMetadata(typeof(ComboBoxBase), new FrameworkPropertyMetadata(false));
			// This marks the combo box as able to take external content, overriding the service
			// default for this type only.
			RibbonControlService.IsExternalContentSupportedProperty.OverrideMetadata(typeof(ComboBoxBase), new FrameworkPropertyMetadata(true));
			// With this set, the context menu still opens when the control is disabled.
			ContextMenuService.ShowOnDisabledProperty.OverrideMetadata(typeof(ComboBoxBase), new FrameworkPropertyMetadata(true));
			
			// Context menu opening is routed to the shared ribbon service handler for every
			// instance of this type.
			EventManager.RegisterClassHandler(typeof(ComboBoxBase), ContextMenuOpeningEvent, new ContextMenuEventHandler(RibbonControlService.OnContextMenuOpeningEvent));
			// These class handlers run for every instance before any instance handlers. They
			// forward to the virtual OnScreenTip methods, so subclasses can react without
			// subscribing.
			EventManager.RegisterClassHandler(typeof(ComboBoxBase), ComboBoxBase.ScreenTipClosingEvent, new RoutedEventHandler(OnScreenTipClosingEvent));
			EventManager.RegisterClassHandler(typeof(ComboBoxBase), ComboBoxBase.ScreenTipOpeningEvent, new RoutedEventHandler(OnScreenTipOpeningEvent));
		}

		/// <summary>
		/// Initializes a new instance of the ComboBoxBase class.
		/// </summary>
		protected ComboBoxBase() {
		}

		/// <summary>
		/// This exposes the protected virtual member, so a subclass can change the hidden-state
		/// behaviour the service reads. It is false unless overridden.
		/// </summary>
		bool IRibbonControl.CanUpdateCanExecuteWhenHidden { get { return CanUpdateCanExecuteWhenHidden; } }
		/// <summary>
		/// By default the parameter passes through unchanged. Subclasses can override
		/// CoerceCommandParameter to substitute a value.
		/// </summary>
		object IRibbonControl.CoerceCommandParameter(DependencyObject obj, object value) { return CoerceCommandParameter(obj, value); } 
		/// <summary>
		/// The service stores the can-execute handler here, which keeps a reference to it for as
		/// long as the control holds it.
		/// </summary>
		EventHandler? IRibbonControl.CommandCanExecuteHandler { get; set; }
		/// <summary>
		/// The flag manager is created once per instance and is never replaced, so the service
		/// always reads the same object.
		/// </summary>
		RibbonControlService.RibbonControlFlagManager IRibbonControl.Flags { get { return this.flags; } }
		bool IRibbonControl.HasImage { get { return HasImage; } set { HasImage = value; } }
		bool IRibbonControl.HasLabel { get { return HasLabel; } set { HasLabel = value; } }

		/// <summary>
		/// The key tip text may be null. OnKeyTipAccessed accepts null, and this base class ignores
		/// the text.
		/// </summary>
		bool IKeyTipTarget.NotifyKeyTipAccessed(string keyTipAccessText) {
			return OnKeyTipAccessed(keyTipAccessText);
		}

		/// <summary>
		/// Every can-execute notification, whatever its sender or args, is reduced to a call to the
		/// virtual UpdateCanExecute.
		/// </summary>
		void IRibbonControl.OnCanExecuteChanged(object sender, System.EventArgs e) { UpdateCanExecute(); }
		void IRibbonControl.OnCommandChanged(ICommand? oldCommand, ICommand? newCommand) { OnCommandChanged(oldCommand, newCommand); }
		/// <summary>
		/// A property change on the command's UI provider makes the service push command UI values
		/// back onto this control.
		/// </summary>
		void IRibbonControl.OnCommandUIProviderPropertyChanged(object sender, PropertyChangedEventArgs e) { RibbonControlService.UpdateUIFromCommand(this); }
		void IRibbonControl.UpdateCanExecute() { UpdateCanExecute(); }

		private static void OnContextPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((ComboBoxBase)obj).OnContextChanged((ControlContext)e.OldValue, (ControlContext)e.NewValue);
		}

		private static void OnScreenTipClosingEvent(object sender, RoutedEventArgs e) {
			((ComboBoxBase)sender).OnScreenTipClosing(e);
		}

		private static void OnScreenTipOpeningEvent(object sender, RoutedEventArgs e) {
			((ComboBoxBase)sender).OnScreenTipOpening(e);
		}

		private static void OnVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((ComboBoxBase)obj).OnVariantSizeChanged((VariantSize)e.OldValue, (VariantSize)e.NewValue);
		}
	
		/// <summary>
		/// Gets a value indicating whether the commands can be executed when the button is hidden.
		/// </summary>
		/// <value>
		/// <c>true</c> if the commands can be executed when the button is hidden; otherwise, <c>false</c>.
		/// </value>
		protected virtual bool CanUpdateCanExecuteWhenHidden { get { return false; } }
		
		/// <summary>
		/// Coerces the command parameter.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <param name="value">The value.</param>
		protected virtual object CoerceCommandParameter(DependencyObject obj, object value) {
			// Returning the value unchanged means CommandParameter reaches the command exactly as
			// it was set.
			return value;
		}

		/// <summary>
		/// Gets or sets the command to invoke when this button is pressed.
		/// </summary>
		/// <value>
		/// The command to invoke when this button is pressed.
		/// </value>
		public ICommand? Command {
			get { return (ICommand?)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		/// <summary>
		/// Gets or sets the parameter to pass to the <see cref="ComboBoxBase.Command"/> property.
		/// </summary>
		/// <value>
		/// The parameter to pass to the <see cref="ComboBoxBase.Command"/> property.
		/// </value>
		public object CommandParameter {
			get { return (object)GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the element on which to raise the specified command.
		/// </summary>
		/// <value>
		/// The element on which to raise the specified command.
		/// </value>
		public IInputElement CommandTarget {
			get { return (IInputElement)GetValue(CommandTargetProperty); }
			set { SetValue(CommandTargetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the specific context to which the control belongs.
		/// </summary>
		/// <value>
		/// The specific context to which the control belongs.  
		/// The default value is <see cref="F:ControlContext.None"/>.
		/// </value>
		public ControlContext Context {
			get { return (ControlContext)GetValue(ContextProperty); }
			set { SetValue(ContextProperty, value); }
		}
		
		/// <summary>
		/// Gets whether the control has an image.
		/// </summary>
		/// <value>
		/// <c>true</c> if the control has an image; otherwise, <c>false</c>.
		/// </value>
		public bool HasImage { get { return (bool)GetValue(HasImageProperty); } private set { SetValue(HasImageProperty, value); } }

		/// <summary>
		/// Gets whether the control has a label.
		/// </summary>
		/// <value>
		/// <c>true</c> if the control has a label; otherwise, <c>false</c>.
		/// </value>
		public bool HasLabel { get { return (bool)GetValue(HasLabelProperty); } private set { SetValue(HasLabelProperty, value); } }

		/// <summary>
		/// Gets or sets the hint information for the control.
		/// </summary>
		[Localizability(LocalizationCategory.Label)]
		public object? Hint {
			get { return GetValue(HintProperty); }
			set { SetValue(HintProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template for displaying the hint information for the control.
		/// </summary>
		public DataTemplate? HintTemplate {
			get { return (DataTemplate?)GetValue(HintTemplateProperty); }
			set { SetValue(HintTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="T:System.Windows.Controls.DataTemplateSelector"/> that returns a template for displaying the hint information for the control.
		/// </summary>
		public DataTemplateSelector? HintTemplateSelector {
			get { return (DataTemplateSelector?)GetValue(HintTemplateSelectorProperty); }
			set { SetValue(HintTemplateSelectorProperty, value); }
		}

		/// <summary>
		/// Gets or sets the unique id for the control.
		/// </summary>
		[Localizability(LocalizationCategory.NeverLocalize)]
		public string? Id {
			get { return (string?)GetValue(IdProperty); }
			set { SetValue(IdProperty, value); }
		}

		/// <summary>
		/// Gets or sets the large image source to use for the control.
		/// </summary>
		public ImageSource? ImageSourceLarge {
			get { return (ImageSource?)GetValue(ImageSourceLargeProperty); }
			set { SetValue(ImageSourceLargeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the small image source to use for the control.
		/// </summary>
		public ImageSource? ImageSourceSmall {
			get { return (ImageSource?)GetValue(ImageSourceSmallProperty); }
			set { SetValue(ImageSourceSmallProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control is highlighted.
		/// </summary>
		public bool IsHighlighted {
			get { return (bool)GetValue(IsHighlightedProperty); }
			set { SetValue(IsHighlightedProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating whether the pointer is over the control.
		/// </summary>
		/// <value>
		/// <c>true</c> if the pointer is over the control; otherwise, <c>false</c>.
		/// </value>
		public bool IsPointerOver {
			get { return (bool)GetValue(IsPointerOverProperty); }
			// The write goes through the private key, so this setter is the only way IsPointerOver
			// changes.
			private set { SetValue(IsPointerOverPropertyKey, value); }
		}

		/// <summary>
		/// Gets or sets the key tip access text.
		/// </summary>
		[Localizability(LocalizationCategory.Text)]
		public string? KeyTipAccessText {
			get { return (string?)GetValue(KeyTipAccessTextProperty); }
			set { SetValue(KeyTipAccessTextProperty, value); }
		}

		/// <summary>
		/// Gets or sets the label for the control.
		/// </summary>
		[Localizability(LocalizationCategory.Label)]
		public string? Label {
			get { return (string?)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		/// <summary>
		/// Called when the <see cref="Click"/> event is fired on the control.
		/// </summary>
		/// <param name="e">The <see cref="ExecuteRoutedEventArgs"/> instance that contains the event data.</param>
		/// <exception cref="ArgumentNullException">e</exception>
		protected virtual void OnClick(ExecuteRoutedEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");
			// The routed event is overwritten here, so the same args instance can first go through
			// OnPreviewClick and then be raised again as Click.
			e.RoutedEvent = ComboBoxBase.ClickEvent;
			// The source is forced to this control, whatever the caller put in the args, so routed
			// handlers always see the combo box as the origin of the click.
			e.Source = this;
			RaiseEvent(e);
			// The Click event is raised before the command runs, so Click handlers see the control
			// as the source and finish before RibbonCommand.ExecuteCommandSource acts on Command,
			// CommandParameter and CommandTarget. Swapping these two lines would run the command
			// before any Click handler.
			RibbonCommand.ExecuteCommandSource(this);
		}
		
		/// <summary>
		/// Called when the command for the control changes.
		/// </summary>
		/// <param name="oldCommand">The old command.</param>
		/// <param name="newCommand">The new command.</param>
		protected virtual void OnCommandChanged(ICommand? oldCommand, ICommand? newCommand) { }
		
		/// <summary>
		/// Called when the context to which the control belongs changes.
		/// </summary>
		/// <param name="oldContext">The old context.</param>
		/// <param name="newContext">The new context.</param>
		protected virtual void OnContextChanged(ControlContext oldContext, ControlContext newContext) { }

		/// <summary>
		/// Creates an automation peer for the Microsoft .NET Framework UI Automation infrastructure to interact with the current type.
		/// </summary>
		/// <returns>An automation peer for the Microsoft .NET Framework UI Automation infrastructure.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			// UI Automation clients get the ribbon-specific peer instead of the standard ComboBox
			// peer.
			return new RibbonComboBoxBaseAutomationPeer(this);
		}

		/// <summary>
		/// Called when the items to display in the control change.
		/// </summary>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e) {
			// Null args are rejected before any validation, so OnValidateItems is never called
			// with a missing change description.
			if (e == null) throw new ArgumentNullException("e");
			
			// Validate items
			if (e.Action == NotifyCollectionChangedAction.Reset) OnValidateItems(Items);		// Validate all
			else if (e.NewItems != null && e.NewItems.Count > 0) OnValidateItems(e.NewItems);	// Validate new
			
			// Validation runs before the base class processes the change, so an override of
			// OnValidateItems sees the items before the base class reacts to them.
			base.OnItemsChanged(e);
		}

		/// <summary>
		/// Called when a key tip is accessed.
		/// </summary>
		/// <param name="keyTipAccessText">The KeyTip access text.</param>
		protected virtual bool OnKeyTipAccessed(string? keyTipAccessText) {
			// Accessing the key tip only gives the control focus. Returning false reports to the
			// key tip system that nothing further was handled; subclasses can override this to
			// open the drop-down or return true.
			Focus();
			return false;
		}

		/// <summary>
		/// Called before the <see cref="UIElement.MouseEnter"/> event occurs.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance that contains the event data.</param>
		protected override void OnMouseEnter(MouseEventArgs e) {
			// The flag is set before the base call, so MouseEnter handlers already see
			// IsPointerOver as true.
			IsPointerOver = true;
			base.OnMouseEnter(e);
		}
		
		/// <summary>
		/// Called before the <see cref="UIElement.MouseLeave"/> event occurs.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance that contains the event data.</param>
		protected override void OnMouseLeave(MouseEventArgs e) {
			// The flag is cleared before the base call, so MouseLeave handlers already see it as
			// false.
			IsPointerOver = false;
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Called when the <see cref="PreviewClick"/> event is fired on the control.  The <see cref="PreviewClick"/> event happens before the <see cref="Click"/> event occurs on containing menus.
		/// </summary>
		/// <param name="e">The <see cref="ExecuteRoutedEventArgs"/> instance containing the event data.</param>
		/// <exception cref="ArgumentNullException">e</exception>
		protected virtual void OnPreviewClick(ExecuteRoutedEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");
			// The args are retagged as PreviewClick. RaiseClickEvent later passes the same
			// instance to OnClick, which retags it as Click.
			e.RoutedEvent = ComboBoxBase.PreviewClickEvent;
			e.Source = this;
			RaiseEvent(e);
		}
		
		/// <summary>
		/// Called when a property value changes.
		/// </summary>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance that contains the event data.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			// A change in visibility re-runs command hooking with the current command as both old
			// and new value. This lets the service refresh the hook for the new visibility state
			// without any change to Command.
			if (e.Property == UIElement.IsVisibleProperty)
				RibbonControlService.HookCommands(this, Command, Command);
			
			// The base call runs after the re-hook, so base handling and property observers see
			// the command hook already updated for the new visibility.
			base.OnPropertyChanged(e);
		}

		/// <summary>
		/// Called before any screen tip on the control is closed.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId="OnScreen")]
		protected virtual void OnScreenTipClosing(RoutedEventArgs e) { }

		/// <summary>
		/// Called before any screen tip on the control is opened.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId="OnScreen")]
		protected virtual void OnScreenTipOpening(RoutedEventArgs e) { }

		/// <summary>
		/// Called before the <see cref="UIElement.TouchLeave"/> event occurs.
		/// </summary>
		/// <param name="e">The <see cref="TouchEventArgs"/> instance that contains the event data.</param>
		protected override void OnTouchLeave(TouchEventArgs e) {
			// Touch leave clears the flag just as mouse leave does. Nothing shown sets it on touch
			// enter, so under touch it is set only through mouse promotion.
			IsPointerOver = false;
			base.OnTouchLeave(e);
		}

		/// <summary>
		/// Called when the items are being validated.
		/// </summary>
		/// <param name="items">The items to validate.</param>
		protected virtual void OnValidateItems(IList items) { }

		/// <summary>
		/// Called when the variant size is changed.
		/// </summary>
		/// <param name="oldVariantSize">The old variant size.</param>
		/// <param name="newVariantSize">The new variant size.</param>
		protected virtual void OnVariantSizeChanged(VariantSize oldVariantSize, VariantSize newVariantSize) { }

		/// <summary>
		/// Raises a <see cref="Click"/> event.
		/// </summary>
		/// <exception cref="ArgumentNullException">e</exception>
		[SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
		public void RaiseClickEvent(ExecuteRoutedEventArgs e) {
			// Fire preview click event
			OnPreviewClick(e);
			
			// Schedule click event
			Dispatcher.BeginInvoke(DispatcherPriority.Render, new DispatcherOperationCallback((object d) => { OnClick(e); return null; }), true);
		}

		/// <summary>
		/// Gets or sets the description of the control.
		/// </summary>
		[Localizability(LocalizationCategory.ToolTip)]
		public object? ScreenTipDescription {
			get { return GetValue(ScreenTipDescriptionProperty); }
			set { SetValue(ScreenTipDescriptionProperty, value); }
		}

		/// <summary>
		/// Gets or sets the footer on the control.
		/// </summary>
		[Localizability(LocalizationCategory.ToolTip)]
		public object? ScreenTipFooter {
			get { return GetValue(ScreenTipFooterProperty); }
			set { SetValue(ScreenTipFooterProperty, value); }
		}
 
		/// <summary>
		/// Gets or sets the header on the control.
		/// </summary>
		[Localizability(LocalizationCategory.ToolTip)]
		public object? ScreenTipHeader {
			get { return GetValue(ScreenTipHeaderProperty); }
			set { SetValue(ScreenTipHeaderProperty, value); }
		}
	
		/// <summary>
		/// Gets or sets the help uri for the control.
		/// </summary>
		public Uri? ScreenTipHelpUri {
			get { return (Uri?)GetValue(ScreenTipHelpUriProperty); }
			set { SetValue(ScreenTipHelpUriProperty, value); }
		}

		/// <summary>
		/// Gets or sets the image in the screen tip for the control.
		/// </summary>
		public ImageSource? ScreenTipImageSource {
			get { return (ImageSource?)GetValue(ScreenTipImageSourceProperty); }
			set { SetValue(ScreenTipImageSourceProperty, value); }
		}

		/// <summary>
		/// Sets the current text.
		/// </summary>
		/// <param name="text">The current text.</param>
		protected internal virtual void SetText(string? text) {
			// The null-forgiving operator lets a null text reach the Text property unchanged. What
			// happens then depends on ComboBox handling of null.
			Text = text!;
		}
		
		/// <summary>
		/// Updates the can-execute state of the <see cref="Command"/> for the control.
		/// </summary>
		protected virtual void UpdateCanExecute() { }

		/// <summary>
		/// Gets or sets the variant size.
		/// </summary>
		/// <value>
		/// The variant size.  The default value is <see cref="VariantSize.Medium"/>.
		/// </value>
		public VariantSize VariantSize {
			get { return (VariantSize)GetValue(VariantSizeProperty); }
			set { SetValue(VariantSizeProperty, value); }
		}

		/// <summary>
		/// This forwards to the DependencyObject CoerceValue, so the service can re-run coercion on
		/// this control through the interface.
		/// </summary>
		void IRibbonControl.CoerceValue(DependencyProperty property) { base.CoerceValue(property); }
		/// <summary>
		/// This reads the UIElement visibility, which is the same state whose changes trigger the
		/// command re-hook in OnPropertyChanged.
		/// </summary>
		bool IRibbonControl.IsVisible { get { return base.IsVisible; } }
	}
}

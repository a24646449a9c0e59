using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Collections;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	/// <summary>
	/// Provides a base <see cref="Control"/> on which to build a ribbon user interface control.
	/// </summary>
	public abstract class ControlBase : Control, ICommandSource, IRibbonControl, IKeyTipTarget, ILogicalParent, IVariantControl {

		/// <summary>
		/// Identifies the <see cref="Click"/> routed event.
		/// </summary>
		public static readonly RoutedEvent ClickEvent = RibbonControlService.ClickEvent.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the <see cref="PreviewClick"/> routed event.
		/// </summary>
		public static readonly RoutedEvent PreviewClickEvent = RibbonControlService.PreviewClickEvent.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the <see cref="ScreenTipClosing"/> routed event.
		/// </summary>
		public static readonly RoutedEvent ScreenTipClosingEvent = ScreenTipService.ScreenTipClosingEvent.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the <see cref="ScreenTipOpening"/> routed event.
		/// </summary>
		public static readonly RoutedEvent ScreenTipOpeningEvent= ScreenTipService.ScreenTipOpeningEvent.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the <see cref="Command"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CommandProperty = RibbonControlService.CommandProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the <see cref="CommandParameter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CommandParameterProperty = RibbonControlService.CommandParameterProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the <see cref="CommandTarget"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CommandTargetProperty = RibbonControlService.CommandTargetProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the <see cref="Context"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContextProperty = RibbonControlService.ContextProperty.AddOwner(typeof(ControlBase), new FrameworkPropertyMetadata(ControlContext.None, new PropertyChangedCallback(OnContextPropertyValueChanged)));
		/// <summary>
		/// Identifies the HasImage attached dependency property.
		/// </summary>
		public static readonly DependencyProperty HasImageProperty = RibbonControlService.HasImageProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the HasLabel attached dependency property.
		/// </summary>
		public static readonly DependencyProperty HasLabelProperty = RibbonControlService.HasLabelProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the Id attached dependency property.
		/// </summary>
		public static readonly DependencyProperty IdProperty = RibbonControlService.IdProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the ImageSourceLarge attached dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageSourceLargeProperty = RibbonControlService.ImageSourceLargeProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the ImageSourceSmall attached dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageSourceSmallProperty = RibbonControlService.ImageSourceSmallProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the IsHighlighted attached dependency property.
		/// </summary>
		public static readonly DependencyProperty IsHighlightedProperty = RibbonControlService.IsHighlightedProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the KeyTipAccessText attached dependency property.
		/// </summary>
		public static readonly DependencyProperty KeyTipAccessTextProperty = KeyTipService.KeyTipAccessTextProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the Label attached dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelProperty = RibbonControlService.LabelProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the ScreenTipDescription attached dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipDescriptionProperty = ScreenTipService.ScreenTipDescriptionProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the ScreenTipFooter attached dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipFooterProperty = ScreenTipService.ScreenTipFooterProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the ScreenTipHeader attached dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipHeaderProperty = ScreenTipService.ScreenTipHeaderProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the ScreenTipHelpUri attached dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipHelpUriProperty = ScreenTipService.ScreenTipHelpUriProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the ScreenTipImageSource attached dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipImageSourceProperty = ScreenTipService.ScreenTipImageSourceProperty.AddOwner(typeof(ControlBase));
		/// <summary>
		/// Identifies the VariantSize dependency property.
		/// </summary>
		public static readonly DependencyProperty VariantSizeProperty = RibbonControlService.VariantSizeProperty.AddOwner(typeof(ControlBase), new FrameworkPropertyMetadata(VariantSize.Medium, new PropertyChangedCallback(OnVariantSizePropertyValueChanged)));

		/// <summary>
		/// Per-instance state flags are owned here and exposed only through IRibbonControl.Flags
		/// for the shared ribbon control service.
		/// </summary>
		private RibbonControlService.RibbonControlFlagManager flags = new RibbonControlService.RibbonControlFlagManager();

		/// <summary>
		/// Occurs after a click event occurs on the control.
		/// </summary>
		[Description("Occurs after a click event occurs on the control.")]
		public event EventHandler<ExecuteRoutedEventArgs> Click {
			add { base.AddHandler(ClickEvent, value); }
			remove { base.RemoveHandler(ClickEvent, value); }
		}

		/// <summary>
		/// Occurs when a click event is about to occur on the control, thereby causing any containing menus to close.
		/// </summary>
		[Description("Occurs when a click event is about to occur on the control, thereby causing any containing menus to close.")]
		public event EventHandler<ExecuteRoutedEventArgs> PreviewClick {
			add { base.AddHandler(PreviewClickEvent, value); }
			remove { base.RemoveHandler(PreviewClickEvent, value); }
		}

		/// <summary>
		/// Occurs before any screen tip on the control is closed.
		/// </summary>
		[Description("Occurs before any screen tip on the control is closed.")]
		public event RoutedEventHandler ScreenTipClosing {
			add { base.AddHandler(ScreenTipClosingEvent, value); }
			remove { base.RemoveHandler(ScreenTipClosingEvent, value); }
		}

		/// <summary>
		/// Occurs before any screen tip on the control is opened.
		/// </summary>
		[Description("Occurs before any screen tip on the control is opened.")]
		public event RoutedEventHandler ScreenTipOpening {
			add { base.AddHandler(ScreenTipOpeningEvent, value); }
			remove { base.RemoveHandler(ScreenTipOpeningEvent, value); }
		}

		/// <summary>
		/// Initializes the class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ControlBase() {
			// Ensure the ShowOnDisabled property is overridden
			ContextMenuService.ShowOnDisabledProperty.OverrideMetadata(typeof(ControlBase), new FrameworkPropertyMetadata(true));

			// Ensure the ContextMenuOpening event is handled
			EventManager.RegisterClassHandler(typeof(ControlBase), FrameworkElement.ContextMenuOpeningEvent, new ContextMenuEventHandler(RibbonControlService.OnContextMenuOpeningEvent));

			// For screen tips
			EventManager.RegisterClassHandler(typeof(ControlBase), ScreenTipClosingEvent, new RoutedEventHandler(OnScreenTipClosingEvent));
			// Class handlers forward the screen tip routed events to the virtual OnScreenTip
			// methods, so derived classes override those methods rather than subscribing.
			EventManager.RegisterClassHandler(typeof(ControlBase), ScreenTipOpeningEvent, new RoutedEventHandler(OnScreenTipOpeningEvent));
		}

		#region ILogicalParent Implementation
		/// <summary>
		/// Explicit implementations expose the protected logical-tree methods to helpers that hold
		/// only the interface.
		/// </summary>
		void ILogicalParent.AddLogicalChild(object child) {
			base.AddLogicalChild(child);
		}

		void ILogicalParent.RemoveLogicalChild(object child) {
			base.RemoveLogicalChild(child);
		}
		#endregion

		#region IRibbonControl Implementation
		bool IRibbonControl.CanUpdateCanExecuteWhenHidden => CanUpdateCanExecuteWhenHidden;

		void IRibbonControl.CoerceValue(DependencyProperty property) {
			this.CoerceValue(property);
		}

		object IRibbonControl.CoerceCommandParameter(DependencyObject obj, object value) {
			return CoerceCommandParameter(obj, value);
		}

		/// <summary>
		/// Stored per instance so the service can detach the same delegate it attached when the
		/// command changes.
		/// </summary>
		EventHandler IRibbonControl.CommandCanExecuteHandler { get; set; }

		RibbonControlService.RibbonControlFlagManager IRibbonControl.Flags => flags;

		bool IRibbonControl.HasImage {
			get { return this.HasImage; }
			set { this.HasImage = value; }
		}

		bool IRibbonControl.HasLabel {
			get { return this.HasLabel; }
			set { this.HasLabel = value; }
		}

		/// <summary>
		/// Forwards the framework IsVisible value, which the service checks when deciding whether
		/// to update can-execute.
		/// </summary>
		bool IRibbonControl.IsVisible => this.IsVisible;

		bool IKeyTipTarget.NotifyKeyTipAccessed(string keyTipAccessText) {
			return this.OnKeyTipAccessed(keyTipAccessText);
		}

		/// <summary>
		/// The sender and args are not used; every can-execute change funnels into the single
		/// virtual update method.
		/// </summary>
		void IRibbonControl.OnCanExecuteChanged(object sender, EventArgs e) {
			UpdateCanExecute();
		}

		void IRibbonControl.OnCommandChanged(ICommand oldCommand, ICommand newCommand) {
			this.OnCommandChanged(oldCommand, newCommand);
		}

		void IRibbonControl.OnCommandUIProviderPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Any property change on the command's UI provider refreshes the control's whole UI
			// from the command.
			RibbonControlService.UpdateUIFromCommand(this);
		}

		void IRibbonControl.UpdateCanExecute() {
			this.UpdateCanExecute();
		}

		#endregion
		private static void OnContextPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// The cast holds because the callback is registered only in metadata owned by this
			// type.
			ControlBase ctrl  = (ControlBase)obj;
			ControlContext oldValue = (ControlContext)e.OldValue;
			ControlContext newValue = (ControlContext)e.NewValue;

			ctrl.OnContextChanged(oldValue, newValue);
		}

		private static void OnScreenTipClosingEvent(object sender, RoutedEventArgs e) {
			// The sender is always a ControlBase because these class handlers are registered for
			// this type only.
			ControlBase ctrl  = (ControlBase)sender;
			ctrl.OnScreenTipClosing(e);
		}

		private static void OnScreenTipOpeningEvent(object sender, RoutedEventArgs e) {
			ControlBase ctrl  = (ControlBase)sender;
			ctrl.OnScreenTipOpening(e);
		}
		private static void OnVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			ControlBase ctrl  = (ControlBase)obj;
			VariantSize oldValue = (VariantSize)e.OldValue;
			VariantSize newValue = (VariantSize)e.NewValue;

			ctrl.OnVariantSizeChanged(oldValue, newValue);
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="ControlBase"/> instance can update its can execute state when hidden.
		/// </summary>
		/// <value><see langword="true"/> if the control instance can update its can execute state when hidden; otherwise, <see langword="false"/>.</value>
		protected virtual bool CanUpdateCanExecuteWhenHidden { get { return false; } }

		/// <summary>
		/// Coerces the value of the specified command parameter.
		/// </summary>
		/// <param name="obj">A <see cref="DependencyObject"/> instance used for reporting.</param>
		/// <param name="value">A value to coerce.</param>
		/// <returns>The coerced value.</returns>
		protected virtual object CoerceCommandParameter(DependencyObject obj, object value) {
			// The default passes the parameter through unchanged; derived classes may override to
			// adapt it before it reaches the command.
			return value;
		}

		/// <summary>
		/// Gets or sets the command to invoke when this button is pressed.
		/// </summary>
		public ICommand Command {
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		/// <summary>
		/// Gets or sets the parameter to pass to the <see cref="Command"/> property.
		/// </summary>
		public object CommandParameter {
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the element that the command target is invoked on.
		/// </summary>
		/// <remarks>By default, the value is <see langword="null"/>, in which case the target element is this instance.</remarks>
		public IInputElement CommandTarget {
			get { return (IInputElement)GetValue(CommandTargetProperty); }
			set { SetValue(CommandTargetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the context that dictates where the control will appear within the user interface.
		/// </summary>
		public ControlContext Context {
			get { return (ControlContext)GetValue(ContextProperty); }
			set { SetValue(ContextProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="ControlBase"/> instance has an image.
		/// </summary>
		public bool HasImage {
			get { return (bool)GetValue(HasImageProperty); }
			// The setter is private and reached only through IRibbonControl.HasImage, so the
			// service, not callers, decides this value.
			private set { SetValue(HasImageProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="ControlBase"/> instance has a label.
		/// </summary>
		public bool HasLabel {
			get { return (bool)GetValue(HasLabelProperty); }
			// Set only through IRibbonControl.HasLabel, mirroring HasImage.
			private set { SetValue(HasLabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets a unique ID string used to identify the control.
		/// </summary>
		[Localizability(LocalizationCategory.NeverLocalize)]
		public string Id {
			get { return (string)GetValue(IdProperty); }
			set { SetValue(IdProperty, value); }
		}

		/// <summary>
		/// Gets or sets the large image source to be displayed on the control.
		/// </summary>
		public ImageSource ImageSourceLarge {
			get { return (ImageSource)GetValue(ImageSourceLargeProperty); }
			set { SetValue(ImageSourceLargeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the small image source to be displayed on the control.
		/// </summary>
		public ImageSource ImageSourceSmall {
			get { return (ImageSource)GetValue(ImageSourceSmallProperty); }
			set { SetValue(ImageSourceSmallProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether blinking this control is quested by developer
		/// </summary>
		public bool IsHighlighted {
			get { return (bool)GetValue(IsHighlightedProperty); }
			set { SetValue(IsHighlightedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the access text for key tips.
		/// </summary>
		[Localizability(LocalizationCategory.Text)]
		public string KeyTipAccessText {
			get { return (string)GetValue(KeyTipAccessTextProperty); }
			set { SetValue(KeyTipAccessTextProperty, value); }
		}

		/// <summary>
		/// Gets or sets the text presented in the control.
		/// </summary>
		[Localizability(LocalizationCategory.Label)]
		public string Label {
			get { return (string)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}
		
		/// <summary>
		/// Returns the size that the control should appear.
		/// </summary>
		/// <param name="constraint">A <see cref="Size"/> indicating the size the parent thinks the child should be.</param>
		/// <returns>An indication of the size the control should occupy in the user interface.</returns>
		protected override Size MeasureOverride(Size constraint) {
			Size size = base.MeasureOverride(constraint);
			// Only controls placed as tab group items get their height adjusted; other contexts
			// keep the measured size unchanged.
			if (this.Context == ControlContext.RibbonTabGroupItem) {
				size.Height = Math.Ceiling(size.Height);
				// Height is rounded up and then made even, for example 21.3 becomes 22 and stays
				// 22, while 22.6 becomes 23 and then 24. The modulo test only sees whole numbers
				// because of the ceiling above.
				if (size.Height % 2 == 1)
					size.Height += 1;
			}
			return size;
		}

		/// <summary>
		/// Occurs when the control is accessed via a keyboard access key.
		/// </summary>
		/// <param name="e">A <see cref="AccessKeyEventArgs"/> object that contains the event data.</param>
		protected override void OnAccessKey(AccessKeyEventArgs e) {
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			// When several elements share the access key, the base behavior is kept so focus
			// cycles among them; only a unique match fires a click, marked as keyboard-driven.
			if (e.IsMultiple)
				base.OnAccessKey(e);
			else {
				RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Keyboard));
			}
		}
		
		/// <summary>
		/// Called when the <see cref="Click"/> event occurs.
		/// </summary>
		/// <param name="e">The <see cref="ExecuteRoutedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnClick(ExecuteRoutedEventArgs e) {
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			// RoutedEvent and Source are set on the passed args because the same instance was
			// already raised as PreviewClick; without resetting them RaiseEvent would route it as
			// the preview event again.
			e.RoutedEvent = ClickEvent;
			e.Source = this;
			this.RaiseEvent(e);

			// The command executes only after the Click event has finished routing, so Click
			// handlers run before the command; marking the Click event handled does not stop
			// execution here.
			RibbonCommand.ExecuteCommandSource(this);
		}

		/// <summary>
		/// Called when the <see cref="Command"/> property changes.
		/// </summary>
		/// <param name="oldCommand">The value of the <see cref="Command"/> property before the change.</param>
		/// <param name="newCommand">The new value of the <see cref="Command"/> property.</param>
		protected virtual void OnCommandChanged(ICommand oldCommand, ICommand newCommand) {}

		/// <summary>
		/// Called when the <see cref="Context"/> property changes.
		/// </summary>
		/// <param name="oldContext">The value of the <see cref="Context"/> property before the change.</param>
		/// <param name="newContext">The new value of the <see cref="Context"/> property.</param>
		protected virtual void OnContextChanged(ControlContext oldContext, ControlContext newContext) {}
		
		/// <summary>
		/// Returns a peer that should provide automation for the ribbon control.
		/// </summary>
		/// <returns>A <see cref="RibbonControlAutomationPeer"/> object.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			// Supplies the ribbon-specific automation peer instead of the default Control peer.
			return new RibbonControlAutomationPeer(this);
		}

		/// <summary>
		/// Handles a key tip accessed event.
		/// </summary>
		/// <param name="keyTipAccessText">The text accessed from the key tip sequence.</param>
		/// <returns><see langword="true"/> if the specified key tip should be accessed normally; otherwise, <see langword="false"/>.</returns>
		/// <remarks>This method is not final and can be overridden to modify default access behavior.</remarks>
		protected virtual bool OnKeyTipAccessed(string keyTipAccessText) {
			// Returning true keeps normal key tip access; an override returning false changes that
			// default behavior.
			return true;
		}
		
		/// <summary>
		/// Called when the <see cref="PreviewClick"/> event occurs.
		/// </summary>
		/// <param name="e">The <see cref="ExecuteRoutedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnPreviewClick(ExecuteRoutedEventArgs e) {
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			// Callers may pass args with no routed event set; assigning it here lets
			// RaiseClickEvent reuse one args object for both phases.
			e.RoutedEvent = PreviewClickEvent;
			e.Source = this;
			this.RaiseEvent(e);
		}

		/// <summary>
		/// Occurs when the value of a dependency property has changed.
		/// </summary>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> object that contains the event data.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {

			// Command handlers are re-hooked whenever visibility changes, passing the same command
			// as old and new, so the can-execute hookup can follow whether the control is shown;
			// CanUpdateCanExecuteWhenHidden is the flag the service reads for hidden controls.
			if (e.Property == UIElement.IsVisibleProperty)
				RibbonControlService.HookCommands(this, this.Command, this.Command);
			
			// The base call runs after the re-hook so that derived and framework property handling
			// sees the updated command state.
			base.OnPropertyChanged(e);
		}
		
		/// <summary>
		/// Called before the screen tip is closed.
		/// </summary>
		/// <param name="e">A <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "OnScreen")]
		protected virtual void OnScreenTipClosing(RoutedEventArgs e) {}

		/// <summary>
		/// Called before the screen tip is shown.
		/// </summary>
		/// <param name="e">A <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "OnScreen")]
		protected virtual void OnScreenTipOpening(RoutedEventArgs e) {}
		
		/// <summary>
		/// Called when the <see cref="VariantSize"/> property changes.
		/// </summary>
		/// <param name="oldVariantSize">The value of the <see cref="VariantSize"/> property before the change.</param>
		/// <param name="newVariantSize">The new value of the <see cref="VariantSize"/> property.</param>
		protected virtual void OnVariantSizeChanged(VariantSize oldVariantSize, VariantSize newVariantSize) {}
		
		/// <summary>
		/// Raises a <see cref="ClickEvent"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ExecuteRoutedEventArgs"/> object that contains the event data.</param>
		[SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
		public void RaiseClickEvent(ExecuteRoutedEventArgs e) {
			// PreviewClick is always raised synchronously before Click, and both receive the same
			// event args instance; OnPreviewClick and OnClick each overwrite RoutedEvent and
			// Source on it, so a handler should not keep the args expecting them to stay fixed.
			this.OnPreviewClick(e);
			// The click handler is queued on the dispatcher at Render priority rather than called
			// directly, so the preview event and its handlers (which may close containing menus)
			// finish and the UI can repaint before Click is raised and the command runs. The
			// trailing true is passed as the callback argument and is ignored by the lambda.
			Dispatcher.BeginInvoke(DispatcherPriority.Render, new DispatcherOperationCallback(d => { this.OnClick(e); return null; }), true);
		}

		/// <summary>
		/// Gets or sets the screen tip description content.
		/// </summary>
		[Localizability(LocalizationCategory.ToolTip)]
		public object ScreenTipDescription {
			get { return (object)GetValue(ScreenTipDescriptionProperty); }
			set { SetValue(ScreenTipDescriptionProperty, value); }
		}

		/// <summary>
		/// Gets or sets the screen tip footer content.
		/// </summary>
		[Localizability(LocalizationCategory.ToolTip)]
		public object ScreenTipFooter {
			get { return (object)GetValue(ScreenTipFooterProperty); }
			set { SetValue(ScreenTipFooterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the screen tip header content.
		/// </summary>
		[Localizability(LocalizationCategory.ToolTip)]
		public object ScreenTipHeader {
			get { return (object)GetValue(ScreenTipHeaderProperty); }
			set { SetValue(ScreenTipHeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the screen tip help URI.
		/// </summary>
		public Uri ScreenTipHelpUri {
			get { return (Uri)GetValue(ScreenTipHelpUriProperty); }
			set { SetValue(ScreenTipHelpUriProperty, value); }
		}

		/// <summary>
		/// Gets or sets the screen tip image source.
		/// </summary>
		public ImageSource ScreenTipImageSource {
			get { return (ImageSource)GetValue(ScreenTipImageSourceProperty); }
			set { SetValue(ScreenTipImageSourceProperty, value); }
		}

		/// <summary>
		/// Returns a string representation of this object.
		/// </summary>
		/// <returns>A <see cref="string"/> that represents this object.</returns>
		public override string ToString() {
			// A null Label yields an empty value after the equals sign, for example
			// "SomeButton[Label=]".
			return this.GetType().Name + "[Label=" + this.Label + "]";
		}

		/// <summary>
		/// Updates the <see cref="CanExecute"/> state of the control as a result of its <see cref="Command"/> value changing.
		/// </summary>
		protected virtual void UpdateCanExecute() {}
				
		/// <summary>
		/// Gets or sets the size that the control should occupy wherever possible.
		/// </summary>
		/// <remarks>This property can optionally be coerced by derived classes.</remarks>
		public VariantSize VariantSize {
			get { return (VariantSize)GetValue(VariantSizeProperty); }
			set { SetValue(VariantSizeProperty, value); }
		}
	}
}

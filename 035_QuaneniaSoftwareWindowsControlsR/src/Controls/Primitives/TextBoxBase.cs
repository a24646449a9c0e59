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
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
	/// <summary>
    /// Represents an editable text control with the text box look-and-feel.
    /// </summary>
	public abstract class TextBoxBase : System.Windows.Controls.TextBox, ICommandSource, IRibbonControl, IKeyTipTarget, IVariantControl
	{
		#region Events

		/// <summary>
		/// Identifies the <see cref="Click"/> routed event.
		/// </summary>
		public static readonly RoutedEvent ClickEvent = RibbonControlService.ClickEvent.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="PreviewClick"/> routed event.
		/// </summary>
		public static readonly RoutedEvent PreviewClickEvent = RibbonControlService.PreviewClickEvent.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <c>ScreenTipClosing</c> routed event.
		/// </summary>
		public static readonly RoutedEvent ScreenTipClosingEvent = ScreenTipService.ScreenTipClosingEvent.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <c>ScreenTipOpening</c> routed event.
		/// </summary>
		public static readonly RoutedEvent ScreenTipOpeningEvent = ScreenTipService.ScreenTipOpeningEvent.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Occurs after a click event occurs on the control.
		/// </summary>
		[Description("Occurs after a click event occurs on the control.")]
		public event EventHandler<ExecuteRoutedEventArgs> Click
		{
			add { AddHandler(ClickEvent, value); }
			remove { RemoveHandler(ClickEvent, value); }
		}

		/// <summary>
		/// Occurs when a click event is about to occur on the control, thereby causing any
		/// containing menus to close.
		/// </summary>
		[Description("Occurs when a click event is about to occur on the control, thereby causing any containing menus to close.")]
		public event EventHandler<ExecuteRoutedEventArgs> PreviewClick
		{
			add { AddHandler(PreviewClickEvent, value); }
			remove { RemoveHandler(PreviewClickEvent, value); }
		}

		/// <summary>
		/// Occurs before any screen tip on the control is closed.
		/// </summary>
		[Description("Occurs before any screen tip on the control is closed.")]
		public event RoutedEventHandler ScreenTipClosing
		{
			add { AddHandler(ScreenTipClosingEvent, value); }
			remove { RemoveHandler(ScreenTipClosingEvent, value); }
		}

		/// <summary>
		/// Occurs before any screen tip on the control is opened.
		/// </summary>
		[Description("Occurs before any screen tip on the control is opened.")]
		public event RoutedEventHandler ScreenTipOpening
		{
			add { AddHandler(ScreenTipOpeningEvent, value); }
			remove { RemoveHandler(ScreenTipOpeningEvent, value); }
		}

		#endregion

		#region Dependency Properties
		
		/// <summary>
		/// Identifies the <see cref="Command"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CommandProperty = RibbonControlService.CommandProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="CommandParameter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CommandParameterProperty = RibbonControlService.CommandParameterProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="CommandTarget"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CommandTargetProperty = RibbonControlService.CommandTargetProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="Context"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContextProperty = RibbonControlService.ContextProperty.AddOwner(typeof(TextBoxBase), new FrameworkPropertyMetadata(ControlContext.None, OnContextPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="HasImageProperty"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasImageProperty = RibbonControlService.HasImageProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="HasLabelProperty"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasLabelProperty = RibbonControlService.HasLabelProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="Hint"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HintProperty = HintProperties.HintProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="HintTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HintTemplateProperty = HintProperties.HintTemplateProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="HintTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HintTemplateSelectorProperty = HintProperties.HintTemplateSelectorProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="Id"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IdProperty = RibbonControlService.IdProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="ImageSourceLarge"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageSourceLargeProperty = RibbonControlService.ImageSourceLargeProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="ImageSourceSmall"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageSourceSmallProperty = RibbonControlService.ImageSourceSmallProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="IsHighlighted"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsHighlightedProperty = RibbonControlService.IsHighlightedProperty.AddOwner(typeof(TextBoxBase));
		
		/// <summary>
		/// Identifies the <see cref="KeyTipAccessText"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty KeyTipAccessTextProperty = KeyTipService.KeyTipAccessTextProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="Label"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelProperty = RibbonControlService.LabelProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <c>ScreenTipDescription</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipDescriptionProperty = ScreenTipService.ScreenTipDescriptionProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <c>ScreenTipFooter</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipFooterProperty = ScreenTipService.ScreenTipFooterProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <c>ScreenTipHeader</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipHeaderProperty = ScreenTipService.ScreenTipHeaderProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <c>ScreenTipHelpUri</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipHelpUriProperty = ScreenTipService.ScreenTipHelpUriProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <c>ScreenTipImageSource</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipImageSourceProperty = ScreenTipService.ScreenTipImageSourceProperty.AddOwner(typeof(TextBoxBase));

		/// <summary>
		/// Identifies the <see cref="VariantSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty VariantSizeProperty = RibbonControlService.VariantSizeProperty.AddOwner(typeof(TextBoxBase), new FrameworkPropertyMetadata(VariantSize.Medium, OnVariantSizePropertyValueChanged));

		#endregion

		/// <summary>
		/// This holds per-instance state that the shared ribbon service reads through
		/// IRibbonControl.Flags. It is created once per control and never replaced.
		/// </summary>
		private RibbonControlService.RibbonControlFlagManager flags = new RibbonControlService.RibbonControlFlagManager();

		/// <summary>
        /// Initializes the <see cref="TextBoxBase"/> class.
        /// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static TextBoxBase()
        {
			// The menu highlight is kept while this box has focus, so typing in it from within a
			// menu does not unhighlight it.
			Menu.CanUnhighlightWhenFocusedProperty.OverrideMetadata(typeof(TextBoxBase), new FrameworkPropertyMetadata(false));
			// External content is marked as supported for every instance of this type through the
			// metadata default.
			RibbonControlService.IsExternalContentSupportedProperty.OverrideMetadata(typeof(TextBoxBase), new FrameworkPropertyMetadata(true));
			// The context menu can still open while the box is disabled.
			ContextMenuService.ShowOnDisabledProperty.OverrideMetadata(typeof(TextBoxBase), new FrameworkPropertyMetadata(true));

			// Context menu opening is routed through the shared ribbon service for every instance
			// of the class. This is a class handler, so it runs before instance handlers.
			EventManager.RegisterClassHandler(typeof(TextBoxBase), FrameworkElement.ContextMenuOpeningEvent, new ContextMenuEventHandler(RibbonControlService.OnContextMenuOpeningEvent));

			// The class handlers forward the screen tip events to the virtual methods. That lets
			// subclasses override OnScreenTipClosing and OnScreenTipOpening instead of attaching
			// handlers, and the cast is valid because the handler is registered only for this
			// type.
			EventManager.RegisterClassHandler(typeof(TextBoxBase), TextBoxBase.ScreenTipClosingEvent, new RoutedEventHandler(OnScreenTipClosingEvent));
			EventManager.RegisterClassHandler(typeof(TextBoxBase), TextBoxBase.ScreenTipOpeningEvent, new RoutedEventHandler(OnScreenTipOpeningEvent));
		}


		#region Explicit Implementations

		#region IRibbonControl

		bool IRibbonControl.CanUpdateCanExecuteWhenHidden
		{
			get { return CanUpdateCanExecuteWhenHidden; }
		}

		object IRibbonControl.CoerceCommandParameter(DependencyObject obj, object value)
		{
			return CoerceCommandParameter(obj, value);
		}

		/// <summary>
		/// This stores the CanExecuteChanged handler the ribbon service attaches, so the same
		/// delegate instance can later be detached.
		/// </summary>
		EventHandler IRibbonControl.CommandCanExecuteHandler { get; set; }

		RibbonControlService.RibbonControlFlagManager IRibbonControl.Flags
		{
			get { return this.flags; }
		}

		bool IRibbonControl.HasImage
		{
			get { return HasImage; }
			set { HasImage = value; }
		}

		bool IRibbonControl.HasLabel
		{
			get { return HasLabel; }
			set { HasLabel = value; }
		}

		/// <summary>
		/// Handles when a KeyTip has been accessed for this <see cref="IKeyTipTarget"/>.
		/// </summary>
		/// <param name="keyTipAccessText">The text that was entered to access the KeyTip.</param>
		/// <returns>
		/// <c>True</c> if focus moved to the <see cref="IKeyTipTarget"/> or
		/// if the <see cref="IKeyTipTarget"/> was otherwise activated; otherwise, <c>false</c>.
		/// </returns>
		bool IKeyTipTarget.NotifyKeyTipAccessed(string keyTipAccessText)
		{
			return OnKeyTipAccessed(keyTipAccessText);
		}

		/// <summary>
		/// A CanExecuteChanged from the command and an explicit update request both end in the same
		/// virtual UpdateCanExecute. The base implementation does nothing.
		/// </summary>
		void IRibbonControl.OnCanExecuteChanged(object sender, EventArgs e)
		{
			UpdateCanExecute();
		}

		void IRibbonControl.OnCommandChanged(ICommand oldCommand, ICommand newCommand)
		{
			OnCommandChanged(oldCommand, newCommand);
		}

		/// <summary>
		/// When a command that supplies UI data changes a property, the control's label, image and
		/// similar values are refreshed from the command.
		/// </summary>
		void IRibbonControl.OnCommandUIProviderPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			RibbonControlService.UpdateUIFromCommand(this);
		}

		void IRibbonControl.UpdateCanExecute()
		{
			UpdateCanExecute();
		}
		#endregion		

		#endregion

		#region Event Handlers

		/// <summary>
		/// The values are unboxed without checks; the metadata default is ControlContext.None, so
		/// OldValue is always a ControlContext.
		/// </summary>
		private static void OnContextPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			TextBoxBase control = (TextBoxBase)obj;

			ControlContext oldValue = (ControlContext)e.OldValue;
			ControlContext newValue = (ControlContext)e.NewValue;

			control.OnContextChanged(oldValue, newValue);
		}

		private static void OnScreenTipClosingEvent(object sender, RoutedEventArgs e)
		{
			((TextBoxBase)sender).OnScreenTipClosing(e);
		}

		private static void OnScreenTipOpeningEvent(object sender, RoutedEventArgs e)
		{
			((TextBoxBase)sender).OnScreenTipOpening(e);
		}

		/// <summary>
		/// The metadata default is VariantSize.Medium, so the first change reports Medium as the
		/// old value.
		/// </summary>
		private static void OnVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			TextBoxBase control = (TextBoxBase)obj;

			VariantSize oldValue = (VariantSize)e.OldValue;
			VariantSize newValue = (VariantSize)e.NewValue;

			control.OnVariantSizeChanged(oldValue, newValue);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating whether this command source should
		/// update its command can execute state when it is hidden.
		/// </summary>
		/// <value>The default value is <c>false</c>.</value>
		protected virtual bool CanUpdateCanExecuteWhenHidden
		{
			get { return false; }
		}

		/// <summary>
		/// Coerces the command parameter.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/>.</param>
		/// <param name="value">The current value.</param>
		/// <returns>
		/// The coerced <see cref="CommandParameter"/>.
		/// </returns>
		protected virtual object CoerceCommandParameter(DependencyObject obj, object value)
		{
			// By default the parameter passes through unchanged. Subclasses may substitute a
			// value, for example derived from the text.
			return value;
		}

		/// <summary>
		/// Gets or sets the command to invoke when this control is activated.
		/// </summary>
		/// <value>The command to invoke when this control is activated.</value>
		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		/// <summary>
		/// Gets or sets the command parameter.
		/// </summary>
		/// <value>The command parameter.</value>
		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the command target.
		/// </summary>
		/// <value>The command target.</value>
		public IInputElement CommandTarget
		{
			get { return (IInputElement)GetValue(CommandTargetProperty); }
			set { SetValue(CommandTargetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="ControlContext"/> used to render contextual tabs associated with this control.
		/// </summary>
		/// <value>The <see cref="ControlContext"/> used to render contextual tabs associated with this control.</value>
		public ControlContext Context
		{
			get { return (ControlContext)GetValue(ContextProperty); }
			set { SetValue(ContextProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating whether this control has an image.
		/// </summary>
		/// <value><c>True</c> if this control has an image; otherwise, <c>false</c>.</value>
		public bool HasImage
		{
			get { return (bool)GetValue(HasImageProperty); }
			// The setter is private; only the IRibbonControl explicit implementation writes it, so
			// the ribbon service sets HasImage and callers only read it.
			private set { SetValue(HasImageProperty, value); }
		}

		/// <summary>
		/// Gets or sets an object that provides the hint for this control.
		/// </summary>
		/// <value>The <see cref="Object"/> that provides the hint for this control.  The default is <c>null</c>.</value>
		[Localizability(LocalizationCategory.Label)]
		public object Hint
		{
			get { return GetValue(HintProperty); }
			set { SetValue(HintProperty, value); }
		}

		/// <summary>
		/// Gets or sets the data template used to substitute the <see cref="Hint"/> for the content.
		/// </summary>
		/// <value>The <see cref="DataTemplate"/> used to substitute the <see cref="Hint"/> for the content.  The default is <c>null</c>.</value>
		public DataTemplate HintTemplate
		{
			get { return (DataTemplate)GetValue(HintTemplateProperty); }
			set { SetValue(HintTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template selector for the content.
		/// </summary>
		/// <value>The <see cref="DataTemplateSelector"/> used to select a template based on custom logic.  The default is <c>null</c>.</value>
		public DataTemplateSelector HintTemplateSelector
		{
			get { return (DataTemplateSelector)GetValue(HintTemplateSelectorProperty); }
			set { SetValue(HintTemplateSelectorProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating whether this control has a label.
		/// </summary>
		/// <value><c>True</c> if this control has a label; otherwise, <c>false</c>.</value>
		public bool HasLabel
		{
			get { return (bool)GetValue(HasLabelProperty); }
			// This is written the same way as HasImage, only through IRibbonControl.HasLabel.
			private set { SetValue(HasLabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets an internally unique identifier for this control.
		/// </summary>
		/// <value>An internally unique identifier for this control.</value>
		[Localizability(LocalizationCategory.NeverLocalize)]
		public string Id
		{
			get { return (string)GetValue(IdProperty); }
			set { SetValue(IdProperty, value); }
		}

		/// <summary>
		/// Gets or sets the image source for large images.
		/// </summary>
		/// <value>The image source for large images.</value>
		public ImageSource ImageSourceLarge
		{
			get { return (ImageSource)GetValue(ImageSourceLargeProperty); }
			set { SetValue(ImageSourceLargeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the image source for small images.
		/// </summary>
		/// <value>The image source for small images.</value>
		public ImageSource ImageSourceSmall
		{
			get { return (ImageSource)GetValue(ImageSourceSmallProperty); }
			set { SetValue(ImageSourceSmallProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this control is currently highlighted.
		/// </summary>
		/// <value><c>True</c> if this control is currently highlighted; otherwise, <c>false</c>.</value>
		public bool IsHighlighted
		{
			get { return (bool)GetValue(IsHighlightedProperty); }
			set { SetValue(IsHighlightedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the text that activates this <see cref="IKeyTipTarget"/>'s associated control.
		/// </summary>
		/// <value>The text that activates this <see cref="IKeyTipTarget"/>'s associated control.</value>
		[Localizability(LocalizationCategory.Text)]
		public string KeyTipAccessText
		{
			get { return (string)GetValue(KeyTipAccessTextProperty); }
			set { SetValue(KeyTipAccessTextProperty, value); }
		}

		/// <summary>
		/// Gets or sets the label associated with this control.
		/// </summary>
		/// <value>The label associated with this control.</value>
		[Localizability(LocalizationCategory.Label)]
		public string Label
		{
			get { return (string)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}
		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ExecuteRoutedEventArgs"/> that contains the event data.</param>
		/// <exception cref="ArgumentNullException"><paramref name="e"/> is <c>null</c>.</exception>
		protected virtual void OnClick(ExecuteRoutedEventArgs e)
		{
			// A null argument is rejected before it is mutated and raised. RaiseClickEvent passes
			// its own argument straight through, so a null there fails in the synchronous preview
			// step before anything is queued.
			if (e == null)
				throw new ArgumentNullException("e");

			// Enrich the event info
			e.RoutedEvent = TextBoxBase.ClickEvent;
			// The routed event and source are assigned on the caller's args, so the same instance
			// can be passed in from a different event and still route as this control's Click.
			e.Source = this;

			// Raise the event
			RaiseEvent(e);

			// Execute command source
			RibbonCommand.ExecuteCommandSource(this);
		}

		/// <summary>
		/// Called when the <see cref="Command"/> is changed.
		/// </summary>
		/// <param name="oldCommand">The old <see cref="ICommand"/>.</param>
		/// <param name="newCommand">The new <see cref="ICommand"/>.</param>
		protected virtual void OnCommandChanged(ICommand oldCommand, ICommand newCommand)
		{
		}

		/// <summary>
		/// Occurs when the <see cref="Context"/> property value changes.
		/// </summary>
		/// <param name="oldContext">The old context.</param>
		/// <param name="newContext">The new context.</param>
		protected virtual void OnContextChanged(ControlContext oldContext, ControlContext newContext)
		{
		}

		/// <summary>
		/// Called when an automation peer is created for this control to support automation.
		/// </summary>
		/// <returns>The automation peer instance.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			// Automation clients get a ribbon-specific peer instead of the standard TextBox peer.
			return new RibbonTextBoxBaseAutomationPeer(this);
		}

		/// <summary>
		/// Handles when a KeyTip has been accessed for this <see cref="IKeyTipTarget"/>.
		/// </summary>
		/// <param name="keyTipAccessText">The text that was entered to access the KeyTip.</param>
		/// <returns><c>True</c> if focus moved to the <see cref="IKeyTipTarget"/> or if the <see cref="IKeyTipTarget"/> was otherwise activated; otherwise, <c>false</c>.</returns>
		protected virtual bool OnKeyTipAccessed(string keyTipAccessText)
		{
			// Focus is requested, and the result tells the key tip system whether focus moved.
			// Overrides that return true take
			// responsibility for the activation themselves.
			return Focus();
		}

		/// <summary>
		/// Raises the <see cref="PreviewClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ExecuteRoutedEventArgs"/> that contains the event data.</param>
		/// <exception cref="ArgumentNullException"><paramref name="e"/> is <c>null</c>.</exception>
		protected virtual void OnPreviewClick(ExecuteRoutedEventArgs e)
		{
			// The args instance is mutated in place, which is why RaiseClickEvent can hand the
			// same object on to OnClick afterwards.
			if (e == null)
				throw new ArgumentNullException("e");

			// Enrich the event info
			e.RoutedEvent = TextBoxBase.PreviewClickEvent;
			e.Source = this;

			// Raise the event
			RaiseEvent(e);
		}

		/// <summary>
		/// Called when any dependency property is changed on the control.
		/// </summary>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing the event data.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			// When visibility flips, the command hooks are re-established with the same command as
			// both old and new value. That lets the shared service re-evaluate the hooks against
			// the new visibility; by default CanUpdateCanExecuteWhenHidden is false for this
			// control.
			if (e.Property == TextBoxBase.IsVisibleProperty)
				RibbonControlService.HookCommands(this, Command, Command);
			
			// The base call runs after the command hooks are refreshed, so any base-class reaction
			// to the visibility change already sees the updated hooks.
			base.OnPropertyChanged(e);
		}

		/// <summary>
		/// Occurs before any screen tip on the control is closed.
		/// </summary>
		/// <param name="e">The <see cref="RoutedEventArgs"/> that contains the event data.</param>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "OnScreen")]
		protected virtual void OnScreenTipClosing(RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Occurs before any screen tip on the control is opened.
		/// </summary>
		/// <param name="e">The <see cref="RoutedEventArgs"/> that contains the event data.</param>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "OnScreen")]
		protected virtual void OnScreenTipOpening(RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Occurs when the <see cref="VariantSize"/> property value changes.
		/// </summary>
		/// <param name="oldVariantSize">The old <see cref="VariantSize"/>.</param>
		/// <param name="newVariantSize">The new <see cref="VariantSize"/>.</param>
		protected virtual void OnVariantSizeChanged(VariantSize oldVariantSize, VariantSize newVariantSize)
		{
		}

		/// <summary>
		/// Normalizes a preview click and actual click event sequence.
		/// </summary>
		/// <param name="e">The original event args.</param>
		[SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
		public void RaiseClickEvent(ExecuteRoutedEventArgs e)
		{
			// The preview click is raised synchronously so handlers, such as containing menus that
			// close on it, run before the click itself. The click and the command are then queued
			// on the dispatcher at Render priority, so they run after the current input handling
			// finishes rather than inside it. The same args instance is reused for both raises,
			// with its RoutedEvent and Source overwritten each time.
			OnPreviewClick(e);

			// The trailing true is passed as the callback argument and is ignored by the delegate,
			// which always returns null. Because the click is queued, code that runs right after
			// RaiseClickEvent returns cannot rely on the Click handlers or the command having run
			// yet.
			Dispatcher.BeginInvoke(DispatcherPriority.Render, new DispatcherOperationCallback(delegate
			{
				OnClick(e);

				return null;
			}), true);
		}

		/// <summary>
		/// Gets or sets an object that provides the description portion of the screen tip.
		/// </summary>
		/// <value>An object that provides the description portion of the screen tip.  The default is <c>null</c>.</value>
		[Localizability(LocalizationCategory.ToolTip)]
		public object ScreenTipDescription
		{
			get { return GetValue(ScreenTipDescriptionProperty); }
			set { SetValue(ScreenTipDescriptionProperty, value); }
		}

		/// <summary>
		/// Gets or sets an object that provides the footer portion of the screen tip.
		/// </summary>
		/// <value>An object that provides the footer portion of the screen tip.  The default is <c>null</c>.</value>
		[Localizability(LocalizationCategory.ToolTip)]
		public object ScreenTipFooter
		{
			get { return GetValue(ScreenTipFooterProperty); }
			set { SetValue(ScreenTipFooterProperty, value); }
		}

		/// <summary>
		/// Gets or sets an object that provides the header portion of the screen tip.
		/// </summary>
		/// <value>An object that provides the header portion of the screen tip.  The default is <c>null</c>.</value>
		[Localizability(LocalizationCategory.ToolTip)]
		public object ScreenTipHeader
		{
			get { return GetValue(ScreenTipHeaderProperty); }
			set { SetValue(ScreenTipHeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the URI that provides access to additional help content.
		/// </summary>
		/// <value>The URI that provides access to additional help content.  The default is <c>null</c>.</value>
		public Uri ScreenTipHelpUri
		{
			get { return (Uri)GetValue(ScreenTipHelpUriProperty); }
			set { SetValue(ScreenTipHelpUriProperty, value); }
		}

		/// <summary>
		/// Gets or sets the image source for the screen tip header.
		/// </summary>
		/// <value>The image source for the screen tip header.</value>
		public ImageSource ScreenTipImageSource
		{
			get { return (ImageSource)GetValue(ScreenTipImageSourceProperty); }
			set { SetValue(ScreenTipImageSourceProperty, value); }
		}

		/// <summary>
		/// Sets the specified text, bypassing restrictions.
		/// </summary>
		internal protected virtual void SetText(string text)
		{
			// This goes through the normal Text setter; overrides can use it to skip restrictions
			// that apply to user edits.
			Text = text;
		}

		/// <summary>
		/// Updates the can execute status of this control.
		/// </summary>
		protected virtual void UpdateCanExecute()
		{
		}

		/// <summary>
		/// Gets or sets the variant size.
		/// </summary>
		/// <value>The variant's size; default value is <see cref="VariantSize.Medium"/>.</value>
		public VariantSize VariantSize
		{
			get { return (VariantSize)GetValue(VariantSizeProperty); }
			set { SetValue(VariantSizeProperty, value); }
		}

		void IRibbonControl.CoerceValue(DependencyProperty property)
		{				
			// This forwards to DependencyObject.CoerceValue so the ribbon service can re-coerce
			// any property on this control.
			CoerceValue(property);
		}

		bool IRibbonControl.IsVisible
		{
			get { return IsVisible; }
		}

		#endregion
	}
}

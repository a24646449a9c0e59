namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Input;
    using System.Windows.Media;
    using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
    using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
    using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
    using QuaneniaSoftware.Windows.DocumentManagement;
    using QuaneniaSoftware.Windows.Media;
    using ClickMode = System.Windows.Controls.ClickMode;

    /// <summary>
    /// Represents the base class for button controls.
    /// </summary>
    public abstract partial class ButtonBase : ControlBase {
        
        /// <summary>
        /// Identifies the <see cref="CheckedEvent"/> routed event.
        /// </summary>
        public static readonly RoutedEvent CheckedEvent;

        /// <summary>
        /// Identifies the <see cref="IndeterminateEvent"/> routed event.
        /// </summary>
        public static readonly RoutedEvent IndeterminateEvent;

        /// <summary>
        /// Identifies the <see cref="UncheckedEvent"/> routed event.
        /// </summary>
        public static readonly RoutedEvent UncheckedEvent;
        
        private static readonly DependencyPropertyKey IsPointerOverPropertyKey;
        private static readonly DependencyPropertyKey IsPressedPropertyKey;

        /// <summary>
        /// Identifies the <see cref="ClickMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ClickModeProperty;

        /// <summary>
        /// Identifies the <see cref="HasPopup"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HasPopupProperty;

        /// <summary>
        /// Identifies the <see cref="ImageSourceSmallSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ImageSourceSmallSizeProperty;

        /// <summary>
        /// Identifies the <see cref="InputGestureText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InputGestureTextProperty;

        /// <summary>
        /// Identifies the <see cref="IsChecked"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty;

        /// <summary>
        /// Identifies the <see cref="IsPointerOver"/> read-only dependency property.
        /// </summary>
        public static readonly DependencyProperty IsPointerOverProperty;

        /// <summary>
        /// Identifies the <see cref="IsPressed"/> read-only dependency property.
        /// </summary>
        public static readonly DependencyProperty IsPressedProperty;
        
        /// <summary>
        /// Identifies the <see cref="MenuItemDescription"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MenuItemDescriptionProperty;

        /// <summary>
        /// Identifies the <see cref="StaysOpenOnClick"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StaysOpenOnClickProperty;

        /// <summary>
        /// Occurs when the control is checked.
        /// </summary>
        [Description("Occurs when the control is checked.")]
        public event RoutedEventHandler Checked {
            add { base.AddHandler(CheckedEvent, value); }
            remove { base.RemoveHandler(CheckedEvent, value); }
        }

        /// <summary>
        /// Occurs when the checked state of the control is indeterminate.
        /// </summary>
        [Description("Occurs when the checked state of the control is indeterminate.")]
        public event RoutedEventHandler Indeterminate {
            add { base.AddHandler(IndeterminateEvent, value); }
            remove { base.RemoveHandler(IndeterminateEvent, value); }
        }
        
        /// <summary>
        /// Occurs when the control is unchecked.
        /// </summary>
        [Description("Occurs when the control is unchecked.")]
        public event RoutedEventHandler Unchecked {
            add { base.AddHandler(UncheckedEvent, value); }
            remove { base.RemoveHandler(UncheckedEvent, value); }
        }

        /// <summary>
        /// Initializes static resources of the <see cref="ButtonBase"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static ButtonBase() {
			// Register routed events

            CheckedEvent = EventManager.RegisterRoutedEvent("Checked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ButtonBase));
            IndeterminateEvent = EventManager.RegisterRoutedEvent("Indeterminate", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ButtonBase));
            UncheckedEvent = EventManager.RegisterRoutedEvent("Unchecked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ButtonBase));
			
            #region Register Dependency Properties
            // The key's DependencyProperty is taken later as the public IsPointerOverProperty, so
            // the keys must be registered before that assignment; only holders of the key can set
            // these values.
            IsPointerOverPropertyKey = DependencyProperty.RegisterReadOnly("IsPointerOver", typeof(bool), typeof(ButtonBase), new FrameworkPropertyMetadata(false));
            IsPressedPropertyKey = DependencyProperty.RegisterReadOnly("IsPressed", typeof(bool), typeof(ButtonBase), new FrameworkPropertyMetadata(false));

            // Release is the default, so a click fires on button-up unless ClickMode is changed to
            // Press or Hover.
            ClickModeProperty = DependencyProperty.Register("ClickMode", typeof(ClickMode), typeof(ButtonBase), new FrameworkPropertyMetadata(ClickMode.Release));
            HasPopupProperty = PopupControlService.HasPopupProperty.AddOwner(typeof(ButtonBase), new FrameworkPropertyMetadata(false));
            ImageSourceSmallSizeProperty = DependencyProperty.Register("ImageSourceSmallSize", typeof(Size), typeof(ButtonBase), new FrameworkPropertyMetadata(new Size(16, 16)));
            // Only a coerce callback is given, so a null or empty value can be replaced with text
            // from the command's first KeyGesture.
            InputGestureTextProperty = DependencyProperty.Register("InputGestureText", typeof(string), typeof(ButtonBase), new FrameworkPropertyMetadata(null, null, CoerceInputGestureTextPropertyValue));
			// Binds two-way by default so a bound source sees user toggles, and the value is
			// journaled; null means indeterminate.
			IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ButtonBase), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Journal | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsCheckedPropertyValueChanged));
            IsPointerOverProperty = IsPointerOverPropertyKey.DependencyProperty;
            IsPressedProperty = IsPressedPropertyKey.DependencyProperty;
            MenuItemDescriptionProperty = RibbonControlService.MenuItemDescriptionProperty.AddOwner(typeof(ButtonBase), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
            StaysOpenOnClickProperty = PopupControlService.StaysOpenOnClickProperty.AddOwner(typeof(ButtonBase), new FrameworkPropertyMetadata(false));
			#endregion
                
            // Lets Enter reach OnKeyDown as a click key for every button unless a style turns
            // AcceptsReturn off.
            KeyboardNavigation.AcceptsReturnProperty.OverrideMetadata(typeof(ButtonBase), new FrameworkPropertyMetadata(true));
            KeyTipService.CustomKeyTipPlacementCallbackProperty.OverrideMetadata(typeof(ButtonBase), new FrameworkPropertyMetadata(new CustomKeyTipPlacementCallback(CustomKeyTipPlacementCallback)));
        }
        
        /// <summary>
        /// Blurs the focus for a <see cref="ButtonBase"/> control.
        /// </summary>
        private void BlurFocusIfNotOnBackstage(bool invoke) {
            // On an open backstage reached from the application button, menu popups above the root
            // are closed one by one and focus returns to the last anchor found, instead of
            // blurring focus off the ribbon.
            if (this.Context == ControlContext.MenuItem) {
                if (PopupControlService.Current.RootPopupAnchor is ApplicationButton rootPopupAnchor) {
                    if (rootPopupAnchor.TemplatedParent is Ribbon ribbon) {
                        if (ribbon.IsBackstageOpen) {
                            var popupAnchor = PopupControlService.Current.TopmostPopupAnchor;
                            if ((popupAnchor != null) && (popupAnchor != rootPopupAnchor)) {
                                // Closes the topmost popup each pass and stops when nothing is
                                // left, a close fails, or the root anchor is back on top.
                                do {
                                    popupAnchor = PopupControlService.Current.TopmostPopupAnchor;
                                }
                                while ((popupAnchor != null) && PopupControlService.Current.ClosePopup(popupAnchor, PopupCloseReason.LostKeyboardFocusWithin) && (PopupControlService.Current.TopmostPopupAnchor != rootPopupAnchor));
                                popupAnchor?.Focus();
                                return;
                            }
                        }
                    }
                }
            }
                        
            // A minimized ribbon is itself a popup, so only the popups above it are closed and the
            // ribbon stays open.
            if (PopupControlService.IsRootPopupAnchorAMinimizedRibbon) {
                PopupControlService.CloseUpToRootPopup(PopupCloseReason.Unknown);
                return;
            }

            Ribbon.BlurFocus(this, invoke);
        }

        /// <summary>
        /// Gets whether the command associated with this control can execute.
        /// </summary>
        internal bool CanExecute {
            get { return flags.GetFlag(Flags.CanExecute); }
            set {
                // Only a real change coerces IsEnabled, which reads this flag through
                // IsEnabledCore.
                if (flags.GetFlag(Flags.CanExecute) != value) {
                    flags.SetFlag(Flags.CanExecute, value);
                    this.CoerceValue(UIElement.IsEnabledProperty);
                }
            }
        }

        /// <summary>
        /// Coerces the value of the <see cref="InputGestureText"/> dependency property.
        /// </summary>
        /// <param name="obj">The <see cref="DependencyObject"/> who's property value is being coerced.</param>
        /// <param name="value">The value being assigned.</param>
        /// <returns>The coerced value.</returns>
        private static object CoerceInputGestureTextPropertyValue(DependencyObject obj, object value) {
            ButtonBase thisInstance = (ButtonBase)obj;

            // Text is filled from the command only when the given value is null or empty, the
            // command is a RoutedCommand, and no one has set the property locally, by style or by
            // binding.
            if (string.IsNullOrEmpty(value as string))
                if (thisInstance.Command is RoutedCommand command)
                    if (System.Windows.DependencyPropertyHelper.GetValueSource(obj, InputGestureTextProperty).BaseValueSource == BaseValueSource.Default) {
                        InputGestureCollection inputGestures = command.InputGestures;
                        if ((inputGestures != null) && (inputGestures.Count >= 1)) {
                            // The first KeyGesture wins; other gesture types such as mouse
                            // gestures are skipped.
                            for (int i = 0; i < inputGestures.Count; i++)
                                if (inputGestures[i] is KeyGesture result) {
                                    return result.GetDisplayStringForCulture(CultureInfo.CurrentCulture);
                                }
                        }
                    }

            // Null becomes an empty string, so readers of InputGestureText never get null.
            return value ?? string.Empty;
        }

        /// <summary>
        /// Calculates a custom location for the key tip.
        /// </summary>
        /// <param name="keyTipSize">The size of the key tip to align.</param>
        /// <param name="ownerElement">The item to align the key tip relative to.</param>
        /// <param name="defaultLocation">The default location of the key tip.</param>
        /// <returns>A <see cref="Point"/> object.</returns>
        private static Point CustomKeyTipPlacementCallback(Size keyTipSize, UIElement ownerElement, Point defaultLocation) {
            // The callback is registered only for ButtonBase, so this cast holds.
            ButtonBase button = (ButtonBase)ownerElement;
            Point result = defaultLocation;
            switch (button.Context) {
                case ControlContext.QuickAccessToolBarItem:
                case ControlContext.RibbonTabGroupItem:
                    // Small buttons get a fixed X of 10 while Y stays at the default.
                    if (button.VariantSize < VariantSize.Medium)
                        result.X = 10;
                    break;
                case ControlContext.ApplicationMenuFooterButton:
                    // Example: a 22-high button with a 16-high tip gives Y = 22 - 16 + 3 = 9, so
                    // the tip hangs 3 below the bottom-aligned spot.
                    result.Y = Math.Round(button.RenderSize.Height - keyTipSize.Height + 3);
                    break;
                case ControlContext.BackstageHeaderItem:
                    result = new Point(8, -1);
                    break;
                case ControlContext.MenuItem:
                    if (button.VariantSize == VariantSize.Large) {
                        result.X = 20;
                        // Example: a 40-high large item with a 16-high tip gives Y = 40 - 16 - 6 =
                        // 18.
                        result.Y = Math.Round(button.RenderSize.Height - keyTipSize.Height - 6);
                    }
                    else if (button.DataContext is IDocumentReference) {
                        result.X = 1;
                        // Centers vertically; a 24-high item and a 16-high tip give Y = 4.
                        result.Y = Math.Round((button.RenderSize.Height - keyTipSize.Height) / 2);
                    }
                    else {
                        result.X = 13;
                        result.Y = Math.Round(button.RenderSize.Height - keyTipSize.Height);
                    }
                    break;
            }
            
            return result;
        }

        /// <summary>
        /// Handles any position changes to the mouse.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if the button was clicked; otherwise, <see langword="false"/>.
        /// </returns>
        private bool HandleIsMouseOverChanged() {
            // IsPointerOver follows the mouse in every click mode; only Hover mode goes on to
            // press and click.
            this.IsPointerOver = this.IsMouseOver;
            if (this.ClickMode != ClickMode.Hover)
                return false;

            if (this.IsMouseOver) {
                this.IsPressed = true;
                // In Hover mode entering the control is the click itself, raised as a mouse
                // execute.
                this.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Mouse));
            }
            else
                this.IsPressed = false;

            // True tells the mouse enter and leave handlers to mark the event handled.
            return true;
        }

        /// <summary>
        /// Returns whether the specified <see cref="DependencyObject"/> is within the main focus scope of a <see cref="Ribbon"/> control.
        /// </summary>
        /// <param name="obj">The <see cref="DependencyObject"/> to test.</param>
        /// <returns><see langword="true"/> if the element is in the main focus scope of a ribbon control; otherwise, <see langword="false"/>.</returns>
        internal static bool IsInMainFocusScope(DependencyObject obj) {
            // A focus scope with no visual parent is taken as the window's root scope, which
            // counts as main; scopes inside popups or menus have a parent.
            Visual focusScope = FocusManager.GetFocusScope(obj) as Visual;
            
            // Note that we can't use RibbonControlService.GetContainingRibbon because it doesn't support things like finding QABs that are popped up
            return (focusScope == null) || (VisualTreeHelper.GetParent(focusScope) == null);
        }
        
        /// <summary>
        /// Returns whether the mouse is over the bounds of the control.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        /// <returns><see langword="true"/> if the mouse is within the bounds of the control; otherwise, <see langword="false"/>.</returns>
        internal bool IsMouseOverBounds(MouseEventArgs e) {
            // The rectangle starts at the control's own origin, so the point must be in local
            // coordinates.
            Rect rect = new Rect(new Point(0, 0), this.RenderSize);
            return rect.Contains(e.GetPosition(this));
        }
        
        /// <summary>
        /// Handles when the value of the <see cref="IsCheckedProperty"/> is changed.
        /// </summary>
        /// <param name="obj">The <see cref="DependencyObject"/> who's property value was changed.</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
        private static void OnIsCheckedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            ButtonBase button = (ButtonBase)obj;
            bool? value = (bool?)e.NewValue;
            // The checkable parameter is kept in step before any Checked, Unchecked or
            // Indeterminate handler runs.
            if (button.CommandParameter is ICheckableCommandParameter checkableParameter)
                checkableParameter.IsChecked = value;

            if (value == true)
                button.OnChecked();
            else if (value == false)
                button.OnUnchecked();
            else
                button.OnIndeterminate();
        }
        
        /// <summary>
        /// Updates the <see cref="IsPressed"/> value by testing if the mouse is over the button.
        /// </summary>
        private void UpdateIsPressed() {
            Point point = Mouse.PrimaryDevice.GetPosition(this);
            // Edges count as inside, so a point at exactly ActualWidth still presses.
            if ((point.X >= 0) && (point.X <= this.ActualWidth) && (point.Y >= 0) && (point.Y <= this.ActualHeight)) {
                if (!this.IsPressed)
                    this.IsPressed = true;
            }
            else if (this.IsPressed)
                this.IsPressed = false;
        }

        /// <summary>
        /// Gets or sets the input event for which the <see cref="Click"/> event will be raised.
        /// </summary>
        /// <value>
        /// One of the enumeration values.  The default is <see cref="ClickMode.Release"/>.
        /// </value>
        /// <exception cref="ArgumentException">
        /// The value specified is not one of the values defined in the enumeration.
        /// </exception>
        public ClickMode ClickMode {
            get { return (ClickMode)this.GetValue(ClickModeProperty); }
            set { this.SetValue(ClickModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether a popup gallery is hosted.
        /// </summary>
        public bool HasPopup {
            get { return (bool)this.GetValue(HasPopupProperty); }
            protected set { this.SetValue(HasPopupProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the button is checked.
        /// </summary>
        public bool? IsChecked {
            get { return (bool?)this.GetValue(IsCheckedProperty); }
            set { this.SetValue(IsCheckedProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets the small display size of the <see cref="RibbonControl.ImageSource"/>.
        /// </summary>
        public Size ImageSourceSmallSize {
            get { return (Size)this.GetValue(ImageSourceSmallSizeProperty); }
            set { this.SetValue(ImageSourceSmallSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the input gestures, as display text, used to execute the command to which the
        /// button is set.
        /// </summary>
        /// <value>The input gestures as display text.  The default is <see cref="String.Empty"/>.</value>
        [Localizability(LocalizationCategory.None)]
        public string InputGestureText {
            get { return (string)this.GetValue(InputGestureTextProperty); }
            set { this.SetValue(InputGestureTextProperty, value); }
        }

        /// <summary>
        /// Gets whether the control is enabled.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the control is enabled; otherwise, <see langword="false"/>.
        /// </value>
        protected override bool IsEnabledCore {
            // A command that cannot execute disables the control even when the parent chain is
            // enabled.
            get { return base.IsEnabledCore && this.CanExecute; }
        }

        /// <summary>
        /// Gets whether the mouse pointer is currently over the button.
        /// </summary>
        public bool IsPointerOver {
            get { return (bool)this.GetValue(IsPointerOverProperty); }
            private set { this.SetValue(IsPointerOverPropertyKey, value); }
        }
 
        /// <summary>
        /// Gets whether the button is pressed.
        /// </summary>
        public bool IsPressed {
            get { return (bool)this.GetValue(IsPressedProperty); }
            private set { this.SetValue(IsPressedPropertyKey, value); }
        }

        /// <summary>
        /// Allows derived classes to post-process the measure pass of the layout system. In simplest
        /// terms, implementations of this method indicate the amount of space the component desires to be given
        /// based on a set of constraints passed into the method, and information computed by the component.
        /// </summary>
        /// <param name="constraint">An upper limit size value that should not be exceeded, but it is acceptable to return a smaller size.</param>
        /// <returns>The computed size desired by the element.</returns>
        protected override Size MeasureOverride(Size constraint) {
            var size = base.MeasureOverride(constraint);
            // Large buttons are rounded up to an even whole width; 47.3 becomes 48 and 45 becomes
            // 46.
            if (this.VariantSize == VariantSize.Large) {
                size.Width = Math.Ceiling(size.Width);
                if ((size.Width % 2) == 1)
                    size.Width += 1;
            }

            return size;
        }

        /// <summary>
        /// Gets or sets the description used for menu items.
        /// </summary>
        [Localizability(LocalizationCategory.Text)]
        public string MenuItemDescription {
            get { return (string)this.GetValue(MenuItemDescriptionProperty); }
            set { this.SetValue(MenuItemDescriptionProperty, value); }
        }

        /// <summary>
        /// Raises the <see cref="Checked"/> event.
        /// </summary>
        protected virtual void OnChecked() {
            this.RaiseEvent(new RoutedEventArgs(CheckedEvent, this));
        }

        /// <summary>
        /// Fires when the control is clicked.
        /// </summary>
        /// <param name="e">An <see cref="ExecuteRoutedEventArgs"/> that contains the event data.</param>
        protected override void OnClick(ExecuteRoutedEventArgs e) {
            base.OnClick(e);
            
            // In Press mode the click already happened on button-down, so capture held for the
            // press is let go here.
            if ((this.ClickMode == ClickMode.Press) && this.IsMouseCaptured)
                this.ReleaseMouseCapture();
        }

        /// <summary>
        /// Fires when the command associated with the control changes.
        /// </summary>
        /// <param name="oldCommand">The old command.</param>
        /// <param name="newCommand">The new command.</param>
        protected override void OnCommandChanged(ICommand oldCommand, ICommand newCommand) {
            base.OnCommandChanged(oldCommand, newCommand);
            // A new command may carry other gestures, so the gesture text is coerced again.
            this.CoerceValue(InputGestureTextProperty);
        }

        /// <summary>
        /// Creates an automation peer.
        /// </summary>
        /// <returns>A new <see cref="AutomationPeer"/> object.</returns>
        protected override AutomationPeer OnCreateAutomationPeer() {
            return new RibbonControlAutomationPeer(this, AutomationControlType.Button);
        }

        /// <summary>
        /// Raises the <see cref="Indeterminate"/> event.
        /// </summary>
        protected virtual void OnIndeterminate() {
            this.RaiseEvent(new RoutedEventArgs(IndeterminateEvent, this));
        }
       
        /// <summary>
        /// Fires when a key is pressed.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnKeyDown(e);
            if (this.ClickMode != ClickMode.Hover) {
                // Space always works; Enter acts like Space only for menu items, which press on
                // down and click on up.
                if ((e.Key == Key.Space) || ((e.Key == Key.Enter) && (this.Context == ControlContext.MenuItem))) {
                    // Skips only when Alt is held without Control, leaving Alt chords to key tips
                    // and menus.
                    if ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Control)) != ModifierKeys.Alt) {
                        // Presses only for keys aimed at this control itself and not while a mouse
                        // press already holds capture.
                        if (!this.IsMouseCaptured && (e.OriginalSource == this)) {
                            flags.SetFlag(Flags.IsSpaceKeyDown, true);
                            this.IsPressed = true;
                            // Capture keeps the press alive, and the flag tells mouse handlers the
                            // press came from the keyboard.
                            this.CaptureMouse();
                            if (this.ClickMode == ClickMode.Press)
                                this.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Keyboard));
                            e.Handled = true;
                        }
                    }
                }
                else if ((e.Key == Key.Enter) && (bool)this.GetValue(KeyboardNavigation.AcceptsReturnProperty)) {
                    // Enter here clicks at once on key-down and clears any Space press first.
                    if (e.OriginalSource == this) {
                        flags.SetFlag(Flags.IsSpaceKeyDown, false);
                        this.IsPressed = false;
                        if (this.IsMouseCaptured)
                            this.ReleaseMouseCapture();
                        this.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Keyboard));
                        // Inside a popup or other non-main focus scope, focus is moved away after
                        // the click unless a still-open parent popup or context menu should keep
                        // it and StaysOpenOnClick is set.
                        if (this.IsKeyboardFocused && !ButtonBase.IsInMainFocusScope(this)) {
                            IPopupAnchor parentPopupAnchor = PopupControlService.GetParentPopupAnchor(this);
                            var contextMenu = (parentPopupAnchor == null) ? VisualTreeHelperExtended.GetAncestor(this, typeof(ContextMenu)) as ContextMenu : null;
                            if ((((parentPopupAnchor == null) || (parentPopupAnchor == this) || !parentPopupAnchor.IsPopupOpen) && (contextMenu == null)) || !this.StaysOpenOnClick)
                                BlurFocusIfNotOnBackstage(false);
                        }

                        e.Handled = true;
                    }
                }
                else if (flags.GetFlag(Flags.IsSpaceKeyDown)) {
                    this.IsPressed = false;
                    flags.SetFlag(Flags.IsSpaceKeyDown, false);
                    if (this.IsMouseCaptured)
                        this.ReleaseMouseCapture();
                }
            }
        }

        /// <summary>
        /// Fires when a key is released.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyUp(KeyEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnKeyUp(e);
            if (this.ClickMode != ClickMode.Hover) {
                if ((e.Key == Key.Space) || ((e.Key == Key.Enter) && (this.Context == ControlContext.MenuItem))) {
                    if (flags.GetFlag(Flags.IsSpaceKeyDown) && ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Control)) != ModifierKeys.Alt)) {
                        flags.SetFlag(Flags.IsSpaceKeyDown, false);
                        // With the left mouse button still down, the mouse owns the press, so only
                        // IsPressed is refreshed from the pointer.
                        if (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Released) {
                            // Read before capture is released, since losing capture clears
                            // IsPressed.
                            bool raiseClickEvent = this.IsPressed && (this.ClickMode == ClickMode.Release);
                            if (this.IsMouseCaptured)
                                this.ReleaseMouseCapture();
                            if (raiseClickEvent)
                                this.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Keyboard));
                        }
                        else if (this.IsMouseCaptured)
                            this.UpdateIsPressed();
                        e.Handled = true;
                    }
                }
            }
        }
           
        /// <summary>
        /// Fires when the control loses the keyboard focus.
        /// </summary>
        /// <param name="e">A <see cref="KeyboardFocusChangedEventArgs"/> that contains the event data.</param>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnLostKeyboardFocus(e);
            // Losing focus cancels a keyboard or mouse press without a click.
            if ((this.ClickMode != ClickMode.Hover) && (e.OriginalSource == this)) {
                if (this.IsPressed)
                    this.IsPressed = false;
                if (this.IsMouseCaptured)
                    this.ReleaseMouseCapture();
                flags.SetFlag(Flags.IsSpaceKeyDown, false);
            }
        }
        
        /// <summary>
        /// Fires when the control loses mouse capture.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnLostMouseCapture(MouseEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnLostMouseCapture(e);
            // Losing capture during a Space press is ignored so the key-up can still click.
            if ((e.OriginalSource == this) && (this.ClickMode != ClickMode.Hover) && (!flags.GetFlag(Flags.IsSpaceKeyDown))) {
                if ((this.IsKeyboardFocused) && (!ButtonBase.IsInMainFocusScope(this))) {
                    IPopupAnchor parentPopupAnchor = PopupControlService.GetParentPopupAnchor(this);
                    var contextMenu = (parentPopupAnchor == null) ? VisualTreeHelperExtended.GetAncestor(this, typeof(ContextMenu)) as ContextMenu : null;
                    // Focus stays while a child still holds capture.
                    if (!this.IsMouseCaptureWithin) { 
                        if ((((parentPopupAnchor == null) || (parentPopupAnchor == this) || !parentPopupAnchor.IsPopupOpen) && (contextMenu == null)) || !this.StaysOpenOnClick)
                            BlurFocusIfNotOnBackstage(false);
                    }
                }
                this.IsPressed = false;
            }
        }

        /// <summary>
        /// Fires when the mouse enters the control.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseEnter(MouseEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnMouseEnter(e);
            if (HandleIsMouseOverChanged())
                e.Handled = true;
        }

        /// <summary>
        /// Fires when the mouse leaves the control.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseLeave(MouseEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnMouseLeave(e);
            if (HandleIsMouseOverChanged())
                e.Handled = true;
        }
      
        /// <summary>
        /// Fires when the left mouse button is pushed down in the control.
        /// </summary>
        /// <param name="e">A <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");
                
            // The left button is handled here even in Press mode, while Hover mode leaves it
            // alone.
            if ((e.ChangedButton == MouseButton.Left) && (this.ClickMode != ClickMode.Hover)) {
                e.Handled = true;
                this.Focus();
                if (e.ButtonState == MouseButtonState.Pressed) {
                    // An open context menu keeps its own capture; the press still counts as
                    // captured so the menu is not torn down.
                    bool isCaptured = (Mouse.Captured is ContextMenu);
                    if (!isCaptured) {
                        this.CaptureMouse();
                        isCaptured = this.IsMouseCaptured;
                    }

                    if (isCaptured) {
                        if (e.ButtonState == MouseButtonState.Pressed) {
                            if (!this.IsPressed && this.IsMouseOverBounds(e))
                                this.IsPressed = true;
                        }
                        else
                            this.ReleaseMouseCapture();
                    }
                }

                if ((this.ClickMode == ClickMode.Press) && this.IsMouseOverBounds(e)) {
                    // Stays true only if RaiseClickEvent throws, and then the press and capture
                    // are undone before the exception leaves.
                    bool success = true;
                    try {
                        this.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Mouse));
                        success = false;
                    }
                    finally {
                        if (success) {
                            this.IsPressed = false;
                            this.ReleaseMouseCapture();
                        }
                    }
                }
            }
            
            // The base handler runs last so the pressed state is set before it sees the event.
            base.OnMouseLeftButtonDown(e);
        }
  
        /// <summary>
        /// Fires when the left mouse button is released in the control.
        /// </summary>
        /// <param name="e">A <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");
                
            if ((e.ChangedButton == MouseButton.Left) && (this.ClickMode != ClickMode.Hover)) {
                e.Handled = true;

                // Read before capture is released, since losing capture clears IsPressed.
                bool isPressed = this.IsPressed;
                // A Space press in progress owns the click, so mouse-up does not click or release
                // capture then.
                bool performClick = ((!flags.GetFlag(Flags.IsSpaceKeyDown)) && (this.ClickMode == ClickMode.Release));

                if (this.IsMouseCaptured && (!flags.GetFlag(Flags.IsSpaceKeyDown)))
                    this.ReleaseMouseCapture();

                if (performClick) {
                    if (isPressed)
                        this.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Mouse));
                    else if (this.Context == ControlContext.MenuItem) {
                        // If you select this menu item and then move your mouse to the selected button and click it quickly, your click doesn't get registered.

                        // When the mouse is pushed down on the menu item (preview mouse handlers) the menu item is entirely changed.  The mouse events are captured, not by a button
                        // within the menu item that is being clicked, but by a menu item that is a child of this MenuItem container.
                        // 
                        // When the mouse is raised (which happens outside of the current containing MenuItem container), we don't get appropriate info for the handling of the 
                        // menu item under the mouse and we end up with wrong mouse captures, etc.  In this method can handle the click properly here, by ignoring the container
                        // for the mouse location and handling it appropriately.

                        if (this.Parent is Menu ribbonMenu) {
                            // We're a MenuItem
                            // Lets see if the mouse is over one of our siblings
                            if (VisualTreeHelperExtended.GetCurrentOrAncestor(Mouse.DirectlyOver as Visual, typeof(ButtonBase)) is ButtonBase mouseDirectlyOverButton) {
                                // Clicks the sibling under the pointer only when it is another
                                // enabled item of the same menu.
                                if ((mouseDirectlyOverButton != this) && mouseDirectlyOverButton.IsEnabled && (mouseDirectlyOverButton.Parent == ribbonMenu)) {
                                    // This sibling button is the button that was actually clicked, so lets click it.
                                    mouseDirectlyOverButton.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Mouse));
                                }
                            }
                        }
                    }
                }
            }

            base.OnMouseLeftButtonUp(e);
        }

        /// <summary>
        /// Fires when the mouse moves while over the control.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnMouseMove(e);
            // Pressed state follows the pointer only during a captured left-button drag.
            if ((this.ClickMode != ClickMode.Hover) && (this.IsMouseCaptured) && (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)) {
                if (!flags.GetFlag(Flags.IsSpaceKeyDown)) {
                    this.UpdateIsPressed();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Fires just before the <see cref="Control.Click"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ExecuteRoutedEventArgs"/> that contains the event data.</param>
        protected override void OnPreviewClick(ExecuteRoutedEventArgs e) {
            IPopupAnchor rootPopupAnchor = PopupControlService.GetParentPopupAnchor(this);
            if ((rootPopupAnchor != null) && rootPopupAnchor.IsPopupOpen && (!this.StaysOpenOnClick)) {
                if (PopupControlService.IsRootPopupAnchorAMinimizedRibbon)
                    PopupControlService.CloseUpToRootPopup(PopupCloseReason.ControlClick);
                else
                    PopupControlService.CloseAllPopups(PopupCloseReason.ControlClick);
            }

            base.OnPreviewClick(e);
        }

        /// <summary>
        /// Called when a dependency property is changed.
        /// </summary>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);

            if (UIElementAutomationPeer.FromElement(this) is RibbonControlAutomationPeer peer)
                if (IsCheckedProperty == e.Property)
                    peer.RaiseToggleAutomationEvent((bool?)e.OldValue, (bool?)e.NewValue);
        }

        /// <summary>
        /// Fires when the size of the control changes.
        /// </summary>
        /// <param name="sizeInfo">A <see cref="SizeChangedInfo"/> that contains the event data.</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
            base.OnRenderSizeChanged(sizeInfo);
            // A resize under a held press can move the edges past the pointer, so pressed state is
            // checked again.
            if (this.IsMouseCaptured && (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)) {
                if (!flags.GetFlag(Flags.IsSpaceKeyDown))
                    this.UpdateIsPressed();
            }
        }

        /// <summary>
        /// Fires when a screen tip is opening for the control.
        /// </summary>
        /// <param name="e">A <see cref="RoutedEventArgs"/> that contains the event data.</param>
        protected override void OnScreenTipOpening(RoutedEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnScreenTipOpening(e);
            if (!e.Handled) {
                // Menu items show a tip only when screen tip properties are set.
                if (this.Context == ControlContext.MenuItem)
                    e.Handled = (!ScreenTipService.HasScreenTipProperties(this));
                else {
                    switch (this.VariantSize) {
                        case VariantSize.Small:
                        case VariantSize.Medium:
                            // Small and medium buttons also show a tip for a keyboard shortcut
                            // alone; large buttons are never suppressed here.
                            e.Handled = (!ScreenTipService.HasScreenTipProperties(this)) && (ScreenTipService.GetKeyboardShortcut(this) == null);
                            break;
                    }
                }
            }
        }
    
        /// <summary>
        /// Fires when the control is touched and moved out of bounds.
        /// </summary>
        /// <param name="e">A <see cref="TouchEventArgs"/> that contains the event data.</param>
        protected override void OnTouchLeave(TouchEventArgs e) {
            // Touch gives no mouse leave, so pointer-over is cleared here.
            this.IsPointerOver = false;
            base.OnTouchLeave(e);
        }
        
        /// <summary>
        /// Raises the <see cref="Unchecked"/> event.
        /// </summary>
        protected virtual void OnUnchecked() {
            this.RaiseEvent(new RoutedEventArgs(UncheckedEvent, this));
        }
    
        /// <summary>
        /// Gets or sets whether a drop-down stays open when the button is clicked.
        /// </summary>
        public bool StaysOpenOnClick {
            get { return (bool)this.GetValue(StaysOpenOnClickProperty); }
            set { this.SetValue(StaysOpenOnClickProperty, value); }
        }
        
        /// <summary>
        /// Updates a value indicating whether the command associated with this control can execute.
        /// </summary>
        protected override void UpdateCanExecute() {
			bool canExecute;
            // No command means the control is always executable.
            if (this.Command != null)
				canExecute = RibbonCommand.CanExecuteCommandSource(this);
			else
				canExecute = true;
			
            this.CanExecute = canExecute;

            // A parameter marked Handled pushes its checked state back into IsChecked once, then
            // the mark is cleared.
            if (this.CommandParameter is ICheckableCommandParameter parameter && parameter.Handled) {
                this.IsChecked = parameter.IsChecked;
                parameter.Handled = false;
            }
    	}

		/// <summary>
		/// Starts with CanExecute set so the control is enabled before the first UpdateCanExecute.
		/// </summary>
		private FlagManager flags = new FlagManager(Flags.CanExecute);
		
        protected ButtonBase(){ }
	}
}

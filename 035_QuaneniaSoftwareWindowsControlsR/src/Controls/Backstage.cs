namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
    using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
    using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
    using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
    using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
    using QuaneniaSoftware.Windows.Input;
    using QuaneniaSoftware.Windows.Media;
    using QuaneniaSoftware.Windows.Themes;
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    
    /// <summary>
    /// Represents the backstage interface for a <see cref="Ribbon"/>.
    /// </summary>
    [ToolboxItem(false)]
    [TemplatePart(Name = "PART_CloseBackstageButton", Type = typeof(Button))]
    public class Backstage : TabControl, IKeyTipTarget
    {
        // Members
        private DelegateCommand<object> closeCommand;

		/// <summary>
		/// Gets whether the backstage is currently open.
		/// </summary>
		internal bool IsOpen
		{
			// The backstage counts as open when it is the child of an adorner, or when it is the
			// visible overlay of a window that has chrome.
			get
			{
				if (VisualTreeHelper.GetParent(this) is BackstageAdorner)
					return true;

				var ribbon = this.Ribbon;
				// Outside a ribbon window, only the adorner route can show the backstage.
				if ((ribbon != null) && ribbon.IsHostedInRibbonWindow)
				{
					var ribbonWindow = ribbon.GetContainingRibbonWindow();
					if (ribbonWindow != null)
						return (WindowChrome.GetChrome(ribbonWindow) != null) && (WindowChrome.GetOverlayContent(ribbonWindow) == this) && WindowChrome.GetIsOverlayVisible(ribbonWindow);
				}
				return false;
			}
		}

		/// <summary>Identifies the <see cref="CanClose"/> dependency property.</summary>
		public static readonly DependencyProperty CanCloseProperty = DependencyProperty.Register(nameof(CanClose), typeof(bool), typeof(Backstage), new FrameworkPropertyMetadata(true, OnCanClosePropertyChanged));

        /// <summary>Identifies the <see cref="IsCloseButtonVisible"/> dependency property.</summary>
        public static readonly DependencyProperty IsCloseButtonVisibleProperty = DependencyProperty.Register(nameof(IsCloseButtonVisible), typeof(bool), typeof(Backstage), new FrameworkPropertyMetadata(true));

        /// <summary>Identifies the <see cref="KeyTipAccessText"/> dependency property.</summary>
        public static readonly DependencyProperty KeyTipAccessTextProperty = KeyTipService.KeyTipAccessTextProperty.AddOwner(typeof(Backstage), new FrameworkPropertyMetadata("P", null, new CoerceValueCallback(KeyTipService.CoerceKeyTipAccessTextPropertyValue)));

        /// <summary>Identifies the <see cref="TitleBarHeight"/> dependency property.</summary>
        public static readonly DependencyProperty TitleBarHeightProperty = DependencyProperty.Register(nameof(TitleBarHeight), typeof(double), typeof(Backstage), new FrameworkPropertyMetadata(0.0));

		/// <summary>The template part name of the <see cref="CloseBackstageButton"/> part.</summary>
		private const string CloseBackstageButtonPartName = "PART_CloseBackstageButton";

        /// <summary>
        /// Initializes the <see cref="Backstage"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static Backstage()
        {
            Control.IsTabStopProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(false));
            // As a focus scope, the backstage keeps its own focused element apart from the rest of
            // the window.
            FocusManager.IsFocusScopeProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(true));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(typeof(Backstage)));
            // Arrow keys and Tab wrap within the backstage, so keyboard focus stays inside while
            // it is open.
            KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
            KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
            KeyTipService.IsKeyTipScopeProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(true));
            UIElement.FocusableProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(false));
            UIElement.SnapsToDevicePixelsProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(true));
        }

        /// <summary>
        /// Notifies the control that a key tip was accessed.
        /// </summary>
        /// <param name="keyTipAccessText">The key tip access text.</param>
        /// <returns>True if the key tip was accessed successfully; otherwise, false.</returns>
        bool IKeyTipTarget.NotifyKeyTipAccessed(string keyTipAccessText)
        {
            // Goes through the virtual method so subclasses can handle key tips; the base version
            // returns false.
            return this.OnKeyTipAccessed(keyTipAccessText);
        }

        /// <summary>
        /// Binds the data context to the provided <see cref="Ribbon"/>.
        /// </summary>
        /// <param name="ribbon">The <see cref="Ribbon"/> to which to bind the data context.</param>
        private void BindDataContextToRibbon(Ribbon ribbon)
        {
            // An existing DataContext binding is never replaced, so a binding set by the user wins
            // over the ribbon's.
            if ((ribbon != null) && !BindingOperations.IsDataBound(this, DataContextProperty))
            {
                // Follows the ribbon's DataContext, so items in the backstage bind against the
                // same data as the ribbon.
                this.SetBinding(DataContextProperty, new Binding { Source = ribbon, Path = new PropertyPath(DataContextProperty) });
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        /// <param name="removeFromVisualTree">Whether to remove the adorner from the visual tree.</param>
        internal void Close(bool removeFromVisualTree)
        {
            // Used to close the backstage
            var adorner = VisualTreeHelper.GetParent(this) as BackstageAdorner;
            if (adorner != null)
            {
                // In adorner mode, closing always removes the backstage from the visual tree,
                // whatever the argument says.
                adorner.Close();
            }
            else
            {
                var ribbon = this.Ribbon;
                if ((ribbon != null) && ribbon.IsHostedInRibbonWindow)
                {
                    var ribbonWindow = ribbon.GetContainingRibbonWindow();
                    // Acts only when this backstage is the current overlay, so the overlay of
                    // another element is left alone.
                    if ((ribbonWindow != null) && (WindowChrome.GetChrome(ribbonWindow) != null) && (WindowChrome.GetOverlayContent(ribbonWindow) == this))
                    {
                        // Restores the normal title bar before the overlay is hidden.
                        WindowChrome.SetUseAlternateTitleBarStyle(ribbonWindow, false);
                        WindowChrome.SetIsOverlayVisible(ribbonWindow, false);
                        // When false, the backstage stays as hidden overlay content and can be
                        // shown again later.
                        if (removeFromVisualTree)
                            WindowChrome.SetOverlayContent(ribbonWindow, null);
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the backstage's close backstage button.
        /// </summary>
        internal Button CloseBackstageButton
        {
            get
            {
                // The direct cast throws if the part exists but is not a Button; it returns null
                // when the part is missing.
                return (Button)this.GetTemplateChild(CloseBackstageButtonPartName);
            }
        }

        

        /// <summary>
        /// Gets or sets the <see cref="Ribbon"/> that owns this backstage.
        /// </summary>
        internal Ribbon Ribbon { get; set; }

        
        /// <summary>
        /// Opens this instance.
        /// </summary>
        internal void Open()
        {
            // Ensure not opened, then remove
            this.Close(true);
            
            var ribbon = this.Ribbon;
            if (ribbon != null)
            {
                this.BindDataContextToRibbon(ribbon);
                                
                // Convert to overlay if hosted within a RibbonWindow
                if (ribbon.IsHostedInRibbonWindow)
                {
                    var ribbonWindow = ribbon.GetContainingRibbonWindow();
                    // When the window shows the ribbon alongside the backstage, the adorner is
                    // used instead of the overlay.
                    if ((ribbonWindow != null) && !ribbonWindow.IsRibbonVisibleWithBackstage && (WindowChrome.GetChrome(ribbonWindow) != null))
                    {
                        // Animation is turned off and the overlay hidden while content is swapped,
                        // so no old content fades out.
                        WindowChrome.SetOverlayAnimationKinds(ribbonWindow, OverlayAnimationKinds.None);
                        WindowChrome.SetIsOverlayVisible(ribbonWindow, false);
                        // Copies the title bar height so the backstage layout lines up below the
                        // window's title bar.
                        this.TitleBarHeight = WindowChrome.GetTitleBarHeight(ribbonWindow);
                        // In the overlay, the close button is shown whenever CanClose is true.
                        this.SetBinding(Backstage.IsCloseButtonVisibleProperty, new Binding("CanClose") { Source = this });

                        WindowChrome.SetOverlayContent(ribbonWindow, this);

                        // The fade and reveal animation is set only after the new content is in
                        // place, so only the opening is animated.
                        WindowChrome.SetOverlayAnimationKinds(ribbonWindow, OverlayAnimationKinds.FadeAndReveal);
                        WindowChrome.SetUseAlternateTitleBarStyle(ribbonWindow, true);
                        WindowChrome.SetIsOverlayVisible(ribbonWindow, true);
                        // Returns here so the adorner is never also opened.
                        return;
                    }
                }

                // Otherwise, attach a backstage adorner
                this.TitleBarHeight = 0;
                // The binding from overlay mode must be cleared first, or the local value below
                // would replace it.
                BindingOperations.ClearBinding(this, Backstage.IsCloseButtonVisibleProperty);
                this.IsCloseButtonVisible = false;
                // The adorner looks up the ribbon's ApplicationMenu, so nothing is shown unless
                // that menu is this backstage.
                BackstageAdorner.Open(ribbon);
            }            
        }
        
        #region Public

        /// <summary>
        /// Gets or sets a value indicating whether the backstage can close, via the close button, or via keyboard navigation.
        /// </summary>
        /// <value>
        /// <c>true</c> if the backstage can close; otherwise, <c>false</c>.
        /// </value>
        public bool CanClose
        {
            get { return (bool)this.GetValue(CanCloseProperty); }
            set { this.SetValue(CanCloseProperty, value); }
        }

        /// <summary>
        /// Gets the command that closes the backstage.
        /// </summary>
        /// <value>The command that closes the backstage.</value>
        public ICommand CloseCommand
        {
            get
            {
                if (this.closeCommand == null)
                    this.closeCommand = new DelegateCommand<object>((object param) => this.Close(false), (object param) => this.CanClose);
                return this.closeCommand;
            }
        }

        /// <summary>
        /// Returns a boolean indicating whether or not the close button is visible for a hosting backstage.
        /// </summary>
        public bool IsCloseButtonVisible
        {
            get { return (bool)this.GetValue(IsCloseButtonVisibleProperty); }
            // Private setter: only Open sets it, as a local value or a binding to CanClose.
            private set { this.SetValue(IsCloseButtonVisibleProperty, value); }
        }

		/// <summary>
		/// Gets or sets the accelerator key to display in the KeyTip for this element.
		/// </summary>
		/// <value>The accelerator key to display in the KeyTip for this element.</value>
		[Localizability(LocalizationCategory.Text)]
        public string KeyTipAccessText
        {
            get { return (string)this.GetValue(KeyTipAccessTextProperty); }
            set { this.SetValue(KeyTipAccessTextProperty, value); }
        }

		/// <summary>
		/// Gets or sets the height of the title bar.
		/// </summary>
		/// <value>The height of the title bar.</value>
        public double TitleBarHeight
        {
            get { return (double)this.GetValue(TitleBarHeightProperty); }
            set { this.SetValue(TitleBarHeightProperty, value); }
        }
        
        #endregion Public

        #region Override

		protected override AutomationPeer OnCreateAutomationPeer() => new BackstageAutomationPeer(this);

		protected override void OnInitialized(EventArgs e)
		{
			// Subscribed before base initialization so the first container generation is caught
			// and a tab can be auto-selected.
			this.ItemContainerGenerator.StatusChanged += OnGeneratorStatusChanged;
			base.OnInitialized(e);
		}

		/// <summary>
		/// Handles the event that is raised when the value of the <see cref="ItemsControl.Items" /> property has changed.
		/// </summary>
		/// <param name="e">A <see cref="NotifyCollectionChangedEventArgs" /> that contains the event data.</param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException(nameof(e));
            base.OnItemsChanged(e);

	        foreach (var obj in this.Items)
            {
                // Every item is reset on any change, so items always take the backstage header
                // context.
                if (obj is IVariantControl variantControl) variantControl.Context = ControlContext.BackstageHeaderItem;
            }
        }
        
        /// <summary>
        /// Invoked when an unhandled <see cref="Keyboard.KeyDownEvent"/> attached event reaches an element in its route that is derived from this class.
        /// </summary>
        /// <param name="e">The <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException(nameof(e));
            base.OnKeyDown(e);

            // If a key has not yet been handled ... check for certain shortcuts happening that might not have been
            if (!e.Handled && (e.Key == Key.Escape) && (Keyboard.Modifiers == ModifierKeys.None))
            {
                var ribbon = this.Ribbon;
                if ((ribbon != null) && ribbon.IsApplicationMenuOpen && !ribbon.IsKeyTipModeActive)
                    RibbonCommands.ToggleApplicationMenu.Execute(null, ribbon);
            }
        }

        /// <summary>
        /// Called when key tip access has occurred for this element.
        /// </summary>
        /// <param name="keyTipAccessText">The key tip accessor text that was typed.</param>
        /// <returns>True if handled; otherwise, false.</returns>
        protected virtual bool OnKeyTipAccessed(string keyTipAccessText)
        {
            return false;
        }
        
        #endregion Override

        #region Events
		/// <summary>
		/// Tabs, buttons, recent document menus and separators are shown as they are; any other
		/// item is wrapped in a new BackstageTab.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item) => item is BackstageTab or Primitives.ButtonBase or RecentDocumentMenu or Separator;

		protected override DependencyObject GetContainerForItemOverride() => new BackstageTab();

		private static void OnCanClosePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			if (obj is not Backstage backstage) return;
			// Both the command manager and the close command are told to re-check, so bound
			// buttons update when CanClose changes.
			CommandManager.InvalidateRequerySuggested();
			backstage.closeCommand?.RaiseCanExecuteChanged();
		}

		private void OnGeneratorStatusChanged(object sender, EventArgs e)
		{
			// Acts only once containers exist and nothing is selected, so a selection made by the
			// user is never overridden.
			if (this.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated || !this.HasItems || this.SelectedIndex != -1) return;
			for (var index = 0; index < this.Items.Count; ++index)
			{
				// The first item whose container is a BackstageTab is selected; buttons and
				// separators are skipped.
				if (this.ItemContainerGenerator.ContainerFromIndex(index) is not BackstageTab) continue;
				this.SelectedIndex = index;
				break;
			}
		}
        
        #endregion Events
        
        /// <summary>
        /// Shows the backstage in the adorner layer over the window content, offset by a padding.
        /// </summary>
        internal class BackstageAdorner : Adorner
        {
            // Members
            private Backstage backstage;
            /// <summary>
            /// Only the Left and Top of the padding are used to place the backstage; all four sides
            /// shrink the measured size.
            /// </summary>
            private Thickness padding;

            /// <summary>
            /// Initializes a new instance of the <see cref="BackstageAdorner"/> class.
            /// </summary>
            /// <param name="adornedElement">The element to adorn.</param>
            /// <param name="padding">The padding around the backstage.</param>
            /// <param name="backstage">The backstage to display.</param>
            public BackstageAdorner(UIElement adornedElement, Thickness padding, Backstage backstage) : base(adornedElement)
            {
                if (backstage == null)
                    throw new ArgumentNullException("backstage");

                this.padding = padding;

                // Close any existing backstage
                var currentBackstage = VisualTreeHelper.GetParent(backstage) as BackstageAdorner;
                if (currentBackstage != null)
                    currentBackstage.Close();

                this.backstage = backstage;
                
                // The backstage is a visual child only, with no logical parent, so it keeps the
                // DataContext binding from Open.
                this.AddVisualChild(backstage);
            }

            #region Override
            
            /// <summary>
            /// When overridden in a derived class, positions child elements and determines a size for a <see cref="FrameworkElement"/> derived class.
            /// </summary>
            /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
            /// <returns>The actual size that is used after the element is arranged in layout.</returns>
            protected override Size ArrangeOverride(Size finalSize)
            {
                if (this.backstage != null)
                    this.backstage.Arrange(new Rect(padding.Left, padding.Top, Math.Max(0, finalSize.Width), Math.Max(0, finalSize.Height)));
                return finalSize;
            }
            
            /// <summary>
            /// Gets the visual children count.
            /// </summary>
            /// <value>The visual children count.</value>
            /// <returns>The number of visual child elements for this element.</returns>
            protected override int VisualChildrenCount
            {
                get { return this.backstage == null ? 0 : 1; }
            }
            
            /// <summary>
            /// Overrides <see cref="FrameworkElement.MeasureOverride"/>.
            /// </summary>
            /// <param name="constraint">A constraint <see cref="Size"/> to prevent content from exceeding.</param>
            /// <returns>The desired <see cref="Size"/> of this element in layout.</returns>
            protected override Size MeasureOverride(Size constraint)
            {
                // The incoming constraint is ignored; the backstage always fills the adorned
                // element's rendered size less the padding. For example, 800 by 600 with a top
                // padding of 50 gives 800 by 550.
                constraint = this.AdornedElement.RenderSize;
                if (!Double.IsPositiveInfinity(constraint.Width))
                    constraint.Width = Math.Max(0, constraint.Width - padding.Left - padding.Right);
                if (!Double.IsPositiveInfinity(constraint.Height))
                    constraint.Height = Math.Max(0, constraint.Height - padding.Top - padding.Bottom);

                if (this.backstage != null)
                {
                    this.backstage.Measure(constraint);
                }

                // The padded size is returned as the desired size.
                return constraint;
            }
            
            #endregion
            
            // Methods
            /// <summary>
            /// Closes this instance.
            /// </summary>
            public void Close()
            {
                if (this.AdornedElement != null)
                {
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.AdornedElement);
                    // Without an adorner layer nothing is removed, and the adorner keeps the
                    // backstage.
                    if (layer != null)
                    {
                        layer.Remove(this);
                        this.RemoveVisualChild(backstage);
                        // Clearing the field makes VisualChildrenCount zero and lets the backstage
                        // be added to a new parent.
                        this.backstage = null;
                    }
                }
            }
            
            /// <summary>
            /// Overrides <see cref="Visual.GetVisualChild"/>, and returns a child at the specified index from a collection of child elements.
            /// </summary>
            /// <param name="index">The zero-based index of the requested child element in the collection.</param>
            /// <returns>The requested child element. This should not return null; if the provided index is out of range, an exception is thrown.</returns>
            protected override Visual GetVisualChild(int index)
            {
                // Returns null for any index other than zero.
                return index == 0 ? this.backstage : null;
            }

            /// <summary>
            /// Opens a <see cref="BackstageAdorner"/> on the provided ribbon.
            /// </summary>
            internal static BackstageAdorner Open(Ribbon ribbon)
            {
                if ((ribbon != null) && (ribbon.ApplicationMenu is Backstage backstage))
                {
                    // The window root is tried first; otherwise the closest AdornerDecorator above
                    // the ribbon is used.
                    var parentElement = VisualTreeHelperExtended.GetRoot(ribbon);

                    if (parentElement != null)
                    {
                        UIElement adornedElement = null;
                        if (parentElement is Window window)
                        {
                            // The window's content is adorned rather than the window, since only
                            // the content has an adorner layer above it.
                            adornedElement = window.Content as UIElement;
                        }
                        if (adornedElement == null)
                            adornedElement = VisualTreeHelperExtended.GetAncestor(ribbon, typeof(AdornerDecorator)) as UIElement;

                        if (adornedElement != null)
                        {
                            var adornerLayer = AdornerLayer.GetAdornerLayer(adornedElement);
                            if (adornerLayer != null)
                            {
                                var padding = new Thickness();

                                // Determine top padding based on app root's button
                                var applicationButton = ribbon.ApplicationButton;
                                if (applicationButton != null)
                                    padding.Top = applicationButton.TransformToAncestor(adornedElement).Transform(new Point(0, applicationButton.RenderSize.Height)).Y;

                                var adorner = new BackstageAdorner(adornedElement, padding, backstage);
                                adornerLayer.Add(adorner);

                                // Focus goes to the selected tab in the backstage's focus scope,
                                // so the keyboard works at once after opening.
                                if (backstage.SelectedItem is BackstageTab selectedTab)
                                    FocusManager.SetFocusedElement(backstage, selectedTab);
                                return adorner;
                            }
                        }
                    }
                }
                // Returns null when the ribbon, its backstage, the adorned element or the adorner
                // layer cannot be found; nothing is shown then.
                return null;
            }
        }
    }
}

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
    using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
    using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
    using QuaneniaSoftware.Windows.Controls.Ribbon.Collections;
    using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// Represents a control that displays a flyout menu in the backstage area of a <see cref="Ribbon"/>.
    /// </summary>
    [ToolboxItem(false)]
    [TemplatePart(Name = "PART_AdditionalContent", Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "PART_ApplicationButton", Type = typeof(Rectangle))]
    public class ApplicationMenu : ItemsControlBase
    {
        /// <summary>
        /// Created on first read of FooterButtons, so a menu with no footer buttons never allocates
        /// the collection.
        /// </summary>
        private RibbonControlCollection<UIElement> footerButtons;
        /// <summary>
        /// Held weakly so the menu does not keep the real application button alive after the ribbon
        /// drops it; check IsAlive before use.
        /// </summary>
        private WeakReference realApplicationButton;

        /// <summary>Identifies the <see cref="AdditionalContent"/> dependency property.</summary>
        public static readonly DependencyProperty AdditionalContentProperty = DependencyProperty.Register("AdditionalContent", typeof(object), typeof(ApplicationMenu), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        
        /// <summary>Identifies the <see cref="CornerRadius"/> dependency property.</summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(double), typeof(ApplicationMenu), new FrameworkPropertyMetadata(2.0));

        /// <summary>The template part name of the additional content control.</summary>
        private const string AdditionalContentPartName = "PART_AdditionalContent";
        
        /// <summary>The template part name of the application button.</summary>
        private const string ApplicationButtonPartName = "PART_ApplicationButton";

        /// <summary>
        /// Initializes the <see cref="ApplicationMenu"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static ApplicationMenu()
        {
            // The menu itself is neither a tab stop nor focusable, so keyboard focus always lands
            // on its items or footer buttons.
            Control.IsTabStopProperty.OverrideMetadata(typeof(ApplicationMenu), new FrameworkPropertyMetadata(false));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ApplicationMenu), new FrameworkPropertyMetadata(typeof(ApplicationMenu)));
            // The default key tip text is "P", and values are coerced by KeyTipService the same
            // way as for other ribbon items.
            ItemsControlBase.KeyTipAccessTextProperty.OverrideMetadata(typeof(ApplicationMenu), new FrameworkPropertyMetadata("P", null, new CoerceValueCallback(KeyTipService.CoerceKeyTipAccessTextPropertyValue)));
            // Arrow keys and Tab both wrap inside the menu, so focus cannot leave it by keyboard
            // while it is open.
            KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(ApplicationMenu), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
            KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(ApplicationMenu), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
            // The menu forms its own key tip scope, so key tips of its items are shown apart from
            // those on the ribbon.
            KeyTipService.IsKeyTipScopeProperty.OverrideMetadata(typeof(ApplicationMenu), new FrameworkPropertyMetadata(true));
            UIElement.FocusableProperty.OverrideMetadata(typeof(ApplicationMenu), new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationMenu"/> class.
        /// </summary>
        public ApplicationMenu()
        {
            // When hosted in a browser, corners are square instead of using the default radius of
            // 2.
            if (BrowserInteropHelper.IsBrowserHosted)
                this.CornerRadius = 0;
        }
        
        /// <summary>
        /// Gets the additional content control.
        /// </summary>
        /// <value>The additional content control.</value>
        internal ContentPresenter AdditionalContentControl
        {
            get
            {
                // Returns null before the template is applied or when the template has no such
                // part.
                return this.GetTemplateChild(AdditionalContentPartName) as ContentPresenter;
            }
        }
        
        /// <summary>
        /// Gets the application button.
        /// </summary>
        /// <value>The application button.</value>
        private Rectangle ApplicationButton
        {
            get
            {
                // Returns null before the template is applied or when the template has no such
                // part; callers must check.
                return this.GetTemplateChild(ApplicationButtonPartName) as Rectangle;
            }
        }
        
        /// <summary>
        /// Gets the additional content bounds relative to a parent element.
        /// </summary>
        /// <param name="element">The element that the bounding rectangle is relative to.</param>
        /// <returns>The additional content bounds.</returns>
        internal Rect GetAdditionalContentBoundsRelativeTo(UIElement element)
        {
            // Stays Rect.Empty when the template has no additional content part.
            var result = Rect.Empty;

            var contentControl = this.AdditionalContentControl;
            if (contentControl != null)
            {
                result = new Rect(new Point(0, 0), contentControl.RenderSize);
                // Shifts the box one unit left and one unit down while keeping its right and
                // bottom edges. For a 200 by 300 presenter the box becomes (-1, 1, 201, 299).
                result = new Rect(result.Left - 1, result.Top + 1, result.Width + 1, result.Height - 1);
                // Throws if the presenter and the target element share no common visual ancestor.
                result = contentControl.TransformToVisual(element).TransformBounds(result);
            }

            return result;
        }

        /// <summary>
        /// Updates the application button.
        /// </summary>
        internal void UpdateApplicationButton(ApplicationButton appButton)
        {
            // Forces the template so the template part can be found even before the menu is first
            // shown.
            this.ApplyTemplate();
            if (this.ApplicationButton == null)
                return;

            var rect = this.ApplicationButton;
            // Paints a live image of the real button with no scaling, so the menu shows the button
            // at its own spot.
            rect.Fill = new VisualBrush(appButton) { Stretch = Stretch.None };
            // The size is taken from the button's current layout, so a button that has not been
            // laid out yet yields zero.
            this.ApplicationButton.Width = appButton.ActualWidth;
            this.ApplicationButton.Height = appButton.ActualHeight;
            // Stored so mouse presses on the painted copy can be passed on to the real button.
            this.realApplicationButton = new WeakReference(appButton);
            this.ApplicationButton.Visibility = Visibility.Visible;
        }
        
        /// <summary>
        /// Gets or sets the additional content.
        /// </summary>
        /// <value>The additional content.</value>
        public object AdditionalContent
        {
            get { return this.GetValue(AdditionalContentProperty); }
            set { this.SetValue(AdditionalContentProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets the radius to use for the corners of the application menu control.
        /// </summary>
        /// <value>The radius to use for the corners of the application menu control.</value>
        public double CornerRadius
        {
            get { return (double)this.GetValue(CornerRadiusProperty); }
            set { this.SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets the collection of control buttons that appear in the footer area of the application menu.
        /// </summary>
        /// <value>The collection of control buttons that appear in the footer area of the application menu.</value>
        public RibbonControlCollection<UIElement> FooterButtons
        {
            get
            {
                // Footer buttons take the footer context at medium size, whatever size they would
                // have elsewhere.
                if (this.footerButtons == null)
                    this.footerButtons = new RibbonControlCollection<UIElement>(this, ControlContext.ApplicationMenuFooterButton, VariantSize.Medium);
                return this.footerButtons;
            }
        }

        /// <summary>
        /// Gets an enumerator that iterates through the control's logical children.
        /// </summary>
        /// <value>An enumerator that iterates through the control's logical children.</value>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                // Merges the base children and the footer buttons so the footer buttons take part
                // in the logical tree for resources, binding and routing.
                var list = new ArrayList();

                var enumerator = base.LogicalChildren;
                if (enumerator != null)
                {
                    // Reset rewinds the enumerator in case it has already been walked.
                    enumerator.Reset();
                    while (enumerator.MoveNext())
                        list.Add(enumerator.Current);
                }

                // Reading FooterButtons here creates the empty collection if it does not exist
                // yet.
                list.AddRange(this.FooterButtons);
                if (list.Count > 0)
                    return list.GetEnumerator();
                // Returns null rather than an empty enumerator when there are no children.
                return null;
            }
        }

        /// <summary>
        /// Creates the automation peer for this object.
        /// </summary>
        /// <returns>The <see cref="ApplicationMenuAutomationPeer"/> that represents this object.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new ApplicationMenuAutomationPeer(this);
        }

        /// <summary>
        /// Handles the event that is raised when the value of the <see cref="ItemsControl.Items"/> property has changed.
        /// </summary>
        /// <param name="e">A <see cref="NotifyCollectionChangedEventArgs"/> that contains the event data.</param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");
            base.OnItemsChanged(e);

            // Every item is reset on any change, so an item always shows as a menu item, whatever
            // context it had before.
            foreach (var obj in this.Items)
            {
                var variantControl = obj as IVariantControl;
                if (variantControl != null)
                    variantControl.Context = ControlContext.MenuItem;
            }
        }
        
        /// <summary>
        /// Invoked when an unhandled <see cref="Mouse.MouseDownEvent"/> and <see cref="Mouse.MouseUpEvent"/> attached event reaches an element in its route that is derived from this class.
        /// </summary>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
        /// <remarks>
        /// This member overrides <see cref="FrameworkElement.OnMouseLeftButtonDown"/>.
        /// </remarks>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Check for mouse down on application button that has been cloned
            if ((this.ApplicationButton != null) && (this.ApplicationButton.Visibility == Visibility.Visible) && this.ApplicationButton.IsMouseOver)
            {
                if ((this.realApplicationButton != null) && this.realApplicationButton.IsAlive)
                    ((ApplicationButton)this.realApplicationButton.Target).ProcessMouseDown(e, true);
            }
        }

        /// <summary>
        /// Raises the TextInput routed event by performing a hit test on the current mouse position, and then
        /// invoking the event on that element. (Overrides <see cref="UIElement.OnTextInput"/>.)
        /// </summary>
        /// <param name="e">The <see cref="TextCompositionEventArgs"/> instance containing the event data.</param>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");
            base.OnTextInput(e);

            // Text input is processed only while the topmost open popup is anchored to an
            // application button.
            if (!e.Handled && !String.IsNullOrEmpty(e.Text) && (PopupControlService.Current.TopmostPopupAnchor is ApplicationButton _))
            {
                // Upper-cased so that lower-case typing matches key tip text given in upper case.
                var commandText = e.Text.ToUpperInvariant();

                // Allow the recent document menu to handle it
                var recentDocumentMenu = this.AdditionalContent as RecentDocumentMenu;
                // The recent document menu gets the first chance at the key.
                if (recentDocumentMenu != null)
                    e.Handled = recentDocumentMenu.NotifyTextInput(commandText);

                // If still unhandled, allow footer buttons to handle it
                if (!e.Handled)
                {
                    foreach (var item in this.FooterButtons)
                    {
                        // Disabled footer buttons are skipped. The first enabled match that is a
                        // key tip target ends the search, even if it does not handle the key.
                        if ((item != null) && item.IsEnabled && (KeyTipService.GetKeyTipAccessText(item) == commandText))
                        {
                            var keyTipTarget = item as IKeyTipTarget;
                            if (keyTipTarget != null)
                            {
                                e.Handled = keyTipTarget.NotifyKeyTipAccessed(commandText);
                                return;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Called when any elements added to the <see cref="ItemsControlBase.Items"/> collection for this control are validated.
        /// </summary>
        /// <param name="items">An <see cref="IList"/> containing all the items that have been added to the collection.</param>
        protected override void OnValidateItems(IList items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            // The check is by exact type, so subclasses of these types are not rejected.
            var invalidChildTypes = new Type[] { typeof(ApplicationMenu),
                                                 typeof(BackstageTab),
                                                 typeof(ButtonGroup),
                                                 typeof(ContextualTabGroup),
                                                 typeof(Group),
                                                 typeof(Menu),
                                                 typeof(Ribbon),
                                                 typeof(RowPanel),
                                                 typeof(StackPanel),
                                                 typeof(Tab)};
            foreach (var item in items)
            {
                // One forbidden item rejects the whole batch.
                if (Array.IndexOf(invalidChildTypes, item.GetType()) != -1)
                    throw new ArgumentException("No ApplicationMenu, BackstageTab, ButtonGroup, ContextualTabGroup, Group, Menu, Ribbon, RowPanel, StackPanel, or Tab controls may be added as items of an ApplicationMenu.");
            }
        }
    }
}

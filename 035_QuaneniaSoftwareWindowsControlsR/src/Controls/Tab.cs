using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Collections;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.Media;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

#nullable enable

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// Represents a container that is labeled on a tab of a <see cref="Ribbon"/> control.
    /// </summary>
    /// <remarks>
    /// A <see cref="Tab"/> object represents an individual tab of a <see cref="Ribbon"/> control. When the <b>IsContextualTab</b> property is <c>true</c>, the <b>Tab</b> appears in a <see cref="ContextualTabGroup"/> object of the <b>Ribbon</b> control.
    /// </remarks>
    [ContentProperty("Items")]
    [TemplatePart(Name = LabelPartName, Type = typeof(TextBlock))]
    [ToolboxItem(false)]
    public class Tab : Primitives.ButtonBase
    {
        /// <summary>
        /// Set internally when the tab is placed in a contextual tab group; external code reads it
        /// through IsContextualTab and cannot write it.
        /// </summary>
        readonly static DependencyPropertyKey IsContextualTabPropertyKey = DependencyProperty.RegisterReadOnly("IsContextualTab", typeof(bool), typeof(Tab), new FrameworkPropertyMetadata(false));
        readonly static DependencyPropertyKey IsFirstTabInContextualTabGroupPropertyKey = DependencyProperty.RegisterReadOnly("IsFirstTabInContextualTabGroup", typeof(bool), typeof(Tab), new FrameworkPropertyMetadata(false));
        readonly static DependencyPropertyKey IsLastTabInContextualTabGroupPropertyKey = DependencyProperty.RegisterReadOnly("IsLastTabInContextualTabGroup", typeof(bool), typeof(Tab), new FrameworkPropertyMetadata(false));
        readonly static DependencyPropertyKey IsMinimizedPropertyKey = DependencyProperty.RegisterReadOnly("IsMinimized", typeof(bool), typeof(Tab), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Changing this value re-arranges the tab strip's selection element, so it must flip only
        /// when the pointer crosses the tab's own bounds.
        /// </summary>
        readonly static DependencyPropertyKey IsMouseOverTabPropertyKey = DependencyProperty.RegisterReadOnly("IsMouseOverTab", typeof(bool), typeof(Tab), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(Tab.OnIsMouseOverTabPropertyValueChanged)));
        readonly static DependencyPropertyKey IsTextTruncatedPropertyKey = DependencyProperty.RegisterReadOnly("IsTextTruncated", typeof(bool), typeof(Tab), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// AffectsRender makes a new separator opacity repaint the tab without a new measure pass.
        /// </summary>
        readonly static DependencyPropertyKey SeparatorOpacityPropertyKey = DependencyProperty.RegisterReadOnly("SeparatorOpacity", typeof(double), typeof(Tab), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender));
        internal readonly static DependencyProperty GroupScrollOffsetProperty = DependencyProperty.Register("GroupScrollOffset", typeof(double), typeof(Tab), new FrameworkPropertyMetadata(0d));
        public readonly static DependencyProperty IsContextualTabProperty = IsContextualTabPropertyKey.DependencyProperty;
        public readonly static DependencyProperty IsFirstTabInContextualTabGroupProperty = IsFirstTabInContextualTabGroupPropertyKey.DependencyProperty;
        public readonly static DependencyProperty IsLastTabInContextualTabGroupProperty = IsLastTabInContextualTabGroupPropertyKey.DependencyProperty;
        public readonly static DependencyProperty IsMinimizedProperty = IsMinimizedPropertyKey.DependencyProperty;
        public readonly static DependencyProperty IsMouseOverTabProperty = IsMouseOverTabPropertyKey.DependencyProperty;
        /// <summary>
        /// Shares Selector.IsSelectedProperty, so generic selector code reads and writes the same
        /// flag; the callback forwards a true value to the owning ribbon.
        /// </summary>
        public readonly static DependencyProperty IsSelectedProperty = Selector.IsSelectedProperty.AddOwner(typeof(Tab), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(Tab.OnIsSelectedPropertyValueChanged)));
        public readonly static DependencyProperty IsTextTruncatedProperty = IsTextTruncatedPropertyKey.DependencyProperty;
        public readonly static DependencyProperty SeparatorOpacityProperty = SeparatorOpacityPropertyKey.DependencyProperty;
        private const string LabelPartName = "PART_Label";
        private RibbonControlCollection<Group>? items;
        /// <summary>
        /// Width budget for a tab: padding on each side of the measured label plus one pixel. A 40
        /// pixel label gives an ideal width of 15 + 40 + 15 + 1 = 71.
        /// </summary>
        internal const int MaxPadding = 15;
        private double maxLabelWidth;
        /// <summary>
        /// The minimum width never reserves more than this for the label, so a label narrower than
        /// 20 keeps its own width.
        /// </summary>
        internal const int MinLabelWidth = 20;
        internal const int MinPadding = 4;

        /// <summary>
        /// Initializes static members of the <see cref="Tab"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static Tab()
        {
            // Press mode selects the tab as soon as the button goes down instead of waiting for
            // release.
            Primitives.ButtonBase.ClickModeProperty.OverrideMetadata(typeof(Tab), new FrameworkPropertyMetadata(ClickMode.Press));
            ControlBase.LabelProperty.OverrideMetadata(typeof(Tab), new FrameworkPropertyMetadata(default(string), new PropertyChangedCallback(Tab.OnLabelPropertyValueChanged)));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Tab), new FrameworkPropertyMetadata(typeof(Tab)));
            KeyboardNavigation.AcceptsReturnProperty.OverrideMetadata(typeof(Tab), new FrameworkPropertyMetadata(false));
            KeyTipService.CustomKeyTipPlacementCallbackProperty.OverrideMetadata(typeof(Tab), new FrameworkPropertyMetadata(new CustomKeyTipPlacementCallback(Tab.CustomKeyTipPlacementCallback)));
            // Each tab is its own key tip scope, so accessing it shows key tips for the groups it
            // holds.
            KeyTipService.IsKeyTipScopeProperty.OverrideMetadata(typeof(Tab), new FrameworkPropertyMetadata(true));
            // A visibility change can alter which tabs the ribbon shows, so the ribbon rebinds its
            // tabs.
            UIElement.VisibilityProperty.OverrideMetadata(typeof(Tab), new FrameworkPropertyMetadata(Visibility.Visible, new PropertyChangedCallback(Tab.OnVisibilityPropertyValueChanged)));
            // Access keys are routed through the ribbon service instead of the default access key
            // handling.
            EventManager.RegisterClassHandler(typeof(Tab), AccessKeyManager.AccessKeyPressedEvent, new AccessKeyPressedEventHandler(RibbonControlService.OnAccessKeyPressed));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Tab"/> class.
        /// </summary>
        public Tab()
        {
            // Design mode gets a placeholder label so an empty tab is still visible on the design
            // surface.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                this.Label = "New Tab";
            }
        }

        /// <summary>
        /// Provides a custom key tip placement callback.
        /// </summary>
        private static Point CustomKeyTipPlacementCallback(Size keyTipSize, UIElement ownerElement, Point defaultLocation)
        {
            Tab tab = (Tab)ownerElement;

            TextBlock? labelControl = tab.LabelControl;
            if (labelControl != null)
            {
                // Puts the key tip's top edge on the label's text baseline and keeps the default
                // horizontal position. With a baseline of 0.9, a 12 point font and the label 5
                // from the top, Y = round(5 + 10.8) = 16.
                Point labelLocation = labelControl.TransformToAncestor((Visual)ownerElement).Transform(new Point(0, 0));
                return new Point(defaultLocation.X, Math.Round(labelLocation.Y + (labelControl.FontFamily.Baseline * labelControl.FontSize)));
            }

            // Before the template is applied there is no label part, so the service's default spot
            // is used.
            return defaultLocation;
        }

        /// <summary>
        /// Ensures groups are visible when the tab has been activated.
        /// </summary>
        private void EnsureGroupsVisible()
        {
            Ribbon? ribbon = (Ribbon)VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon));
            // A minimized ribbon hides the groups, so activating a tab opens the minimized popup.
            // The popup is only set if it is not already open.
            if ((ribbon != null) && (ribbon.IsMinimized) && (!ribbon.IsMinimizedPopupOpen))
            {
                ribbon.IsMinimizedPopupOpen = true;
            }
        }

        /// <summary>
        /// Returns the <see cref="Ribbon"/> to which the <see cref="Tab"/> belongs.
        /// </summary>
        private Ribbon? FindRibbon()
        {
            Ribbon? result = null;

            // A tab produced as a container by a TabStrip reaches its ribbon through the strip's
            // templated parent. Otherwise it uses its logical parent, which goes through the
            // contextual group when the tab is contextual.
            TabStrip? tabStrip = ItemsControl.ItemsControlFromItemContainer(this) as TabStrip;
            if (tabStrip != null)
            {
                result = tabStrip.TemplatedParent as Ribbon;
            }
            else if (this.IsContextualTab)
            {
                if (this.Parent is ContextualTabGroup contextualTabGroup)
                {
                    result = contextualTabGroup.Parent as Ribbon;
                }
            }
            else
            {
                result = this.Parent as Ribbon;
            }

            return result;
        }

        internal double GroupScrollOffset
        {
            get { return (double)GetValue(GroupScrollOffsetProperty); }
            set { SetValue(GroupScrollOffsetProperty, value); }
        }

        /// <summary>
        /// Width wanted at full padding. Resize steps shrink toward ResizeMaxWidthMinPadding and
        /// then ResizeMinWidth.
        /// </summary>
        internal double IdealMaxWidth => MaxPadding + maxLabelWidth + MaxPadding + 1;

        /// <summary>
        /// Gets the <see cref="TextBlock"/> that displays the label.
        /// </summary>
        /// <value>The <see cref="TextBlock"/> that displays the label.</value>
        private TextBlock? LabelControl => (TextBlock?)this.GetTemplateChild(LabelPartName);

        internal double LabelMargin
        {
            get => this.Padding.Left;
            // Horizontal padding only: both sides get the same value and the vertical padding is
            // always zero.
            set => this.Padding = new Thickness(value, 0, value, 0);
        }

        /// <summary>
        /// Handles when the <see cref="IsMouseOverTab"/> property value has changed.
        /// </summary>
        /// <param name="obj">A <see cref="DependencyObject"/> that fired the event.</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains information about an event.</param>
        private static void OnIsMouseOverTabPropertyValueChanged(DependencyObject? obj, DependencyPropertyChangedEventArgs e)
        {
            TabStrip? tabStrip = VisualTreeHelperExtended.GetAncestor<TabStrip>((Tab)obj!);
            if (tabStrip != null)
            {
                tabStrip.ArrangeSelectionElement(true);
            }
        }

        /// <summary>
        /// Handles when the <see cref="IsSelected"/> property value has changed.
        /// </summary>
        /// <param name="obj">A <see cref="DependencyObject"/> that fired the event.</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains information about an event.</param>
        private static void OnIsSelectedPropertyValueChanged(DependencyObject? obj, DependencyPropertyChangedEventArgs e)
        {
            Tab tab = (Tab)obj!;
            if (tab.IsSelected)
            {
                Ribbon? ribbon = tab.FindRibbon();
                if (ribbon != null)
                {
                    // While the ribbon is binding tabs it manages selection itself, so reacting
                    // here would send the selection back into the ribbon in the middle of the
                    // update.
                    if (ribbon.IsBindingTabs)
                    {
                        return;
                    }

                    // Only an active tab can become the ribbon's selected tab. The equality check
                    // keeps the ribbon's setter from running again when it caused this change.
                    if ((ribbon.ActiveTabs.Contains(tab)) && (ribbon.SelectedTab != tab))
                    {
                        ribbon.SelectedTab = tab;
                    }
                }
            }
        }

        /// <summary>
        /// Handles when the <see cref="ControlBase.Label"/> property value has changed.
        /// </summary>
        /// <param name="obj">A <see cref="DependencyObject"/> that fired the event.</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains information about an event.</param>
        private static void OnLabelPropertyValueChanged(DependencyObject? obj, DependencyPropertyChangedEventArgs e)
        {
            Tab tab = (Tab)obj!;
            // A hidden tab takes no space, so there is no need for a synchronous relayout when its
            // label changes.
            if (tab.IsVisible)
            {
                Ribbon? ribbon = tab.FindRibbon();
                if (ribbon != null)
                {
                    TabStrip? tabStrip = ribbon.TabStrip;
                    if (tabStrip != null)
                    {
                        tabStrip.InvalidateMeasure();
                        // The layout is forced now so the tab sizes reflect the new label before
                        // anything else reads them.
                        tabStrip.UpdateLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Handles when the <see cref="UIElement.Visibility"/> property value has changed.
        /// </summary>
        /// <param name="obj">A <see cref="DependencyObject"/> that fired the event.</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains information about an event.</param>
        private static void OnVisibilityPropertyValueChanged(DependencyObject? obj, DependencyPropertyChangedEventArgs e)
        {
            Ribbon? ribbon = ((Tab)obj!).FindRibbon();
            if (ribbon != null)
            {
                ribbon.BindTabs();
            }
        }

        internal double ResizeMaxWidth => IdealMaxWidth;

        internal double ResizeMaxWidthContextualPadding => IdealMaxWidth;

        internal double ResizeMaxWidthMinPadding => MinPadding + maxLabelWidth + MinPadding + 1;

        /// <summary>
        /// Keeps room for at most 20 pixels of label. A 60 pixel label gives 4 + 20 + 4 + 1 = 29,
        /// and a 10 pixel label gives 4 + 10 + 4 + 1 = 19.
        /// </summary>
        internal double ResizeMinWidth => MinPadding + Math.Min(MinLabelWidth, maxLabelWidth) + MinPadding + 1;

        /// <summary>
        /// Gets whether this <see cref="Tab"/> is a contextual tab.
        /// </summary>
        /// <value><c>true</c> if this <see cref="Tab"/> is a contextual tab; otherwise, <c>false</c>.</value>
        public bool IsContextualTab
        {
            get { return (bool)GetValue(IsContextualTabProperty); }
            internal set { SetValue(IsContextualTabPropertyKey, value); }
        }

        /// <summary>
        /// Gets whether this <see cref="Tab"/> is the first item in a contextual tab group.
        /// </summary>
        /// <value><c>true</c> if this <see cref="Tab"/> is the first item in a contextual tab group; otherwise, <c>false</c>.</value>
        public bool IsFirstTabInContextualTabGroup
        {
            get { return (bool)GetValue(IsFirstTabInContextualTabGroupProperty); }
            internal set { SetValue(IsFirstTabInContextualTabGroupPropertyKey, value); }
        }

        /// <summary>
        /// Gets whether this <see cref="Tab"/> is the last item in a contextual tab group.
        /// </summary>
        /// <value><c>true</c> if this <see cref="Tab"/> is the last item in a contextual tab group; otherwise, <c>false</c>.</value>
        public bool IsLastTabInContextualTabGroup
        {
            get { return (bool)GetValue(IsLastTabInContextualTabGroupProperty); }
            internal set { SetValue(IsLastTabInContextualTabGroupPropertyKey, value); }
        }

        /// <summary>
        /// Gets whether the ribbon is minimized.
        /// </summary>
        /// <value><c>true</c> if the ribbon is minimized; otherwise, <c>false</c>.</value>
        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            internal set { SetValue(IsMinimizedPropertyKey, value); }
        }

        /// <summary>
        /// Gets whether the mouse is over the tab.
        /// </summary>
        /// <value>
        /// <c>true</c> if the mouse is over the tab; otherwise, <c>false</c>.
        /// </value>
        public bool IsMouseOverTab
        {
            get { return (bool)GetValue(IsMouseOverTabProperty); }
            internal set { SetValue(IsMouseOverTabPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets whether the tab is the current tab displayed to the end user.
        /// </summary>
        /// <value><c>true</c> if the tab is the current tab displayed to the end user; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Gets whether the tab label is currently truncated.
        /// </summary>
        /// <value><c>true</c> if the tab label is currently truncated; otherwise, <c>false</c>.</value>
        public bool IsTextTruncated
        {
            get { return (bool)GetValue(IsTextTruncatedProperty); }
            private set { SetValue(IsTextTruncatedPropertyKey, value); }
        }

        /// <summary>
        /// Gets a collection of <see cref="Group"/> objects that represent the classifications for the commands on a tab of the <see cref="Ribbon"/> control.
        /// </summary>
        /// <value>A collection of <see cref="Group"/> objects that represent the classifications for the commands on a tab of the <see cref="Ribbon"/> control.</value>
        public RibbonControlCollection<Group> Items => this.items ??= new RibbonControlCollection<Group>(this, ControlContext.RibbonTabGroup);

        /// <summary>
        /// Gets an enumerator for logical child elements of this element.
        /// </summary>
        protected override IEnumerator LogicalChildren => this.Items.GetEnumerator();

        /// <summary>
        /// Returns the desired size this element wants to be during the measure pass of layout.
        /// </summary>
        /// <param name="availableSize">The available size the parent is giving to this element.</param>
        /// <returns>The desired size.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Measures the label at its natural width, with no wrapping or trimming, because the
            // resize widths are built from maxLabelWidth. The label part's font is used when it
            // exists, and the tab's own font is used before the template is applied. A null label
            // counts as zero width.
            if (this.Label != null)
            {
                TextBlock? labelControl = this.LabelControl;
                if (labelControl != null)
                {
                    Typeface typeface = new Typeface(labelControl.FontFamily, labelControl.FontStyle, labelControl.FontWeight, labelControl.FontStretch);
                    FormattedText formattedText = new FormattedText(
                        this.Label,
                        Thread.CurrentThread.CurrentCulture,
                        labelControl.FlowDirection,
                        typeface,
                        labelControl.FontSize,
                        Brushes.Black,
                        null,
                        TextOptions.GetTextFormattingMode(labelControl),
                        VisualTreeHelper.GetDpi(this).PixelsPerDip);
                    this.maxLabelWidth = formattedText.Width;
                }
                else
                {
                    Typeface typeface = new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch);
                    FormattedText formattedText = new FormattedText(
                        this.Label,
                        Thread.CurrentThread.CurrentCulture,
                        this.FlowDirection,
                        typeface,
                        this.FontSize,
                        Brushes.Black,
                        null,
                        TextOptions.GetTextFormattingMode(this),
                        VisualTreeHelper.GetDpi(this).PixelsPerDip);
                    this.maxLabelWidth = formattedText.Width;
                }
            }
            else
            {
                this.maxLabelWidth = 0;
            }

            // The base measure still decides the desired size; the code above only refreshes
            // maxLabelWidth.
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Called when an access key is pressed.
        /// </summary>
        /// <param name="e">An <see cref="AccessKeyEventArgs"/> object.</param>
        protected override void OnAccessKey(AccessKeyEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // When several elements share the key, the default behaviour cycles between them. A
            // single match with Alt held focuses the tab, shows its groups and starts key tip mode
            // scoped to this tab.
            if (e.IsMultiple)
            {
                base.OnAccessKey(e);
            }
            else if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
            {
                this.Focus();
                this.EnsureGroupsVisible();

                Ribbon? ribbon = (Ribbon)VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon));
                if (ribbon != null)
                {
                    KeyTipService.Current.StartKeyTipMode(ribbon, this);
                }
            }
        }

        /// <summary>
        /// Called when the <see cref="Primitives.ButtonBase.Click"/> event occurs.
        /// </summary>
        /// <param name="e">An <see cref="ExecuteRoutedEventArgs"/> object.</param>
        protected override void OnClick(ExecuteRoutedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            Ribbon? ribbon = (Ribbon)VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon));
            // IsSelectingTab marks that the ribbon is already changing the selected tab, so the
            // click does not start another change.
            if ((ribbon != null) && (!ribbon.IsSelectingTab))
            {
                if (ribbon.IsBackstageOpen)
                {
                    ribbon.IsApplicationMenuOpen = false;
                }

                if (ribbon.SelectedTab != this)
                {
                    // Focus is sampled before the selection change, because the change can move
                    // focus.
                    bool hadFocus = (ribbon.SelectedTab != null) && (ribbon.SelectedTab.IsKeyboardFocused);

                    ribbon.SelectedTab = this;

                    // A mouse click that takes over from a keyboard-focused tab clears that focus,
                    // so keyboard focus is not left on the tab strip.
                    if ((hadFocus) && (e.Reason == ExecuteReason.Mouse))
                    {
                        Ribbon.BlurFocus(this, false);
                    }
                }

                if (e.Reason == ExecuteReason.Mouse)
                {
                    ribbon.NotifyTabClick(this);
                }
            }

            base.OnClick(e);
        }

        /// <summary>
        /// Creates an <see cref="TabAutomationPeer"/> object.
        /// </summary>
        /// <returns>An <see cref="TabAutomationPeer"/> object.</returns>
        /// <seealso cref="T:TabAutomationPeer" />
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new TabAutomationPeer(this);
        }

        /// <summary>
        /// Called when the <see cref="UIElement.IsKeyboardFocused"/> dependency property changes.
        /// </summary>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> object.</param>
        protected override void OnIsKeyboardFocusedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Moving keyboard focus onto a tab selects it, so arrow navigation across the strip
            // switches tabs.
            base.OnIsKeyboardFocusedChanged(e);

            if (this.IsKeyboardFocused)
            {
                Ribbon? ribbon = (Ribbon)VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon));
                if ((ribbon != null) && (!ribbon.IsSelectingTab) && (ribbon.SelectedTab != this))
                {
                    ribbon.SelectedTab = this;
                }
            }
        }

        /// <summary>
        /// Called when the specified key tip is accessed.
        /// </summary>
        /// <param name="keyTipAccessText">The access key text for the key tip.</param>
        /// <returns><c>true</c> to end key tip mode if this object initiated the key tip mode; otherwise, <c>false</c>.</returns>
        protected override bool OnKeyTipAccessed(string keyTipAccessText)
        {
            this.Focus();
            this.EnsureGroupsVisible();
            // Returning false keeps key tip mode running, so the groups of this tab can be chosen
            // next.
            return false;
        }

        /// <summary>
        /// Called when the <see cref="UIElement.MouseLeave"/> event occurs.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> object.</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            if (this.IsMouseOverTab)
            {
                this.IsMouseOverTab = false;
            }

            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Called when the <see cref="UIElement.MouseLeftButtonDown"/> event occurs.
        /// </summary>
        /// <param name="e">A <see cref="MouseButtonEventArgs"/> object.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // The click fires only when the press falls inside the tab's own bounds as tracked by
            // OnMouseMove. Presses elsewhere fall through without calling the base.
            if (this.IsMouseOverTab)
            {
                this.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Mouse));
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called when the <see cref="UIElement.MouseMove"/> event occurs.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> object.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            Rect tabBounds = new Rect(new Point(), this.RenderSize);
            // The flag is written only when it differs from the hit test, so the tab strip
            // re-arranges once per crossing and not on every move.
            if (this.IsMouseOverTab != tabBounds.Contains(e.GetPosition(this)))
            {
                this.IsMouseOverTab = !this.IsMouseOverTab;
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Called when the element's rendering size changes.
        /// </summary>
        /// <param name="sizeInfo">Provides old and new size information.</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // The label counts as truncated once the tab is narrower than minimum padding plus the
            // full label width.
            this.IsTextTruncated = (this.ActualWidth < this.ResizeMaxWidthMinPadding);
        }

        /// <summary>
        /// Gets the opacity for the tab's separator.
        /// </summary>
        /// <value>The opacity for the tab's separator.</value>
        public double SeparatorOpacity
        {
            get { return (double)GetValue(SeparatorOpacityProperty); }
            internal set { SetValue(SeparatorOpacityPropertyKey, value); }
        }
    }

    /// <summary>
    /// Provides data used when a <see cref="Tab"/> property value has changed.
    /// </summary>
    public class TabPropertyChangedRoutedEventArgs : PropertyChangedRoutedEventArgs<Tab?>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TabPropertyChangedRoutedEventArgs"/> class.
        /// </summary>
        /// <param name="oldValue">The old property value.</param>
        /// <param name="newValue">The new property value.</param>
        public TabPropertyChangedRoutedEventArgs(Tab? oldValue, Tab? newValue) : base(oldValue, newValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TabPropertyChangedRoutedEventArgs"/> class.
        /// </summary>
        /// <param name="routedEvent">The event.</param>
        /// <param name="oldValue">The old property value.</param>
        /// <param name="newValue">The new property value.</param>
        public TabPropertyChangedRoutedEventArgs(RoutedEvent routedEvent, Tab? oldValue, Tab? newValue) : base(routedEvent, oldValue, newValue)
        {
        }
    }

    /// <summary>
    /// Provides data used when a <see cref="Tab"/> property value is changing.
    /// </summary>
    public class TabPropertyChangingRoutedEventArgs : PropertyChangingRoutedEventArgs<Tab?>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TabPropertyChangingRoutedEventArgs"/> class.
        /// </summary>
        /// <param name="oldValue">The old property value.</param>
        /// <param name="newValue">The new property value.</param>
        public TabPropertyChangingRoutedEventArgs(Tab? oldValue, Tab? newValue) : base(oldValue, newValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TabPropertyChangingRoutedEventArgs"/> class.
        /// </summary>
        /// <param name="routedEvent">The event.</param>
        /// <param name="oldValue">The old property value.</param>
        /// <param name="newValue">The new property value.</param>
        public TabPropertyChangingRoutedEventArgs(RoutedEvent routedEvent, Tab? oldValue, Tab? newValue) : base(routedEvent, oldValue, newValue)
        {
        }
    }
}

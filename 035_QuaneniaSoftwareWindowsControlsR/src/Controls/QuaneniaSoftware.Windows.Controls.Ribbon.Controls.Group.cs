using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Collections;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>Represents a group of controls within a tab on a <see cref="Ribbon"/>.</summary>
    [TemplatePart(Name = DialogLauncherButtonPartName, Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = PopupPartName, Type = typeof(Popup))]
    [TemplatePart(Name = ResizeGripPartName, Type = typeof(Thumb))]
    public class Group : Primitives.ItemsControlBase, IPopupAnchor
    {
        public Group() : base()
        { }

        private const string DialogLauncherButtonPartName = "PART_DialogLauncherButton";
        private const string PopupPartName = "PART_Popup";
        private const string ResizeGripPartName = "PART_ResizeGrip";

        private FlagManager flags = new FlagManager();
        private PopupCloseReason popupLastCloseReason;
        private int currentStepIndex;
        private double[][] variantWidths;
        private GroupVariantCollection variants = new GroupVariantCollection();

        private class FlagManager
        {
            private Flags flags;

            /// <summary>Gets the current state of the specified flag.</summary>
            /// <param name="flag">The <see cref="Flags"/> value that indicates which flag to check.</param>
            /// <returns><c>true</c> if the specified flag is set; otherwise <c>false</c>.</returns>
            internal bool GetFlag(Flags flag)
            {
                return ((this.flags & flag) == flag);
            }

            /// <summary>Sets the state of the specified flag.</summary>
            /// <param name="flag">The <see cref="Flags"/> value that indicates the flag to set.</param>
            /// <param name="set">A value indicating whether the flag should be set.</param>
            internal void SetFlag(Flags flag, bool set)
            {
                if (set)
                {
                    this.flags |= flag;
                }
                else
                {
                    this.flags &= ~flag;
                }
            }
        }

        [Flags()]
        private enum Flags
        {
            IgnoreNextMouseDown     = 0x0001,
            IgnoreNextMouseUp       = 0x0002,
            IsChangingVariantSize   = 0x0004,
            IsMeasuringVariantSizes = 0x0008,
            VariantWidthsAreValid   = 0x0010,

            PopupIgnoreNextLeftRelease  = 0x0020,
            PopupIgnoreNextRightRelease = 0x0040,
            PopupOpenedWithMouse        = 0x0080,

            HasItems                    = 0x0100,
        }

        /// <summary>Occurs when the value of the <see cref="IsPopupOpen"/> property changes.</summary>
        [Description("Occurs when the value of the IsPopupOpen property changes.")]
        public event RoutedEventHandler PopupClosed
        {
            add { this.AddHandler(PopupClosedEvent, value); }
            remove { this.RemoveHandler(PopupClosedEvent, value); }
        }

        /// <summary>Occurs when the value of the <see cref="IsPopupOpen"/> property changes.</summary>
        [Description("Occurs when the value of the IsPopupOpen property changes.")]
        public event RoutedEventHandler PopupOpened
        {
            add { this.AddHandler(PopupOpenedEvent, value); }
            remove { this.RemoveHandler(PopupOpenedEvent, value); }
        }

        /// <summary>Occurs before the value of the <see cref="IsPopupOpen"/> property changes.</summary>
        [Description("Occurs before the value of the IsPopupOpen property changes.")]
        public event EventHandler<Windows.CancelRoutedEventArgs> PopupOpening
        {
            add { this.AddHandler(PopupOpeningEvent, value); }
            remove { this.RemoveHandler(PopupOpeningEvent, value); }
        }

        /// <summary>Identifies the PopupClosed routed event.</summary>
        public static readonly RoutedEvent PopupClosedEvent = PopupControlService.PopupClosedEvent.AddOwner(typeof(Group));

        /// <summary>Identifies the PopupOpened routed event.</summary>
        public static readonly RoutedEvent PopupOpenedEvent = PopupControlService.PopupOpenedEvent.AddOwner(typeof(Group));

        /// <summary>Identifies the PopupOpening routed event.</summary>
        public static readonly RoutedEvent PopupOpeningEvent = PopupControlService.PopupOpeningEvent.AddOwner(typeof(Group));

        private static readonly DependencyPropertyKey IsLabelCollapsiblePropertyKey = DependencyProperty.RegisterReadOnly("IsLabelCollapsible", typeof(bool), typeof(Group), new FrameworkPropertyMetadata(true));

        /// <summary>Gets the <see cref="IPopupAnchor.IgnoreNextLeftRelease"/> value.</summary>
        bool IPopupAnchor.IgnoreNextLeftRelease
        {
            get { return this.flags.GetFlag(Flags.PopupIgnoreNextLeftRelease); }
            set { this.flags.SetFlag(Flags.PopupIgnoreNextLeftRelease, value); }
        }

        /// <summary>Gets the <see cref="IPopupAnchor.IgnoreNextRightRelease"/> value.</summary>
        bool IPopupAnchor.IgnoreNextRightRelease
        {
            get { return this.flags.GetFlag(Flags.PopupIgnoreNextRightRelease); }
            set { this.flags.SetFlag(Flags.PopupIgnoreNextRightRelease, value); }
        }

        /// <summary>Gets the <see cref="IPopupAnchor.IsBackstageAnchor"/> value.</summary>
        bool IPopupAnchor.IsBackstageAnchor
        {
            get { return false; }
        }

        /// <summary>Gets the <see cref="IPopupAnchor.LastCloseReason"/> value.</summary>
        PopupCloseReason IPopupAnchor.LastCloseReason
        {
            get { return this.popupLastCloseReason; }
            set { this.popupLastCloseReason = value; }
        }

        /// <summary>Called when the value of <see cref="IPopupAnchor.IsPopupOpen"/> has been set to <c>false</c>.</summary>
        void IPopupAnchor.OnPopupClosed()
        {
            this.OnPopupClosed();
        }

        /// <summary>Called when the value of <see cref="IPopupAnchor.IsPopupOpen"/> has been set to <c>true</c>.</summary>
        void IPopupAnchor.OnPopupOpened()
        {
            this.OnPopupOpened();
        }

        /// <summary>Called before the value of <see cref="IPopupAnchor.IsPopupOpen"/> has been set to <c>true</c>.</summary>
        /// <returns><c>true</c> if the operation should continue; otherwise <c>false</c> to cancel it.</returns>
        bool IPopupAnchor.OnPopupOpening()
        {
            return this.OnPopupOpening();
        }

        /// <summary>Gets the popup.</summary>
        /// <value>The popup.</value>
        Popup IPopupAnchor.Popup
        {
            get { return (Popup)this.GetTemplateChild(PopupPartName); }
        }

        /// <summary>Gets or sets whether the popup open operation was triggered from the mouse.</summary>
        /// <value>A value indicating whether the popup open operation was triggered from the mouse.</value>
        bool IPopupAnchor.PopupOpenedWithMouse
        {
            get { return this.flags.GetFlag(Flags.PopupOpenedWithMouse); }
            set { this.flags.SetFlag(Flags.PopupOpenedWithMouse, value); }
        }

        /// <summary>Gets the resize grip.</summary>
        /// <value>The resize grip.</value>
        Thumb IPopupAnchor.ResizeGrip
        {
            get { return (Thumb)this.GetTemplateChild(ResizeGripPartName); }
        }

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static Group()
        {
            IsTabStopProperty.OverrideMetadata(typeof(Group), new FrameworkPropertyMetadata(false));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Group), new FrameworkPropertyMetadata(typeof(Group)));

            VariantSizeProperty.OverrideMetadata(typeof(Group), new FrameworkPropertyMetadata(VariantSize.Large, OnVariantSizePropertyValueChanged));

            CloneService.CanCloneToQuickAccessToolBarProperty.OverrideMetadata(typeof(Group), new FrameworkPropertyMetadata(true));
            // A collapsed group becomes its own key tip scope, because its controls then live in
            // the popup.
            KeyTipService.IsKeyTipScopeProperty.OverrideMetadata(typeof(Group), new FrameworkPropertyMetadata(false, null, CoerceIsKeyTipScopePropertyValue));
            ScreenTipService.ScreenTipIsEnabledProperty.OverrideMetadata(typeof(Group), new FrameworkPropertyMetadata(false));
            UIElement.FocusableProperty.OverrideMetadata(typeof(Group), new FrameworkPropertyMetadata(false));
        }

        /// <summary>Coerces the IsKeyTipScope property value of a Group.</summary>
        /// <param name="obj">The dependency object instance.</param>
        /// <param name="value">The value being coerced.</param>
        /// <returns>The coerced value.</returns>
        private static object CoerceIsKeyTipScopePropertyValue(DependencyObject obj, object value)
        {
            Group g = obj as Group;
            if ((g != null) && (g.VariantSize == VariantSize.Collapsed))
            {
                return true;
            }
            return value;
        }

        /// <summary>Gets the DialogLauncherButton value.</summary>
        private System.Windows.Controls.Button DialogLauncherButton
        {
            get { return (System.Windows.Controls.Button)this.GetTemplateChild(DialogLauncherButtonPartName); }
        }

        /// <summary>Adjusts the location of the specified KeyTip.</summary>
        /// <param name="keyTipSize">The best size of the KeyTip to be adjusted.</param>
        /// <param name="ownerElement">The owner element of the KeyTip to be adjusted.</param>
        /// <param name="defaultLocation">The default location of the KeyTip.</param>
        /// <returns>The coordinates of where to place the KeyTip.</returns>
        private static Point DialogLauncherCustomKeyTipPlacementCallback(Size keyTipSize, UIElement ownerElement, Point defaultLocation)
        {
            Primitives.ButtonBase item = (Primitives.ButtonBase)ownerElement;
            if (item.TemplatedParent is Group group)
            {
                Point newLocation = defaultLocation;

                GeneralTransform transform = null;
                // When expanded the group itself is the reference. When collapsed the controls are
                // in the popup, so the popup child is used; without one the default location is
                // kept.
                if (group.VariantSize != VariantSize.Collapsed)
                {
                    transform = group.TransformToDescendant(item);
                }
                else
                {
                    Popup popup = ((IPopupAnchor)group).Popup;
                    if ((popup != null) && (popup.Child != null))
                    {
                        transform = popup.Child.TransformToDescendant(item);
                    }
                }

                if (transform is null)
                {
                    return newLocation;
                }

                Rect bounds = transform.TransformBounds(new Rect(new Point(), group.RenderSize));
                bool isCollapsed = (group.VariantSize == VariantSize.Collapsed);
                // A browser-hosted ribbon that is minimized shows groups in a popup, so the key
                // tip row is placed as if collapsed.
                if ((!isCollapsed) && (BrowserInteropHelper.IsBrowserHosted))
                {
                    isCollapsed = group.IsOnMinimizedRibbonPopup;
                }
                newLocation.Y = KeyTipService.GetYCoordinateForGroupRow(bounds, keyTipSize, isCollapsed, 'D');

                return newLocation;
            }
            return defaultLocation;
        }

        /// <summary>Returns the number of variant steps that exist for the specified <see cref="VariantSize"/>.</summary>
        /// <param name="size">The size to retrieve the step count of.</param>
        /// <returns>The number of variant steps that exist for the specified <see cref="VariantSize"/>.</returns>
        internal int GetStepCountForVariant(VariantSize size)
        {
            // Throws if MeasureVariants has not yet run, because variantWidths is still null.
            return this.variantWidths[(Int32)size].Length;
        }

        /// <summary>Returns the variant with the specified priority.</summary>
        /// <param name="priority">The priority to find.</param>
        /// <returns>The variant with the specified priority.</returns>
        internal GroupVariant GetVariant(int priority)
        {
            // Make a copy so we can sort by priority
            GroupVariant[] variantsCopy = new GroupVariant[this.Variants.Count];
            this.Variants.CopyTo(variantsCopy, 0);
            Array.Sort(variantsCopy, new GroupVariant.PriorityComparer());

            GroupVariant result = new GroupVariant();
            foreach (GroupVariant v in variantsCopy)
            {
                // Returns the last variant whose priority does not exceed the request. With no
                // match, a new default GroupVariant is returned instead of null.
                if (v.Priority > priority)
                {
                    break;
                }
                result = v;
            }
            return result;
        }

        /// <summary>Returns the variant width for the specified size and step index.</summary>
        /// <param name="size">The size to retrieve the step count of.</param>
        /// <param name="stepIndex">The zero-based index representing the step to retrieve the width of.</param>
        /// <returns>The width of the specified variant.</returns>
        internal double GetVariantWidth(VariantSize size, int stepIndex)
        {
            // Before the first MeasureVariants call there are no widths, and zero is reported for
            // every size and step.
            if (this.variantWidths is null)
            {
                return 0;
            }

            // Step indexes past the end are clamped to the last measured step, so a Medium or
            // Small size with one step answers any index with its single width.
            stepIndex = Math.Min(stepIndex, this.variantWidths[(Int32)size].Length - 1);
            double result = this.variantWidths[(Int32)size][stepIndex];
            // NaN marks a size that no variant measured. The fallback takes the Large width at the
            // same step, then the smallest width among variants of this size or larger, never
            // below zero.
            if (result.Equals(Double.NaN))
            {
                // Our group width is dependent on another variant setting, so pick the smallest non-negative value
                result = Math.Max(0, this.variantWidths[(Int32)VariantSize.Large][stepIndex]);
                foreach (GroupVariant v in this.Variants)
                {
                    if (v.Size >= size)
                    {
                        result = Math.Max(0, Math.Min(result, this.variantWidths[(Int32)v.Size][stepIndex]));
                    }
                }
            }
            return result;
        }

        /// <summary>Invalidates the variants of this <see cref="Group"/>.</summary>
        /// <param name="forceLayout">A value indicating if layout should be forced.</param>
        internal void InvalidateVariants(bool forceLayout)
        {
            this.flags.SetFlag(Flags.VariantWidthsAreValid, false);
            if (ItemsControl.ItemsControlFromItemContainer(this) is GroupPresenter presenter)
            {
                presenter.InvalidateGroupVariants(forceLayout);
            }
        }

        /// <summary>Gets a value indicating if the size is being changed internally.</summary>
        /// <value>A value indicating if the size is being changed internally.</value>
        internal bool IsChangingVariantSize
        {
            get { return this.flags.GetFlag(Flags.IsChangingVariantSize); }
        }

        /// <summary>Gets a value indicating if it is on a minimized <see cref="Ribbon"/> <see cref="Popup"/>.</summary>
        /// <value>A value indicating if it is on a minimized <see cref="Ribbon"/> <see cref="Popup"/>.</value>
        internal bool IsOnMinimizedRibbonPopup
        {
            get
            {
                Ribbon r = PopupControlService.GetParentPopupAnchor(this) as Ribbon;
                return ((r != null) && (r.IsMinimized));
            }
        }

        /// <summary>Measures the variants.</summary>
        /// <param name="autoCreateGroupVariants">A value indicating if <see cref="GroupVariant"/> objects should be automatically considered.</param>
        internal void MeasureVariants(bool autoCreateGroupVariants)
        {
            // Cached widths are reused until InvalidateVariants clears the valid flag.
            if (this.flags.GetFlag(Flags.VariantWidthsAreValid))
                return;
            // While set, MeasureOverride and OnItemsChanged do not invalidate the cache that is
            // being rebuilt.
            this.flags.SetFlag(Flags.IsMeasuringVariantSizes, true);

            try
            {
                VariantSize originalVariantSize = this.VariantSize;
                int originalStepIndex = this.currentStepIndex;
                bool originalIsLabelCollapsible = this.IsLabelCollapsible;

                // Medium steps add one gallery column each: a gallery with 3 medium and 6 large
                // columns gives 6 - 3 + 1 = 4 Medium steps.
                int galleryMaxLargeStepCount = 1;
                // Large steps start at two (base plus one wider measurement). An auto-sizing
                // gallery with 12 items and 5 large columns gives 12 - 5 + 2 = 9 steps, capped at
                // 20.
                int gallerySmallToLargeStepCount = 2;

                List<RibbonGallery> galleries = new List<RibbonGallery>();
                foreach (object item in this.Items)
                {
                    RibbonGallery r = item as RibbonGallery;
                    if (r != null)
                    {
                        if ((r.MediumVariantColumnCount < r.LargeVariantColumnCount) || (r.CanAutoSize))
                        {
                            galleries.Add(r);
                        }
                    }
                }

                foreach (RibbonGallery r in galleries)
                {
                    r.InvalidateMeasure();
                    if (r.MediumVariantColumnCount < r.LargeVariantColumnCount)
                    {
                        galleryMaxLargeStepCount = Math.Max(galleryMaxLargeStepCount, r.LargeVariantColumnCount - r.MediumVariantColumnCount + 1);
                    }
                    if (r.CanAutoSize)
                    {
                        gallerySmallToLargeStepCount = Math.Min(Math.Max(gallerySmallToLargeStepCount, r.Items.Count - r.LargeVariantColumnCount + 2), 20);
                    }
                }

                // One width array per VariantSize value, indexed by its integer value; four
                // entries assumes the enum has exactly four members. Every slot starts as NaN,
                // meaning "not measured", which GetVariantWidth later resolves from other sizes.
                this.variantWidths = new double[4][];
                for (int i = 0; i < this.variantWidths.Length; i++)
                {
                    int stepCount = 1;
                    switch ((VariantSize)i)
                    {
                        case VariantSize.Medium:
                            stepCount = galleryMaxLargeStepCount;
                            break;
                        case VariantSize.Large:
                            stepCount = gallerySmallToLargeStepCount;
                            break;
                    }
                    
                    this.variantWidths[i] = new double[stepCount];

                    this.currentStepIndex = 0;
                    while (this.currentStepIndex < stepCount)
                    {
                        this.variantWidths[i][this.currentStepIndex] = Double.NaN;
                        this.currentStepIndex++;
                    }
                }


                // Large is always measured first so the biggest width exists for the NaN fallback;
                // an explicit Collapsed variant suppresses the automatic one below.
                bool hasExplicitCollapsedVariant = false;
                GroupVariantCollection variantsClone = new GroupVariantCollection();
                if (autoCreateGroupVariants)
                {
                    variantsClone.Add(new GroupVariant(0, VariantSize.Large));
                    variantsClone.Add(new GroupVariant(0, VariantSize.Medium));
                    variantsClone.Add(new GroupVariant(0, VariantSize.Small));
                }
                else
                {
                    variantsClone.Add(new GroupVariant(0, VariantSize.Large));
                    foreach (GroupVariant variant in this.variants)
                    {
                        variantsClone.Add(variant);
                        if (variant.Size == VariantSize.Collapsed)
                        {
                            hasExplicitCollapsedVariant = true;
                        }
                    }
                }

                if ((!hasExplicitCollapsedVariant) && (this.IsCollapsible))
                {
                    variantsClone.Add(new GroupVariant(0, VariantSize.Collapsed));
                }
                foreach (GroupVariant variant in variantsClone)
                {
                    VariantSize size = variant.Size;
                    double maximumPixels;
                    switch (size)
                    {
                        case VariantSize.Medium:
                            variant.StepCount = galleryMaxLargeStepCount;
                            maximumPixels = 20000;
                            break;
                        case VariantSize.Large:
                            variant.StepCount = gallerySmallToLargeStepCount;
                            maximumPixels = 30000;
                            break;
                        default:
                            variant.StepCount = 1;
                            maximumPixels = 10000;
                            break;
                    }

                    // Each size is applied, laid out and then measured against a wide but finite
                    // width, so DesiredSize reflects the natural width of that layout rather than
                    // the available space.
                    this.SetVariantSize(variant.Size, 0, true);
                    this.UpdateLayout();
                    this.Measure(new Size(maximumPixels, Double.PositiveInfinity));

                    // Step 0 of every size is a real measurement; later steps are derived or, for
                    // Large step 1, measured again with a larger limit.
                    this.variantWidths[(Int32)variant.Size][0] = this.DesiredSize.Width;

                    int step = 1;
                    if (variant.Size == VariantSize.Large)
                    {
                        // Large step 1 is measured with the label not collapsible, unlike step 0,
                        // so the two steps can differ by the label width.
                        this.SetVariantSize(variant.Size, step, false);
                        this.UpdateLayout();
                        this.Measure(new Size(maximumPixels + 10000, Double.PositiveInfinity));
                        this.variantWidths[(Int32)variant.Size][step] = this.DesiredSize.Width;
                        step++;
                    }

                    // Steps past the measured ones are estimated: each adds one gallery item width
                    // to the previous step, skipping galleries whose item width is infinite.
                    while (step < variant.StepCount)
                    {
                        this.variantWidths[(Int32)variant.Size][step] = this.variantWidths[(Int32)variant.Size][step - 1];
                        foreach (RibbonGallery r in galleries)
                        {
                            if (variant.Size == VariantSize.Large)
                            {
                                // For Large, a gallery only widens while it still has items to
                                // fill the extra column: with 5 large columns, step 3 needs at
                                // least 7 items.
                                if (r.Items.Count >= (r.LargeVariantColumnCount + step - 1))
                                {
                                    this.variantWidths[(Int32)variant.Size][step] += (Double.IsInfinity(r.ItemSize.Width) ? 0 : r.ItemSize.Width);
                                }
                            }
                            else
                            {
                                this.variantWidths[(Int32)variant.Size][step] += (Double.IsInfinity(r.ItemSize.Width) ? 0 : r.ItemSize.Width);
                            }
                        }
                        step++;
                    }
                }

                // Marked valid before restoring the original size so the restore does not trigger
                // another invalidation from MeasureOverride or OnItemsChanged.
                this.flags.SetFlag(Flags.VariantWidthsAreValid, true);

                this.IsLabelCollapsible = originalIsLabelCollapsible;
                // The caller's size, step and label state are restored, since measuring left the
                // group on the last variant measured.
                this.SetVariantSize(originalVariantSize, originalStepIndex, originalIsLabelCollapsible);
                this.UpdateLayout();
            }
            finally
            {
                // Cleared in finally so an exception during measurement cannot leave
                // MeasureOverride permanently skipping its width check.
                this.flags.SetFlag(Flags.IsMeasuringVariantSizes, false);
            }
        }

        /// <summary>Gets the smallest <see cref="VariantSize"/> that should be used.</summary>
        /// <value>The smallest <see cref="VariantSize"/> that should be used.</value>
        internal VariantSize MinimumVariantSize
        {
            // Collapsible groups can always shrink to Collapsed. Without explicit variants the
            // floor is Small; otherwise it is the smallest explicit size.
            get
            {
                if (this.IsCollapsible)
                {
                    return VariantSize.Collapsed;
                }
                else if (this.variants.Count == 0)
                {
                    return VariantSize.Small;
                }
                else
                {
                    VariantSize result = VariantSize.Large;
                    foreach (GroupVariant v in this.variants)
                    {
                        if (v.Size < result)
                        {
                            result = v.Size;
                        }
                    }
                    return result;
                }
            }
        }

        /// <summary>Called when the value of the VariantSize dependency property changes.</summary>
        /// <param name="obj">The dependency object instance.</param>
        /// <param name="e">Event arguments related to the event.</param>
        private static void OnVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Group g = (Group)obj;
            // Coercion of the key tip scope depends on VariantSize, so it must be re-run on every
            // size change.
            g.CoerceValue(KeyTipService.IsKeyTipScopeProperty);
        }

        /// <summary>Sets the variant size property on the specified item.</summary>
        /// <param name="childControl">The control on which to set the variant size.</param>
        private void SetItemVariantSize(IVariantControl childControl)
        {
            // Only panels and galleries follow the group's size through a converted binding; other
            // items are fixed at Large.
            if ((childControl is RowPanel) || (childControl is StackPanel) || (childControl is RibbonGallery))
            {
                Binding binding = new Binding("VariantSize");
                binding.Source = this;
                binding.Converter = new GroupItemVariantSizeConverter();
                ((FrameworkElement)childControl).SetBinding(ControlBase.VariantSizeProperty, binding);
            }
            else
            {
                childControl.VariantSize = VariantSize.Large;
            }
        }

        /// <summary>Sets the variant size.</summary>
        /// <param name="value">The variant size to apply.</param>
        /// <param name="stepIndex">The zero-based index representing the step that should be applied.</param>
        /// <param name="isLabelCollapsible">A value indicating if the label can collapse.</param>
        internal void SetVariantSize(VariantSize value, int stepIndex, bool isLabelCollapsible)
        {
            // Raising this flag keeps MeasureOverride and OnItemsChanged from treating the
            // resulting layout change as a content change.
            this.flags.SetFlag(Flags.IsChangingVariantSize, true);

            try
            {
                this.currentStepIndex = stepIndex;

                this.IsLabelCollapsible = isLabelCollapsible;
                this.VariantSize = value;
                foreach (object item in this.Items)
                {
                    RibbonGallery g = item as RibbonGallery;
                    if (g != null)
                    {
                        switch (value)
                        {
                            case VariantSize.Large:
                                // Large step 0 and step 1 both use the base large column count;
                                // each later step adds one column, so step 3 shows two extra
                                // columns.
                                g.ColumnCount = g.LargeVariantColumnCount + Math.Max(0, stepIndex - 1);
                                break;
                            case VariantSize.Medium:
                                // Medium steps add one column per step beyond the medium count,
                                // matching the step count computed in MeasureVariants.
                                g.ColumnCount = g.MediumVariantColumnCount + stepIndex;
                                break;
                            case VariantSize.Small:
                                g.ColumnCount = g.MediumVariantColumnCount;
                                break;
                        }
                    }
                }
            }
            finally
            {
                this.flags.SetFlag(Flags.IsChangingVariantSize, false);
            }
        }

        /// <summary>Gets or sets the description for the dialog launcher button.</summary>
        /// <value>The description for the dialog launcher button.</value>
        [Localizability(LocalizationCategory.Text)]
        public string DialogLauncherButtonDescription
        {
            get { return (string)this.GetValue(DialogLauncherButtonDescriptionProperty); }
            set { this.SetValue(DialogLauncherButtonDescriptionProperty, value); }
        }

        /// <summary>Gets or sets the key tip access text of the dialog launcher button.</summary>
        /// <value>The key tip access text of the dialog launcher button.</value>
        [Localizability(LocalizationCategory.Text)]
        public string DialogLauncherKeyTipAccessText
        {
            get { return (string)this.GetValue(DialogLauncherKeyTipAccessTextProperty); }
            set { this.SetValue(DialogLauncherKeyTipAccessTextProperty, value); }
        }

        /// <summary>Forces the variants to be re-evaluated.</summary>
        public void InvalidateVariants()
        {
            this.InvalidateVariants(true);
        }

        /// <summary>Gets the identifier for the <see cref="DialogLauncherKeyTipAccessText"/> dependency property.</summary>
        public static readonly DependencyProperty DialogLauncherKeyTipAccessTextProperty = DependencyProperty.Register("DialogLauncherKeyTipAccessText", typeof(string), typeof(Group), new FrameworkPropertyMetadata(null));

        /// <summary>Gets the identifier for the <see cref="DialogLauncherButtonDescription"/> dependency property.</summary>
        public static readonly DependencyProperty DialogLauncherButtonDescriptionProperty = DependencyProperty.Register("DialogLauncherButtonDescription", typeof(string), typeof(Group), new FrameworkPropertyMetadata(null));

        /// <summary>Gets or sets a value indicating if the group can be collapsed.</summary>
        /// <value>A value indicating if the group can be collapsed.</value>
        public bool IsCollapsible
        {
            get { return (bool)this.GetValue(IsCollapsibleProperty); }
            set { this.SetValue(IsCollapsibleProperty, value); }
        }
        /// <summary>Gets or sets a value indicating if the label is currently collapsible.</summary>
        /// <value>A value indicating if the label is currently collapsible.</value>
        public bool IsLabelCollapsible
        {
            get { return (bool)this.GetValue(IsLabelCollapsibleProperty); }
            private set { this.SetValue(IsLabelCollapsiblePropertyKey, value); }
        }
        /// <summary>Gets the identifier for the <see cref="IsLabelCollapsible"/> read-only dependency property.</summary>
        public static readonly DependencyProperty IsLabelCollapsibleProperty = IsLabelCollapsiblePropertyKey.DependencyProperty;

        /// <summary>Gets or sets a value indicating if the popup is open.</summary>
        /// <value>A value indicating if the popup is open.</value>
        public bool IsPopupOpen
        {
            get { return (bool)this.GetValue(IsPopupOpenProperty); }
            set { this.SetValue(IsPopupOpenProperty, value); }
        }
        /// <summary>Gets the identifier for the <see cref="IsPopupOpen"/> dependency property.</summary>
        public static readonly DependencyProperty IsPopupOpenProperty = PopupControlService.IsPopupOpenProperty.AddOwner(typeof(Group), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>Identifies the <see cref="IsCollapsible"/> dependency property.</summary>
        public static readonly DependencyProperty IsCollapsibleProperty = DependencyProperty.Register("IsCollapsible", typeof(bool), typeof(Group), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Measures the child elements of a <see cref="T:System.Windows.Controls.Primitives.ItemsControl" /> in anticipation of arranging them during the <see cref="M:System.Windows.Controls.Primitives.ItemsControl.ArrangeOverride(System.Windows.Size)" /> pass.
        /// </summary>
        /// <param name="constraint">An upper limit <see cref="T:System.Windows.Size" /> that should not be exceeded.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Size" /> that represents the size that is required to arrange child content.
        /// </returns>
        protected override Size MeasureOverride(Size constraint)
        {
            Size result = base.MeasureOverride(constraint);
            // Width is rounded so it can be compared for equality with cached widths from the same
            // rounding.
            result = new Size(Math.Round(result.Width), result.Height); //Compensates for WPF rounding issue

            if (this.flags.GetFlag(Flags.VariantWidthsAreValid) && !this.flags.GetFlag(Flags.IsMeasuringVariantSizes) && !this.flags.GetFlag(Flags.IsChangingVariantSize))
            {
                // A mismatch between the measured width plus margins and the cached width means
                // content changed, so the cache is dropped. Only steps 0 and 1 are compared
                // because later steps are estimates rather than measurements.
                if ((this.GetVariantWidth(this.VariantSize, this.currentStepIndex) != (result.Width + this.Margin.Left + this.Margin.Right)) && (this.currentStepIndex <= 1) && (this.Items.Count > 0))
                {
                    // If the actual width doesn't match, discard our saved widths and re-measure
                    this.InvalidateVariants(false);
                }
            }

            return result;
        }

        /// <summary>When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            System.Windows.Controls.Button b = this.DialogLauncherButton;
            if (b != null)
            {
                KeyTipService.SetCustomKeyTipPlacementCallback(b, DialogLauncherCustomKeyTipPlacementCallback);
            }
        }

        /// <summary>Returns a <see cref="T:System.Windows.Automation.Peers.AutomationPeer" /> for use with the UI Automation system.</summary>
        /// <returns>The automation peer for this instance.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new RibbonControlAutomationPeer(this, AutomationControlType.Group);
        }

        /// <summary>Called when the <see cref="P:System.Windows.Controls.ItemsControl.Items" /> property changes.</summary>
        /// <param name="e">Information about the change.</param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e is null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            base.OnItemsChanged(e);

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Replace:
                    // Items that are not variant controls themselves are looked up through their
                    // generated container, which may not exist yet; those are skipped.
                    foreach (object item in e.NewItems)
                    {
                        IVariantControl container = item as IVariantControl;
                        if (container is null)
                        {
                            container = this.ItemContainerGenerator.ContainerFromItem(item) as IVariantControl;
                        }

                        if (container != null)
                        {
                            container.Context = ControlContext.RibbonTabGroupItem;
                            this.SetItemVariantSize(container);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    foreach (object item in this.Items)
                    {
                        IVariantControl container = item as IVariantControl;
                        if (container is null)
                        {
                            container = this.ItemContainerGenerator.ContainerFromItem(item) as IVariantControl;
                        }

                        if (container != null)
                        {
                            container.Context = ControlContext.RibbonTabGroupItem;
                            this.SetItemVariantSize(container);
                        }
                    }
                    break;
            }

            // Keep track of logical tree changes to invalidate group variants
            bool hadItems = this.flags.GetFlag(Flags.HasItems);
            bool hasItems = (this.Items.Count > 0);
            this.flags.SetFlag(Flags.HasItems, hasItems);
            if ((this.flags.GetFlag(Flags.VariantWidthsAreValid)) && (!this.flags.GetFlag(Flags.IsMeasuringVariantSizes)) && (!this.flags.GetFlag(Flags.IsChangingVariantSize)) && ((hadItems) || (hasItems)))
            {
                this.InvalidateVariants(false);
            }
        }

        /// <summary>Called when a key tip has been accessed.</summary>
        /// <param name="keyTipAccessText">The key tip access text that was accessed.</param>
        /// <returns><c>true</c> if the access was handled; otherwise <c>false</c> to revert back to standard access handling.</returns>
        protected override bool OnKeyTipAccessed(string keyTipAccessText)
        {
            // A key tip matching the dialog launcher text clicks it; any other key tip opens the
            // popup and returns false so normal handling continues.
            if (this.DialogLauncherKeyTipAccessText == keyTipAccessText)
            {
                // Raise a click event
                this.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.KeyTip));

                return true;
            }
            else
            {
                // Bring up the group popup
                this.IsPopupOpen = true;
                return false;
            }
        }

        /// <summary>Called when an unhandled <see cref="E:System.Windows.Input.Mouse.MouseDown" /> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.</summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs" /> that contains the event data. The event data reports that one or more <see cref="T:System.Windows.Input.MouseButton" /> buttons were pressed.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (e is null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // The ignore flag is consumed on every left press, so it only ever affects the press
            // that the preview handler marked.
            bool ignoreMouseDown = this.flags.GetFlag(Flags.IgnoreNextMouseDown);
            if (ignoreMouseDown)
            {
                this.flags.SetFlag(Flags.IgnoreNextMouseDown, false);
            }

            // Toggle the popup if in collapsed variant
            if ((!e.Handled) && (this.VariantSize == VariantSize.Collapsed) && this.IsMouseOver)
            {
                e.Handled = true;
                // A press that closes the popup from outside is still marked handled but does not
                // toggle again, so the popup is not immediately reopened.
                if (!ignoreMouseDown)
                {
                    // The matching release is swallowed so it does not act on whatever the popup
                    // left under the pointer.
                    this.flags.SetFlag(Flags.IgnoreNextMouseUp, true);
                    this.IsPopupOpen = !this.IsPopupOpen;
                }
            }
            else
            {
                base.OnMouseLeftButtonDown(e);
            }
        }

        /// <summary>Called when the value of the <see cref="IsPopupOpen"/> property changes.</summary>
        protected virtual void OnPopupClosed()
        {
            this.RaiseEvent(new RoutedEventArgs(PopupClosedEvent, this));
        }

        /// <summary>Called when the value of the <see cref="IsPopupOpen"/> property changes.</summary>
        protected virtual void OnPopupOpened()
        {
            this.RaiseEvent(new RoutedEventArgs(PopupOpenedEvent, this));
        }

        /// <summary>Called before the value of the <see cref="IsPopupOpen"/> property changes.</summary>
        /// <returns><c>true</c> if the operation should continue; otherwise <c>false</c> to cancel it.</returns>
        protected virtual bool OnPopupOpening()
        {
            CancelRoutedEventArgs e = new CancelRoutedEventArgs(PopupOpeningEvent, this);
            this.RaiseEvent(e);
            return (!e.Cancel);
        }

        /// <summary>Called before an unhandled <see cref="E:System.Windows.Input.Mouse.MouseDown" /> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.</summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs" /> that contains the event data. The event data reports that one or more <see cref="T:System.Windows.Input.MouseButton" /> buttons were pressed.</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (e is null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // If the popup is open and the mouse is outside of the group area, ignore the next mouse down
            Rect activeRenderAreaBounds = new Rect(new Point(), this.RenderSize);
            bool isInControlBounds = activeRenderAreaBounds.Contains(e.GetPosition(this));
            // Set for every press, so a stale value from an earlier press never carries over.
            this.flags.SetFlag(Flags.IgnoreNextMouseDown, ((this.IsPopupOpen) && (!isInControlBounds)));

            base.OnPreviewMouseLeftButtonDown(e);
        }

        /// <summary>Called before an unhandled <see cref="E:System.Windows.Input.Mouse.MouseUp" /> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.</summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs" /> that contains the event data. The event data reports that one or more <see cref="T:System.Windows.Input.MouseButton" /> buttons were released.</param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (e is null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            if (this.flags.GetFlag(Flags.IgnoreNextMouseUp))
            {
                this.flags.SetFlag(Flags.IgnoreNextMouseUp, false);
                // The release is only swallowed when nothing, or the popup's root, is under the
                // pointer; releases over real controls still reach them.
                if ((Mouse.DirectlyOver == null) || (Mouse.DirectlyOver.GetType().Name == "PopupRoot"))
                {
                    e.Handled = true;
                }
            }

            base.OnPreviewMouseLeftButtonUp(e);
        }

        /// <summary>Gets a collection of <see cref="GroupVariant" /> objects.</summary>
        /// <value>A collection of <see cref="GroupVariant" /> objects.</value>
        public GroupVariantCollection Variants => this.variants;
    }
}

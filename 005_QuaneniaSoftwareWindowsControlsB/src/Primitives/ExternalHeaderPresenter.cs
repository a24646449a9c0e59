namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using QuaneniaSoftware.Products.Bars;
    using QuaneniaSoftware.Windows.Controls;
    using QuaneniaSoftware.Windows.Media;

    /// <summary>
    /// Represents a visual which presents an external header.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ExternalHeaderPresenter : System.Windows.Controls.Control {

        public static readonly System.Windows.DependencyProperty CanIndentContentProperty = System.Windows.DependencyProperty.Register("CanIndentContent", typeof(bool), typeof(ExternalHeaderPresenter), new FrameworkPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty CanShowImageProperty = System.Windows.DependencyProperty.Register("CanShowImage", typeof(bool), typeof(ExternalHeaderPresenter), new FrameworkPropertyMetadata(true, OnCanShowImagePropertyValueChanged));
        internal static readonly System.Windows.DependencyProperty ExternalHeaderPresenterProperty = System.Windows.DependencyProperty.RegisterAttached("ExternalHeaderPresenter", typeof(ExternalHeaderPresenter), typeof(ExternalHeaderPresenter), new FrameworkPropertyMetadata((PropertyChangedCallback)null));  // Provides an unusual way to get a "this" to the attached property
        public static readonly System.Windows.DependencyProperty HasImageProperty = System.Windows.DependencyProperty.Register("HasImage", typeof(bool), typeof(ExternalHeaderPresenter), new FrameworkPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty HasLabelProperty = System.Windows.DependencyProperty.Register("HasLabel", typeof(bool), typeof(ExternalHeaderPresenter), new FrameworkPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(ExternalHeaderPresenter), new FrameworkPropertyMetadata(OnLabelPropertyValueChanged, CoerceLabelPropertyValue));
        public static readonly System.Windows.DependencyProperty SmallImageSourceProperty = BarControlService.SmallImageSourceProperty.AddOwner(typeof(ExternalHeaderPresenter), new FrameworkPropertyMetadata(OnSmallImageSourcePropertyValueChanged));
        public static readonly System.Windows.DependencyProperty SourceElementProperty = System.Windows.DependencyProperty.Register("SourceElement", typeof(FrameworkElement), typeof(ExternalHeaderPresenter), new FrameworkPropertyMetadata(null, OnSourceElementPropertyValueChanged));

        /// <summary>
        /// Placeholder tool tip whose only role is to be non-null, because WPF raises tool tip
        /// opening only when ToolTip has a value. OnToolTipOpening then swaps in or suppresses the
        /// real tip.
        /// </summary>
        private const string DefaultToolTip = "DynamicToolTip";
    
        // Dependency Property Change Event Handlers

        private static object CoerceLabelPropertyValue(System.Windows.DependencyObject obj, object value) {
            var strLabel = value as string;
            // Null, non-string and empty values pass through unchanged. Any non-empty string is
            // run through the resource format, so Label and HasLabel always see the formatted
            // text, not the raw text bound from the source element.
            if ((strLabel != null) && (!string.IsNullOrEmpty(strLabel)))
                return SR.GetString(SRName.UIExternalHeaderFormatText, strLabel);
            return value;
        }
    
        private static void OnCanShowImagePropertyValueChanged(System.Windows.DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            var presenter = (ExternalHeaderPresenter)obj;
            presenter.UpdateHasImage();
            presenter.InvalidateAllVisuals();
        }
    
        private static void OnLabelPropertyValueChanged(System.Windows.DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            var presenter = (ExternalHeaderPresenter)obj;
            // This reads the coerced value. A null, empty or non-string label gives false.
            presenter.HasLabel = !string.IsNullOrEmpty(e.NewValue as string);
            presenter.InvalidateAllVisuals();
        }
    
        private static void OnSmallImageSourcePropertyValueChanged(System.Windows.DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            var presenter = (ExternalHeaderPresenter)obj;
            presenter.UpdateHasImage();
            presenter.InvalidateAllVisuals();
        }
    
        private static void OnSourceElementPropertyValueChanged(System.Windows.DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            var presenter = (ExternalHeaderPresenter)obj;

            // Remove bindings from old value
            var oldSourceElement = e.OldValue as FrameworkElement;
            if (oldSourceElement != null) {
                // Old bindings must be removed before new ones are created on the same properties.
                // This array and the one used for binding must list the same properties, or a
                // binding to the previous source element would be left behind.
                BarsHelper.ClearParentElementPropertyBindings(
                    presenter,
                    new System.Windows.DependencyProperty[] {
                        BarControlService.LabelProperty,
                        BarControlService.RootBarControlProperty,
                        BarControlService.SmallImageSourceProperty,
                        FrameworkElement.DataContextProperty,
                        System.Windows.UIElement.IsEnabledProperty,
                        System.Windows.Controls.ToolTipService.IsEnabledProperty,
                        System.Windows.UIElement.VisibilityProperty
                    }
                );

                // Removes the back-reference so the previous source element no longer resolves to
                // this presenter through GetExternalHeaderPresenter.
                oldSourceElement.ClearValue(ExternalHeaderPresenterProperty);
            }

            // Create bindings from new value
            var newSourceElement = e.NewValue as FrameworkElement;
            if (newSourceElement != null) {
                // Lets the source element reach this presenter through the attached property.
                SetExternalHeaderPresenter(newSourceElement, presenter);

                BarsHelper.BindToPropertiesFromParentElement(
                    presenter,
                    newSourceElement,
                    new System.Windows.DependencyProperty[] {
                        BarControlService.LabelProperty,
                        BarControlService.RootBarControlProperty,
                        BarControlService.SmallImageSourceProperty,
                        FrameworkElement.DataContextProperty,
                        System.Windows.UIElement.IsEnabledProperty,
                        System.Windows.Controls.ToolTipService.IsEnabledProperty,
                        System.Windows.UIElement.VisibilityProperty
                    }
                );
            }
        }
    
        static ExternalHeaderPresenter() {
            // Force screenTip properties
            ScreenTipService.ConfigureScreenTipProperties<ExternalHeaderPresenter>(null, false);

            // Configure tool-tip properties
            ToolTipProperty.OverrideMetadata(typeof(ExternalHeaderPresenter), new FrameworkPropertyMetadata(DefaultToolTip));
        }
    
        private Size requestedSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalHeaderPresenter"/> class.
        /// </summary>
        public ExternalHeaderPresenter() {
            DefaultStyleKey = typeof(ExternalHeaderPresenter);
        }
        
        /// <summary>
        /// Attaches the external header to the specified host panel.
        /// </summary>
        /// <param name="hostPanel">The host panel.</param>
        /// <param name="sourceElement">The source element.</param>
        internal void Attach(System.Windows.Controls.Panel hostPanel, FrameworkElement sourceElement) {
            if (hostPanel == null)
                throw new ArgumentNullException("hostPanel");
            if (sourceElement == null)
                throw new ArgumentNullException("sourceElement");

            // The presenter is added to the panel before SourceElement is set. This way, label and
            // image changes raised by the new bindings can find the ancestor RibbonControlGroup in
            // InvalidateAllVisuals.
            hostPanel.Children.Add(this);
            SourceElement = sourceElement;
        }

        /// <summary>
        /// Detaches the external header from the current host panel.
        /// </summary>
        internal void Detach() {
            // If the parent is not a Panel, the presenter stays where it is. Clearing
            // SourceElement still removes all bindings and the back-reference.
            var panel = System.Windows.Media.VisualTreeHelper.GetParent(this) as System.Windows.Controls.Panel;
            if (panel != null)
                panel.Children.Remove(this);

            SourceElement = null;
        }
        
        /// <summary>
        /// Returns the attached <see cref="ExternalHeaderPresenter"/>.
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        /// <returns>
        /// The attached <see cref="ExternalHeaderPresenter"/>; otherwise <see langword="null"/>.
        /// </returns>
        internal static ExternalHeaderPresenter GetExternalHeaderPresenter(DependencyObject obj) {
            if (obj == null)
                throw new ArgumentNullException("obj");

            return (ExternalHeaderPresenter)obj.GetValue(ExternalHeaderPresenterProperty);
        }
        
        /// <summary>
        /// Invalidates all visuals.
        /// </summary>
        private void InvalidateAllVisuals() {

            // Invalidate this presenter, and others in the same template - this could cause us to be remeasured
            this.InvalidateMeasureForAllVisualsInSameTemplate();

            // Invalidate the ancestor control group
            var group = this.GetAncestor<RibbonControlGroup>();
            // Outside a RibbonControlGroup only this template is invalidated. Inside one, every
            // external header in the group is remeasured and then the items host panel is laid out
            // again.
            if (group != null) {
                group.InvalidateAllExternalHeaderMeasure();
                group.InvalidateItemsHostPanelLayout();
            }
        }
        
        /// <summary>
        /// Sets the attached external header presenter.
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        /// <param name="value">The value to set.</param>
        internal static void SetExternalHeaderPresenter(DependencyObject obj, ExternalHeaderPresenter value) {
            if (obj == null)
                throw new ArgumentNullException("obj");

            obj.SetValue(ExternalHeaderPresenterProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content can indent at the bottom.
        /// </summary>
        /// <value><see langword="true"/> if content can indent at the bottom; otherwise, <see langword="false"/>.</value>
        public bool CanIndentContent {
            get { return (bool)GetValue(CanIndentContentProperty); }
            set { SetValue(CanIndentContentProperty, value); }
        }
    
        /// <summary>
        /// Gets or sets a value indicating whether an image can be shown.
        /// </summary>
        /// <value><see langword="true"/> if the image can be shown; otherwise, <see langword="false"/>.</value>
        public bool CanShowImage {
            get { return (bool)GetValue(CanShowImageProperty); }
            set { SetValue(CanShowImageProperty, value); }
        }

        /// <summary>
        /// When implemented in a derived class, returns class-specific <see cref="T:System.Windows.Media.Geometry">geometry</see> for a clipping mask.
        /// </summary>
        /// <param name="layoutSlotSize">The size of the part of the element that does visual presentation.</param>
        /// <returns>
        /// The <see cref="T:System.Windows.Media.Geometry">geometry</see> that represents an element's clipping mask.
        /// </returns>
        protected override System.Windows.Media.Geometry GetLayoutClip(Size layoutSlotSize) {
            // Returning null turns off layout clipping, so content is not cut to the layout slot.
            return null;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item has an image.
        /// </summary>
        /// <value><see langword="true"/> if the item has an image; otherwise, <see langword="false"/>.</value>
        public bool HasImage {
            get { return (bool)GetValue(HasImageProperty); }
            private set { SetValue(HasImageProperty, value); }
        }
    
        /// <summary>
        /// Gets whether the item has a label.
        /// </summary>
        /// <value><see langword="true"/> if the item has a label; otherwise, <see langword="false"/>.</value>
        public bool HasLabel {
            get { return (bool)GetValue(HasLabelProperty); }
            private set { SetValue(HasLabelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The text.</value>
        [System.Windows.Localizability(System.Windows.LocalizationCategory.Label)]
        public string Label {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    
        /// <summary>
        /// When implemented in a derived class, returns class-specific <see cref="T:System.Windows.Size">size</see> that is not greater than a specified available size.
        /// </summary>
        /// <param name="constraint">The available size.</param>
        /// <returns>
        /// The <see cref="T:System.Windows.Size">size</see> the element determines it needs during layout, based on its calculations of child-object allocated sizes.
        /// </returns>
        protected override System.Windows.Size MeasureOverride(Size constraint) {

            var result = base.MeasureOverride(constraint);
            // The requested size acts as a minimum for each dimension independently. For example,
            // a template need of 40×16 with a requested size of 60×12 gives 60×16.
            result.Width = Math.Max(result.Width, requestedSize.Width);
            result.Height = Math.Max(result.Height, requestedSize.Height);
            return result;
        }
    
        /// <summary>
        /// Called when the tool-tip is closing.
        /// </summary>
        /// <param name="e">The event data for the event.</param>
        protected override void OnToolTipClosing(ToolTipEventArgs e) {
            // Clearing returns ToolTip to the placeholder default, so a source tool tip borrowed
            // during opening does not stay assigned to this presenter.
            this.ClearValue(System.Windows.FrameworkElement.ToolTipProperty);
            base.OnToolTipClosing(e);
        }
        
        /// <summary>
        /// Called when the tool-tip is opening.
        /// </summary>
        /// <param name="e">The event data for the event.</param>
        /// <remarks>
        /// <para>
        /// If the value of the parent element's ToolTip property is a ToolTip, presents that to users via the
        /// visual tree as if it were this object's ToolTip; otherwise, suppresses the ToolTip.
        /// </para>
        /// </remarks>
        protected override void OnToolTipOpening(ToolTipEventArgs e) {
            // Only a ToolTip instance on the source element is borrowed. String or other tool tip
            // content, or a missing source element, suppresses the tip.
            var toolTip = SourceElement?.ToolTip as ToolTip;
            if (toolTip != null) {
                ToolTip = toolTip;
            }
            else {
                // Marking the event handled cancels showing the placeholder text.
                e.Handled = true;
                base.OnToolTipOpening(e);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Media.ImageSource"/> to display with this item when the item appears in a small size.
        /// </summary>
        /// <value>The small <see cref="System.Windows.Media.ImageSource"/> to display with this item; the default is <see langword="null"/>.</value>
        public System.Windows.Media.ImageSource SmallImageSource {
            get { return (System.Windows.Media.ImageSource)GetValue(SmallImageSourceProperty); }
            set { SetValue(SmallImageSourceProperty, value); }
        }
    
        /// <summary>
        /// Gets or sets the source element.
        /// </summary>
        /// <value>The source element.</value>
        public FrameworkElement SourceElement {
            get { return (FrameworkElement)GetValue(SourceElementProperty); }
            set { SetValue(SourceElementProperty, value); }
        }

        /// <summary>
        /// Sets the requested size.
        /// </summary>
        /// <param name="newRequestedSize">The new requested size.</param>
        internal void SetRequestedSize(Size newRequestedSize) {
            // The measure is invalidated only when the size actually changes. Setting the same
            // size again causes no extra layout pass.
            if (requestedSize != newRequestedSize) {
                requestedSize = newRequestedSize;
                this.InvalidateMeasure();
            }
        }
        
        /// <summary>
        /// Determines whether the <see cref="QuaneniaSoftware.Windows.Controls.Bars.Primitives.ExternalHeaderPresenter"/> should be attached.
        /// </summary>
        /// <param name="sourceElement">The source element.</param>
        /// <returns><see langword="true"/> if the <see cref="QuaneniaSoftware.Windows.Controls.Bars.Primitives.ExternalHeaderPresenter"/> should be attached; otherwise, <see langword="false"/>.</returns>
        internal static bool ShouldAttachPresenter(FrameworkElement sourceElement) {
            // The decision rests entirely on the HasExternalHeader flag of the source element.
            return BarControlService.GetHasExternalHeader(sourceElement);
        }
        
        /// <summary>
        /// Updates the has image.
        /// </summary>
        private void UpdateHasImage() {
            // An image shows only when it is both allowed and present. This is why it is
            // recomputed from both the CanShowImage and SmallImageSource change handlers.
            this.HasImage = this.CanShowImage && (this.SmallImageSource != null);
        }

    }

}

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
    using QuaneniaSoftware.Windows;
    using QuaneniaSoftware.Windows.Data;
    using QuaneniaSoftware.Windows.Media;
    using QuaneniaSoftware.Windows.Controls;
    using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
    using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// Represents a toolbar that supports user actions and scenarios in the context of a user selection.
    /// </summary>
    public class MiniToolBar : ItemsControlBase {
        
        /// <summary>
        /// Read-only key, so only this class can set ItemVariantSize. A change re-measures and
        /// re-arranges the toolbar, then pushes the new size to the items.
        /// </summary>
        private static readonly DependencyPropertyKey ItemVariantSizePropertyKey = DependencyProperty.RegisterReadOnly(nameof(ItemVariantSize), typeof(VariantSize), typeof(MiniToolBar), new FrameworkPropertyMetadata(VariantSize.Small, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange, OnItemVariantSizePropertyValueChanged));

        /// <summary>Identifies the <see cref="HasDropShadow"/> dependency property.</summary>
        public static readonly DependencyProperty HasDropShadowProperty = DependencyProperty.Register(nameof(HasDropShadow), typeof(bool), typeof(MiniToolBar), new FrameworkPropertyMetadata((bool)false));

        /// <summary>Identifies the <see cref="InitialOpacity"/> dependency property.</summary>
        public static readonly DependencyProperty InitialOpacityProperty = DependencyProperty.Register(nameof(InitialOpacity), typeof(double), typeof(MiniToolBar), new FrameworkPropertyMetadata((double)0.25), new ValidateValueCallback(ValidationHelper.ValidateDoubleIsPercentage));

        /// <summary>Identifies the <see cref="ItemVariantSize"/> dependency property.</summary>
        public static readonly DependencyProperty ItemVariantSizeProperty = ItemVariantSizePropertyKey.DependencyProperty;

        /// <summary>
        /// Initializes the <see cref="MiniToolBar"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static MiniToolBar() {
            // Override the metadata for specific properties.

            Control.IsTabStopProperty.OverrideMetadata(typeof(MiniToolBar), new FrameworkPropertyMetadata(false));
            // The toolbar is its own focus scope, so logical focus inside it is tracked apart from
            // the window's scope.
            FocusManager.IsFocusScopeProperty.OverrideMetadata(typeof(MiniToolBar), new FrameworkPropertyMetadata(true));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MiniToolBar), new FrameworkPropertyMetadata(typeof(MiniToolBar)));
            // A WrapPanel lets items flow onto extra rows when width is limited. The template is
            // built once here and shared as the default.
            ItemsControl.ItemsPanelProperty.OverrideMetadata(typeof(MiniToolBar), new FrameworkPropertyMetadata(new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)))));
            // MiniToolBarItem is the Context copied onto items and their containers, so they
            // render in toolbar style.
            ItemsControlBase.ContextProperty.OverrideMetadata(typeof(MiniToolBar), new FrameworkPropertyMetadata(ControlContext.MiniToolBarItem));
            ItemsControlBase.VariantSizeProperty.OverrideMetadata(typeof(MiniToolBar), new FrameworkPropertyMetadata(VariantSize.Small, OnVariantSizePropertyValueChanged));
            // Together with IsTabStop false, this means the toolbar itself never takes keyboard
            // focus. Only its items can.
            UIElement.FocusableProperty.OverrideMetadata(typeof(MiniToolBar), new FrameworkPropertyMetadata(false));

            // Register the default event handlers.
            EventManager.RegisterClassHandler(typeof(MiniToolBar), System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler(OnChildButtonClick));
            // Class handlers run for these events bubbling up from any child. They leave the event
            // unhandled, so it keeps routing after the service is notified.
            EventManager.RegisterClassHandler(typeof(MiniToolBar), RibbonControlService.PreviewClickEvent, new RoutedEventHandler(OnChildControlPreviewClick));
        }

        /// <summary>
        /// Called when a button is clicked.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event data.</param>
        private static void OnChildButtonClick(object sender, RoutedEventArgs e) {
            // Every button click inside the toolbar is reported to the service as an executed
            // command.
            MiniToolBarService.Current.NotifyChildControlExecuted();
        }

        /// <summary>
        /// Called just before a command is executed.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event data.</param>
        private static void OnChildControlPreviewClick(object sender, RoutedEventArgs e) {
            MiniToolBarService.Current.NotifyChildControlExecuted();
        }

        /// <summary>
        /// Occurs after the item's <see cref="ItemVariantSize"/> property has been determined.
        /// </summary>
        /// <param name="obj">The object on which the property has been determined.</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains event data.</param>
        private static void OnItemVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            var control = (MiniToolBar)obj;

            // Only items that themselves implement IVariantControl are resized here. Generated
            // containers are not looked up.
            foreach (object item in control.Items) {
                var variantControl = item as IVariantControl;
                if (variantControl != null)
                    variantControl.VariantSize = control.ItemVariantSize;
            }
        }

        /// <summary>
        /// Occurs after the items size has been determined.
        /// </summary>
        /// <param name="obj">The object on which the property has been determined.</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains event data.</param>
        private static void OnVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            var control = (MiniToolBar)obj;
            // ItemVariantSize is read-only to callers, so VariantSize is the only way to change
            // it. Both default to Small, so they start in sync. Setting an equal value raises no
            // change callback.
            control.ItemVariantSize = control.VariantSize;
        }

        /// <summary>
        /// Gets or sets whether the <see cref="MiniToolBar"/> has a drop shadow.
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="MiniToolBar"/> has a drop shadow; otherwise, <c>false</c>. The default is <c>false</c>.
        /// </value>
        public bool HasDropShadow {
            get { return (bool)this.GetValue(HasDropShadowProperty); }
            set { this.SetValue(HasDropShadowProperty, value); }
        }

        /// <summary>
        /// Gets or sets the initial opacity factor [0.0 - 1.0] when a <see cref="MiniToolBarService"/> mini toolbar 
        /// is pushed due to a focus change.
        /// </summary>
        /// <value>The initial opacity factor [0.0 - 1.0]. The default is <c>0.25</c>.</value>
        public double InitialOpacity {
            get { return (double)this.GetValue(InitialOpacityProperty); }
            // SetValue throws ArgumentException for values outside the percentage range, for
            // example 1.5.
            set { this.SetValue(InitialOpacityProperty, value); }
        }

        /// <summary>
        /// Gets a <see cref="VariantSize"/> value indicating the size for use when rendering the items.
        /// </summary>
        /// <value>A <see cref="VariantSize"/> value indicating the size for use when rendering the items.</value>
        public VariantSize ItemVariantSize {
            get { return (VariantSize)this.GetValue(ItemVariantSizeProperty); }
            // Setting a read-only property requires the key. The only setter call is in
            // OnVariantSizePropertyValueChanged.
            private set { this.SetValue(ItemVariantSizePropertyKey, value); }
        }

        /// <summary>
        /// Called when the <see cref="ItemsControl.Items"/> collection has changed.
        /// </summary>
        /// <param name="e">The event data.</param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <c>null</c>.</exception>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e) {
            // A null e throws before the base class sees it.
            if (e == null)
                throw new ArgumentNullException(nameof(e));

            base.OnItemsChanged(e);

            // Remove and Move need no work, because the remaining items keep the Context and
            // VariantSize they were given.
            switch (e.Action) {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Replace:
                    // ContainerFromItem returns null if no container exists yet, and such an item
                    // is skipped here. PrepareContainerForItemOverride applies Context to the
                    // container once it is generated.
                    foreach (object item in e.NewItems) {
                        IVariantControl variantControl = item as IVariantControl;
                        if (variantControl == null)
                            variantControl = this.ItemContainerGenerator.ContainerFromItem(item) as IVariantControl;
                        if (variantControl != null) {
                            variantControl.Context = this.Context;
                            variantControl.VariantSize = this.ItemVariantSize;
                        }
                    }
                    break;
                // Reset carries no NewItems, so the whole Items collection is walked again.
                case NotifyCollectionChangedAction.Reset:
                    foreach (object item in this.Items) {
                        IVariantControl variantControl = item as IVariantControl;
                        if (variantControl == null)
                            variantControl = this.ItemContainerGenerator.ContainerFromItem(item) as IVariantControl;
                        if (variantControl != null) {
                            variantControl.Context = this.Context;
                            variantControl.VariantSize = this.ItemVariantSize;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Called before the <see cref="UIElement.PreviewMouseDown"/> event occurs.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e) {
            base.OnPreviewMouseDown(e);
            // Only a toolbar hosted under a ContextMenu ancestor is split off. The base handler
            // runs first.
            ContextMenu contextMenu = VisualTreeHelperExtended.GetAncestor(this, typeof(ContextMenu)) as ContextMenu;
            if (contextMenu != null)
                MiniToolBarService.Current.SplitFromContextMenu(contextMenu);
        }

        /// <summary>
        /// Called when validating the items in the <see cref="ItemsControl.Items"/> collection.
        /// </summary>
        /// <param name="items">The items to validate.</param>
        /// <exception cref="ArgumentNullException"><paramref name="items"/> is <c>null</c>.</exception>
        protected override void OnValidateItems(IList items) {
            if (items == null)
                throw new ArgumentNullException(nameof(items));

            // Matching compares exact runtime types, so a subclass of one of these types is not in
            // the array and is accepted.
            Type[] invalidTypes = { typeof(ApplicationMenu), typeof(BackstageTab), typeof(ContextualTabGroup), typeof(Group), typeof(Menu), typeof(Ribbon), typeof(RowPanel), typeof(StackPanel), typeof(Tab) };
            foreach (object item in items) {
                if (Array.IndexOf(invalidTypes, item.GetType()) != -1)
                    throw new ArgumentException("No ApplicationMenu, BackstageTab, ContextualTabGroup, Group, Menu, Ribbon, RowPanel, StackPanel, or Tab controls may be added as items of an MiniToolBar.");
            }
        }

        /// <summary>
        /// Prepares the specified element to display the specified item.
        /// </summary>
        /// <param name="element">The element that is used to display the specified item.</param>
        /// <param name="item">The item to display. May be <c>null</c> in certain circumstances.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
            base.PrepareContainerForItemOverride(element, item);
            // A null element is skipped. Otherwise the container gets the toolbar's Context,
            // including on reuse.
            if (element != null)
                RibbonControlService.SetContext(element, this.Context);
        }

    }
}

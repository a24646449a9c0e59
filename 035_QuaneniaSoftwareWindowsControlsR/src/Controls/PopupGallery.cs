using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

/// <summary>Represents a gallery that appears within a popup.</summary>
[TemplatePart(Name = "PART_ScrollViewer", Type = typeof(ScrollViewer))]
#pragma warning disable PC001
public class PopupGallery : QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives.GalleryBase
{
    #region Private Classes

    #region PopupGalleryFilter
    /// <summary>
    /// Decides which items pass the collection view filter, from the gallery's current filter
    /// state; the gallery copies that state here in UpdateFilter before every refresh.
    /// </summary>
    private class PopupGalleryFilter
    {
        private PopupGallery gallery;

        public PopupGalleryFilter(PopupGallery gallery)
        {
            if (gallery == null) throw new ArgumentNullException("gallery");
            this.gallery = gallery;
        }

        internal bool CanFilter
        {
            get;
            set;
        }

        internal string FilterCategory
        {
            get;
            set;
        }

        internal bool OnFilterItems(object item)
        {
            // IsGroupVisible is looked up by reflection, so any item type that exposes such a
            // property can hide itself; types without it are never hidden by this check.
            var groupVisibleProperty = item.GetType().GetProperty("IsGroupVisible");
            if (groupVisibleProperty != null)
            {
                var visible = groupVisibleProperty.GetValue(item);
                // Only a boxed false hides the item; a null or non-bool value leaves it visible.
                if (visible is bool && !(bool)visible)
                {
                    return false;
                }
            }
            // A null FilterCategory means "all items", so filtering with a null category passes
            // everything that is visible.
            if (this.CanFilter &&
                this.FilterCategory != null)
            {
                // Check to see if the category matches the filter category
                return (this.gallery.GetItemCategory(item) == this.FilterCategory);
            }
            return true;
        }
    }
    #endregion

    #region PopupGalleryItemGroupDescription
    /// <summary>
    /// Groups items by the same category lookup the filter uses, so group headers and filter
    /// categories always agree.
    /// </summary>
    private class PopupGalleryItemGroupDescription : GroupDescription
    {
        private PopupGallery gallery;

        public PopupGalleryItemGroupDescription(PopupGallery gallery)
        {
            if (gallery == null) throw new ArgumentNullException("gallery");
            this.gallery = gallery;
        }

        /// <summary>
        /// Returns the group name corresponding to an item.
        /// </summary>
        /// <param name="item">The item to group.</param>
        /// <param name="level">The level at which to group.</param>
        /// <param name="culture">The CultureInfo to use.</param>
        /// <returns>
        /// The group name.
        /// </returns>
        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            // Items with no category return null and end up in a single unnamed group.
            return this.gallery.GetItemCategory(item);
        }
    }
    #endregion

    #endregion

    /// <summary>
    /// Created lazily by UpdateFilter; the filter delegate on the collection view holds this
    /// instance, so it is updated in place rather than replaced.
    /// </summary>
    private PopupGalleryFilter filter;
    
    private static readonly DependencyPropertyKey IsCategorizedPropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsCategorized), typeof(bool), typeof(PopupGallery), new FrameworkPropertyMetadata(false));
    /// <summary>
    /// The default is positive infinity on both axes, meaning no upper limit on the viewport.
    /// </summary>
    private static readonly DependencyPropertyKey MaxViewportSizePropertyKey = DependencyProperty.RegisterReadOnly(nameof(MaxViewportSize), typeof(Size), typeof(PopupGallery), new FrameworkPropertyMetadata(new Size(1.0 / 0.0, 1.0 / 0.0)));
    private static readonly DependencyPropertyKey MinViewportSizePropertyKey = DependencyProperty.RegisterReadOnly(nameof(MinViewportSize), typeof(Size), typeof(PopupGallery), new FrameworkPropertyMetadata(new Size(0, 0)));
    /// <summary>
    /// NaN on both axes means no viewport size has been set yet.
    /// </summary>
    private static readonly DependencyPropertyKey ViewportSizePropertyKey = DependencyProperty.RegisterReadOnly(nameof(ViewportSize), typeof(Size), typeof(PopupGallery), new FrameworkPropertyMetadata(new Size(Double.NaN, Double.NaN)));

    /// <summary>Identifies the <see cref="CanFilter"/> dependency property.</summary>
    public static readonly DependencyProperty CanFilterProperty = DependencyProperty.Register(nameof(CanFilter), typeof(bool), typeof(PopupGallery), new FrameworkPropertyMetadata(false, OnCanFilterPropertyValueChanged));

    /// <summary>Identifies the <see cref="CategorizedItemsSource"/> dependency property.</summary>
    public static readonly DependencyProperty CategorizedItemsSourceProperty = DependencyProperty.Register(nameof(CategorizedItemsSource), typeof(IEnumerable), typeof(PopupGallery), new FrameworkPropertyMetadata(null, OnCategorizedItemsSourcePropertyValueChanged));

    /// <summary>Identifies the <see cref="Category"/> attached property.</summary>
    public static readonly DependencyProperty CategoryProperty = DependencyProperty.RegisterAttached("Category", typeof(string), typeof(PopupGallery), new FrameworkPropertyMetadata(null));

    /// <summary>Identifies the <see cref="CategoryTemplate"/> dependency property.</summary>
    public static readonly DependencyProperty CategoryTemplateProperty = DependencyProperty.Register(nameof(CategoryTemplate), typeof(DataTemplate), typeof(PopupGallery), new FrameworkPropertyMetadata(null, OnCategoryTemplatePropertyValueChanged));

    /// <summary>Identifies the <see cref="FilterCategory"/> attached property.</summary>
    public static readonly DependencyProperty FilterCategoryProperty = DependencyProperty.RegisterAttached(nameof(FilterCategory), typeof(string), typeof(PopupGallery), new FrameworkPropertyMetadata(null, OnFilterCategoryPropertyValueChanged));
    
    /// <summary>Identifies the <see cref="InitialColumnCount"/> dependency property.</summary>
    public static readonly DependencyProperty InitialColumnCountProperty = DependencyProperty.Register(nameof(InitialColumnCount), typeof(int), typeof(PopupGallery), new FrameworkPropertyMetadata(1));

    /// <summary>Identifies the <see cref="IsCategorized"/> read-only dependency property.</summary>
    public static readonly DependencyProperty IsCategorizedProperty = IsCategorizedPropertyKey.DependencyProperty;
    
    /// <summary>Identifies the <see cref="ItemCategoryDelegate"/> dependency property.</summary>
    public static readonly DependencyProperty ItemCategoryDelegateProperty = DependencyProperty.Register(nameof(ItemCategoryDelegate), typeof(Func<object, string>), typeof(PopupGallery), new FrameworkPropertyMetadata(null, OnItemCategoryDelegatePropertyValueChanged));

    /// <summary>Identifies the <see cref="MaxViewportSize"/> dependency property.</summary>
    internal static readonly DependencyProperty MaxViewportSizeProperty = MaxViewportSizePropertyKey.DependencyProperty;

    /// <summary>Identifies the <see cref="MinViewportSize"/> dependency property.</summary>
    internal static readonly DependencyProperty MinViewportSizeProperty = MinViewportSizePropertyKey.DependencyProperty;

    /// <summary>Identifies the <see cref="UseSingleColumn"/> dependency property.</summary>
    public static readonly DependencyProperty UseSingleColumnProperty = DependencyProperty.Register(nameof(UseSingleColumn), typeof(bool), typeof(PopupGallery), new FrameworkPropertyMetadata(false));

    /// <summary>Identifies the <see cref="VerticalScrollBarVisibility"/> dependency property.</summary>
    public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.Register(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(PopupGallery), new FrameworkPropertyMetadata(ScrollBarVisibility.Visible));
    
    /// <summary>Identifies the <see cref="ViewportSize"/> dependency property.</summary>
    internal static readonly DependencyProperty ViewportSizeProperty = ViewportSizePropertyKey.DependencyProperty;

    private const string ScrollViewerPartName = "PART_ScrollViewer";

    /// <summary>
    /// Initializes static members of the PopupGallery class.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    static PopupGallery()
    {
        // Override default style key property
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupGallery), new FrameworkPropertyMetadata(typeof(PopupGallery)));

        // Lets the ApplyFilter command set FilterCategory from its parameter anywhere under the
        // gallery.
        CommandManager.RegisterClassCommandBinding(typeof(PopupGallery), new CommandBinding(QuaneniaSoftware.Windows.Controls.Ribbon.Input.RibbonCommands.ApplyFilter, OnApplyFilterExecute));
    }

    /// <summary>
    /// Gets the item's category, if any.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>The category .</returns>
    private string GetItemCategory(object item)
    {
        // The delegate takes precedence over the attached Category property, even when it returns
        // null for an item.
        var categoryDelegate = this.ItemCategoryDelegate;
        if (categoryDelegate != null) return categoryDelegate(item);

        // Items that are neither handled by the delegate nor DependencyObjects have no category.
        var depObj = item as DependencyObject;
        if (depObj != null) return PopupGallery.GetCategory(depObj);

        return null;
    }

    /// <summary>
    /// Gets all of the distinct categories contained in the item source.
    /// </summary>
    /// <returns>An array of categories.</returns>
    internal string[] GetCategories()
    {
        // Reads the categorized source first, then the bound source, then the inline Items, so a
        // categorized gallery reports categories from the raw list rather than the wrapping view.
        IEnumerable itemSource = this.CategorizedItemsSource ?? this.ItemsSource ?? this.Items;

        var categories = new List<string>();
        // The leading null entry stands for "all items" and is always at index 0, even when the
        // source is empty.
        categories.Add(null);  // All items
        foreach (object item in itemSource)
        {
            // Skip invisible items
            var groupVisibleProperty = item.GetType().GetProperty("IsGroupVisible");
            if (groupVisibleProperty != null)
            {
                var visible = groupVisibleProperty.GetValue(item);
                if (visible is bool && !(bool)visible)
                {
                    // Hidden items add no category, so a category whose items are all hidden does
                    // not appear.
                    continue;
                }
            }

            // Add new categories
            string category = this.GetItemCategory(item);
            // Null and empty categories are dropped so they never duplicate the "all items" entry;
            // the rest keep first-seen order. Contains makes this quadratic in the number of
            // categories.
            if (!string.IsNullOrEmpty(category))
            {
                if (!categories.Contains(category))
                {
                    categories.Add(category);
                }
            }
        }
        return categories.ToArray();
    }

    /// <summary>
    /// Gets or sets the maximum viewport size available while still allowing the gallery to fit
    /// without scrollbars.
    /// </summary>
    /// <value>A <see cref="Size"/> that contains the maximum available width and height.
    /// The default value is [double.PositiveInfinity, double.PositiveInfinity].</value>
    internal Size MaxViewportSize
    {
        get
        {
            return (Size)this.GetValue(MaxViewportSizeProperty);
        }
        set
        {
            this.SetValue(MaxViewportSizePropertyKey, value);
        }
    }

    /// <summary>
    /// Gets or sets the minimum viewport size that will be used for displaying content.
    /// </summary>
    /// <value>A <see cref="Size"/> that contains the minimum width and height.
    /// The default value is [0, 0].</value>
    internal Size MinViewportSize
    {
        get
        {
            return (Size)this.GetValue(MinViewportSizeProperty);
        }
        set
        {
            this.SetValue(MinViewportSizePropertyKey, value);
        }
    }

    #region Event Raisers and Handlers
#pragma warning disable CA1034
    /// <summary>Occurs when the <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Input.RibbonCommands.ApplyFilter"/> command is executed.</summary>
    private static void OnApplyFilterExecute(object sender, ExecutedRoutedEventArgs e)
    {
        ((PopupGallery)sender).FilterCategory = e.Parameter as string;
    }
    #endregion

    /// <summary>Occurs when the value of the <see cref="PopupGallery.CanFilter"/> property is changed.</summary>
    private static void OnCanFilterPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        // The filter must be refreshed before Refresh so the view re-evaluates items against the
        // new setting.
        var popupGallery = (PopupGallery)obj;
        popupGallery.UpdateFilter();
        // Only a collection view can be refreshed; a plain ItemsSource is left as is.
        var itemsSource = popupGallery.ItemsSource as ICollectionView;
        if (itemsSource != null) itemsSource.Refresh();
    }

    /// <summary>Occurs when the value of the <see cref="PopupGallery.CategorizedItemsSource"/> property is changed.</summary>
    private static void OnCategorizedItemsSourcePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var popupGallery = (PopupGallery)obj;
        if (e.NewValue != null)
        {
            // Ensures the filter object exists before its OnFilterItems method is handed to the
            // view below.
            popupGallery.UpdateFilter();

            CollectionView collectionView = null;

            // Read through the virtual method so a derived class can supply a different source
            // than the property value.
            IEnumerable newValue = popupGallery.GetCategorizedItemsSource();

            var source = newValue as IList;
            if (source != null)
            {
                // IBindingList sources need BindingListCollectionView; other lists get
                // ListCollectionView, and non-list sequences fall back to the basic
                // CollectionView.
                var bindingSource = source as IBindingList;
                if (bindingSource != null) collectionView = new BindingListCollectionView(bindingSource);
                else collectionView = new ListCollectionView(source);
            }
            else if (newValue != null) collectionView = new CollectionView(newValue);

            // Set up filtering and grouping
            if (collectionView != null)
            {
                // Views that cannot filter or group are still used, just without filtering or
                // category headers.
                if (collectionView.CanFilter) collectionView.Filter = popupGallery.filter.OnFilterItems;
                if (collectionView.CanGroup) collectionView.GroupDescriptions.Add(new PopupGalleryItemGroupDescription(popupGallery));
            }

            // The wrapping view replaces ItemsSource; clearing CategorizedItemsSource does not
            // restore the previous ItemsSource.
            popupGallery.ItemsSource = collectionView;

            // Use a custom header template if specified
            popupGallery.GroupStyle.Clear();
            // A single group style is kept, built from the current CategoryTemplate; a null
            // template leaves default headers.
            GroupStyle groupStyle = new GroupStyle();
            groupStyle.HeaderTemplate = popupGallery.CategoryTemplate;
            popupGallery.GroupStyle.Add(groupStyle);
        }

        // Update read-only IsCategorized
        popupGallery.IsCategorized = (e.NewValue != null);
    }

    /// <summary>
    /// Occurs when the <see cref="CategoryTemplateProperty"/> DependencyProperty value changes.
    /// </summary>
    private static void OnCategoryTemplatePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var popupGallery = (PopupGallery)obj;
        // Group styles only matter while categorized; otherwise the template is applied when a
        // categorized source is next set.
        if (popupGallery.IsCategorized)
        {
            // Use a custom header template
            popupGallery.GroupStyle.Clear();
            GroupStyle groupStyle = new GroupStyle();
            groupStyle.HeaderTemplate = popupGallery.CategoryTemplate;
            popupGallery.GroupStyle.Add(groupStyle);
        }
    }

    /// <summary>Occurs when the value of the <see cref="PopupGallery.FilterCategory"/> property is changed.</summary>
    private static void OnFilterCategoryPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var popupGallery = (PopupGallery)obj;
        // Copies the new category into the filter before the view re-runs it.
        popupGallery.UpdateFilter();
        var itemsSource = popupGallery.ItemsSource as ICollectionView;
        if (itemsSource != null) itemsSource.Refresh();
    }

    /// <summary>Occurs when the value of the <see cref="PopupGallery.ItemCategoryDelegate"/> property is changed.</summary>
    private static void OnItemCategoryDelegatePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var popupGallery = (PopupGallery)obj;
        // A new delegate can change every item's category, so the filter is updated and the view
        // re-evaluated.
        popupGallery.UpdateFilter();
        var itemsSource = popupGallery.ItemsSource as ICollectionView;
        if (itemsSource != null) itemsSource.Refresh();
    }
#pragma warning restore CA1034

    /// <summary>
    /// Rebinds the items control.
    /// </summary>
    internal void Rebind()
    {
        // ItemsControl won't update unless the ItemsSource property is reapplied
        if (this.ItemsSource != null)
        {
            // Setting ItemsSource to null and back forces the control to regenerate its
            // containers.
            IEnumerable oldValue = this.ItemsSource;
            this.ItemsSource = null;
            this.ItemsSource = oldValue;
        }
        else
        {
            // Items are copied out first because clearing the collection would otherwise lose them
            // before re-adding.
            object[] items = new object[this.Items.Count];
            for (int i = 0; i < items.Length; i++) items[i] = this.Items[i];

            this.Items.Clear();

            for (int i = 0; i < items.Length; i++) this.Items.Add(items[i]);
        }
    }

    /// <summary>
    /// Gets a reference to the template's <see cref="ScrollViewer"/>.
    /// </summary>
    internal ScrollViewer ScrollViewer
    {
        get
        {
            // Returns null before the template is applied or when the template lacks the part.
            return (ScrollViewer)this.GetTemplateChild(PopupGallery.ScrollViewerPartName);
        }
    }

    /// <summary>
    /// Updates the filter criteria.
    /// </summary>
    internal void UpdateFilter()
    {
        // Safe to call repeatedly; only the first call allocates the filter.
        if (this.filter == null) this.filter = new PopupGalleryFilter(this);
        this.filter.CanFilter = this.CanFilter;
        this.filter.FilterCategory = this.FilterCategory;
    }

    /// <summary>
    /// Gets the viewport's actual height.
    /// </summary>
    /// <value>A <see cref="double"/> containing the viewport's actual height.</value>
    internal double ViewportActualHeight
    {
        get
        {
            var scrollViewer = this.ScrollViewer;
            if (scrollViewer != null) return scrollViewer.ActualHeight;
            // Without an applied template the viewport is reported as zero height.
            return 0;
        }
    }

    /// <summary>
    /// Gets or sets the viewport size available for displaying content.
    /// </summary>
    /// <value>A <see cref="Size"/> that contains the available width and height.
    /// The default value is [double.NaN, double.NaN].</value>
    internal Size ViewportSize
    {
        get
        {
            return (Size)this.GetValue(ViewportSizeProperty);
        }
        set
        {
            this.SetValue(ViewportSizePropertyKey, value);
        }
    }

    /// <summary>
    /// Gets or sets whether items can be filtered.
    /// </summary>
    /// <value><c>true</c> if items can be filtered; otherwise, <c>false</c>. The default value is <c>false</c>.</value>
    public bool CanFilter
    {
        get
        {
            return (bool)this.GetValue(PopupGallery.CanFilterProperty);
        }
        set
        {
            this.SetValue(PopupGallery.CanFilterProperty, value);
        }
    }

    /// <summary>
    /// Gets or sets an <see cref="IEnumerable"/> that contains categorized items to display.
    /// </summary>
    /// <value>The categorized <see cref="IEnumerable"/> of items to display. The default value is <c>null</c>.</value>
    [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
    public IEnumerable CategorizedItemsSource
    {
        get
        {
            return (IEnumerable)this.GetValue(PopupGallery.CategorizedItemsSourceProperty);
        }
        set
        {
            this.SetValue(PopupGallery.CategorizedItemsSourceProperty, value);
        }
    }

    /// <summary>
    /// Gets the value of the <see cref="CategoryProperty"/> attached property.
    /// </summary>
    /// <param name="obj">The <see cref="DependencyObject"/> to which the property is attached.</param>
    /// <returns>The property value.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="obj"/> is a <c>null</c> reference.</exception>
    public static string GetCategory(DependencyObject obj)
    {
        if (obj == null) throw new ArgumentNullException("obj");

        return (string)obj.GetValue(PopupGallery.CategoryProperty);
    }

    /// <summary>
    /// Sets the value of the <see cref="CategoryProperty"/> attached property.
    /// </summary>
    /// <param name="obj">The <see cref="DependencyObject"/> to which the property is attached.</param>
    /// <param name="value">The new property value.</param>
    /// <exception cref="ArgumentNullException"><paramref name="obj"/> is a <c>null</c> reference.</exception>
    public static void SetCategory(DependencyObject obj, string value)
    {
        if (obj == null) throw new ArgumentNullException("obj");

        obj.SetValue(PopupGallery.CategoryProperty, value);
    }

    /// <summary>
    /// Gets or sets a <see cref="DataTemplate"/> that should be applied to category headers.
    /// </summary>
    /// <value>The <see cref="DataTemplate"/> to apply to category headers. The default value is <c>null</c>.</value>
    public DataTemplate CategoryTemplate
    {
        get
        {
            return (DataTemplate)this.GetValue(PopupGallery.CategoryTemplateProperty);
        }
        set
        {
            this.SetValue(PopupGallery.CategoryTemplateProperty, value);
        }
    }

    /// <summary>
    /// Gets or sets the name of the category that's closest to the current filter.
    /// </summary>
    /// <value>A <see cref="String"/> containing the name of the category that's closest to the current filter. The default value is <c>null</c>.</value>
    public string FilterCategory
    {
        get
        {
            return (string)this.GetValue(PopupGallery.FilterCategoryProperty);
        }
        set
        {
            this.SetValue(PopupGallery.FilterCategoryProperty, value);
        }
    }

    /// <summary>
    /// Gets an <see cref="IEnumerable"/> that contains the categorized items to display.
    /// </summary>
    /// <returns>An <see cref="IEnumerable"/> that contains the categorized items to display. The default value is <c>null</c>.</returns>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
    protected virtual IEnumerable GetCategorizedItemsSource()
    {
        return this.CategorizedItemsSource;
    }

    /// <summary>
    /// Gets or sets the number of columns that the gallery should attempt to display initially.
    /// </summary>
    /// <value>A <see cref="Int32"/> containing number of columns.  The default value is <c>1</c>.</value>
    public int InitialColumnCount
    {
        get
        {
            return (int)this.GetValue(PopupGallery.InitialColumnCountProperty);
        }
        set
        {
            this.SetValue(PopupGallery.InitialColumnCountProperty, value);
        }
    }

    /// <summary>
    /// Gets whether the <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.PopupGallery"/> is displaying its categorized items.
    /// </summary>
    /// <value><c>true</c> if the <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.PopupGallery"/> is displaying its categorized items; otherwise, <c>false</c>. The default value is <c>false</c>.</value>
    public bool IsCategorized
    {
        get
        {
            return (bool)this.GetValue(PopupGallery.IsCategorizedProperty);
        }
        private set
        {
            this.SetValue(PopupGallery.IsCategorizedPropertyKey, value);
        }
    }

    /// <summary>
    /// Gets or sets the delegate to use to determine an item's gallery category.
    /// </summary>
    /// <value>The delegate to use to determine an item's gallery category. The default value is <c>null</c>.</value>
    /// <remarks>
    ///   <para>The delegate should accept one argument of type <see cref="System.Object"/>, which is an item in the source collection,
    /// and return a string value indicating its gallery category.</para>
    /// </remarks>
    public Func<object, string> ItemCategoryDelegate
    {
        get
        {
            return (Func<object, string>)this.GetValue(PopupGallery.ItemCategoryDelegateProperty);
        }
        set
        {
            this.SetValue(PopupGallery.ItemCategoryDelegateProperty, value);
        }
    }

    protected override void OnScreenTipOpening(RoutedEventArgs e)
    {
        if (e == null) throw new ArgumentNullException("e");

        // Don't show tooltips when zoomed in
        if (this.ZoomedInItemTemplate != null ||
            this.ZoomedInItemTemplateSelector != null)
        {
            e.Handled = true;
            return;
        }

        base.OnScreenTipOpening(e);
    }

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
        base.PrepareContainerForItemOverride(element, item);

        // ItemSize is taken from the first prepared container when unset, measured with unlimited
        // space, so all items share that size afterwards.
        if (this.ItemSize.IsEmpty)
        {
            if (element is GalleryItem galleryItem)
            {
                galleryItem.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                this.ItemSize = galleryItem.DesiredSize;
            }
        }
    }

    /// <summary>
    /// Gets or sets whether results should appear on a single column or wrap to multiple columns.
    /// </summary>
    /// <value><c>true</c> to display results on a single column; <c>false</c> to wrap results to multiple columns. The default value is <c>false</c>.</value>
    public bool UseSingleColumn
    {
        get
        {
            return (bool)this.GetValue(PopupGallery.UseSingleColumnProperty);
        }
        set
        {
            this.SetValue(PopupGallery.UseSingleColumnProperty, value);
        }
    }

    /// <summary>
    /// Gets or sets when to display the vertical scroll bar.
    /// </summary>
    /// <value>A <see cref="ScrollBarVisibility"/> value that indicates when to display the vertical scrollbar.
    /// The default value is <see cref="ScrollBarVisibility.Visible"/>.</value>
    public ScrollBarVisibility VerticalScrollBarVisibility
    {
        get
        {
            return (ScrollBarVisibility)this.GetValue(PopupGallery.VerticalScrollBarVisibilityProperty);
        }
        set
        {
            this.SetValue(PopupGallery.VerticalScrollBarVisibilityProperty, value);
        }
    }
}
#pragma warning restore

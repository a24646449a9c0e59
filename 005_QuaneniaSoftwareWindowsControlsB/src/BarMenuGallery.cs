using QuaneniaSoftware.Products.Bars;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Data;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Themes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
namespace QuaneniaSoftware.Windows.Controls.Bars;

/// <summary>Represents a gallery that can be populated within a menu system.</summary>
[ToolboxItem(false)]
[TemplatePart(Name = "PART_FilterButton", Type = typeof(BarMenuGalleryFilterButton))]
[TemplatePart(Name = "PART_ResizablePanel", Type = typeof(BarMenuGalleryResizablePanel))]
public class BarMenuGallery : BarGalleryBase, IDragResizableControl
{
    private BarMenuGalleryFilter? filter;
    private Predicate<object>? filterPredicate;
    private BarMenuGalleryFilterButton? filterButton;
    private DelegateCommand<string>? selectFilterCategoryCommand;
    /// <summary>Identifies the <see cref="AreSurroundingSeparatorsAllowed"/> dependency property.</summary>
    public static readonly DependencyProperty AreSurroundingSeparatorsAllowedProperty;
    /// <summary>Identifies the <see cref="CanCategorize"/> dependency property.</summary>
    public static readonly DependencyProperty CanCategorizeProperty;
    /// <summary>Identifies the <see cref="CanFilter"/> dependency property.</summary>
    public static readonly DependencyProperty CanFilterProperty;
    /// <summary>Identifies the <see cref="CategoryContainerStyle"/> dependency property.</summary>
    public static readonly DependencyProperty CategoryContainerStyleProperty;
    /// <summary>Identifies the <see cref="CategoryHeaderTemplate"/> dependency property.</summary>
    public static readonly DependencyProperty CategoryHeaderTemplateProperty;
    /// <summary>Identifies the <see cref="HasCategoryHeaders"/> dependency property.</summary>
    public static readonly DependencyProperty HasCategoryHeadersProperty;
    /// <summary>Identifies the <see cref="IsFilterButtonVisible"/> dependency property.</summary>
    public static readonly DependencyProperty IsFilterButtonVisibleProperty;
    /// <summary>Identifies the <see cref="MaxColumnCount"/> dependency property.</summary>
    public static readonly DependencyProperty MaxColumnCountProperty;
    /// <summary>Identifies the <see cref="MinColumnCount"/> dependency property.</summary>
    public static readonly DependencyProperty MinColumnCountProperty;
    /// <summary>Identifies the <see cref="ResizeMode"/> dependency property.</summary>
    public static readonly DependencyProperty ResizeModeProperty;
    /// <summary>Identifies the <see cref="SelectedFilterCategory"/> dependency property.</summary>
    public static readonly DependencyProperty SelectedFilterCategoryProperty;
    /// <summary>Identifies the <see cref="UseMenuItemAppearance"/> dependency property.</summary>
    public static readonly DependencyProperty UseMenuItemAppearanceProperty;
    /// <summary>Identifies the <see cref="UseMenuItemIndent"/> dependency property.</summary>
    public static readonly DependencyProperty UseMenuItemIndentProperty;

    private const string FilterButtonPartName = "PART_FilterButton";
    private const string ResizablePanelPartName = "PART_ResizablePanel";

    /// <summary>Initializes static members of the <see cref="BarMenuGallery"/> class.</summary>
    static BarMenuGallery()
    {
        // Register properties
        var frameworkPropertyMetadata = new FrameworkPropertyMetadata(true, OnAreSurroundingSeparatorsAllowedPropertyValueChanged);
        AreSurroundingSeparatorsAllowedProperty = DependencyProperty.Register("AreSurroundingSeparatorsAllowed", typeof(bool), typeof(BarMenuGallery), frameworkPropertyMetadata);
        frameworkPropertyMetadata = new FrameworkPropertyMetadata(true, OnCanCategorizePropertyValueChanged);
        CanCategorizeProperty = DependencyProperty.Register("CanCategorize", typeof(bool), typeof(BarMenuGallery), frameworkPropertyMetadata);
        frameworkPropertyMetadata = new FrameworkPropertyMetadata(false, OnCanFilterPropertyValueChanged);
        CanFilterProperty = DependencyProperty.Register("CanFilter", typeof(bool), typeof(BarMenuGallery), frameworkPropertyMetadata);
        frameworkPropertyMetadata = new FrameworkPropertyMetadata(null, OnCategoryContainerStylePropertyValueChanged);
        CategoryContainerStyleProperty = DependencyProperty.Register("CategoryContainerStyle", typeof(Style), typeof(BarMenuGallery), frameworkPropertyMetadata);
        frameworkPropertyMetadata = new FrameworkPropertyMetadata(null, OnCategoryHeaderTemplatePropertyValueChanged);
        CategoryHeaderTemplateProperty = DependencyProperty.Register("CategoryHeaderTemplate", typeof(DataTemplate), typeof(BarMenuGallery), frameworkPropertyMetadata);
        frameworkPropertyMetadata = new FrameworkPropertyMetadata(true);
        HasCategoryHeadersProperty = DependencyProperty.Register("HasCategoryHeaders", typeof(bool), typeof(BarMenuGallery), frameworkPropertyMetadata);
        frameworkPropertyMetadata = new FrameworkPropertyMetadata(false);
        IsFilterButtonVisibleProperty = DependencyProperty.Register("IsFilterButtonVisible", typeof(bool), typeof(BarMenuGallery), frameworkPropertyMetadata);
        frameworkPropertyMetadata = new FrameworkPropertyMetadata(int.MaxValue, OnMaxColumnCountPropertyValueChanged);
        // Values below 1 are rejected for both column counts.
        MaxColumnCountProperty = DependencyProperty.Register("MaxColumnCount", typeof(int), typeof(BarMenuGallery), frameworkPropertyMetadata, obj => ValidationHelper.ValidateInt32IsGreaterThanOrEqual(obj, 1));
        frameworkPropertyMetadata = new FrameworkPropertyMetadata(1, OnMinColumnCountPropertyValueChanged);
        MinColumnCountProperty = DependencyProperty.Register("MinColumnCount", typeof(int), typeof(BarMenuGallery), frameworkPropertyMetadata, obj => ValidationHelper.ValidateInt32IsGreaterThanOrEqual(obj, 1));
        frameworkPropertyMetadata = new FrameworkPropertyMetadata(ControlResizeMode.None);
        ResizeModeProperty = DependencyProperty.Register("ResizeMode", typeof(ControlResizeMode), typeof(BarMenuGallery), frameworkPropertyMetadata);
        // Two-way by default, so a bound selected category follows picks made from the filter
        // menu.
        frameworkPropertyMetadata = new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedFilterCategoryPropertyValueChanged);
        SelectedFilterCategoryProperty = DependencyProperty.Register("SelectedFilterCategory", typeof(string), typeof(BarMenuGallery), frameworkPropertyMetadata);
        frameworkPropertyMetadata = new FrameworkPropertyMetadata(false, OnUseMenuItemAppearancePropertyValueChanged);
        UseMenuItemAppearanceProperty = DependencyProperty.Register("UseMenuItemAppearance", typeof(bool), typeof(BarMenuGallery), frameworkPropertyMetadata);
        frameworkPropertyMetadata = new FrameworkPropertyMetadata(false, OnUseMenuItemIndentPropertyValueChanged);
        UseMenuItemIndentProperty = DependencyProperty.Register("UseMenuItemIndent", typeof(bool), typeof(BarMenuGallery), frameworkPropertyMetadata);

        // The gallery always reports itself as a menu control.
        BarControlService.IsMenuControlProperty.OverrideMetadata(typeof(BarMenuGallery), new FrameworkPropertyMetadata(true));
    }

    /// <summary>Initializes a new instance of the <see cref="BarMenuGallery"/> class.</summary>
    public BarMenuGallery()
    {
        DefaultStyleKey = typeof(BarMenuGallery);

        Unloaded += this.OnUnloaded;
    }

    /// <summary>
    /// Drag resizing adds the deltas to the last requested size, or to the current actual size the
    /// first time; sizes are clamped at zero, e.g. 200 wide dragged by -250 gives 0. Before the
    /// panel has any actual size nothing changes.
    /// </summary>
    void IDragResizableControl.ApplyDragResizeDelta(
        double horizontalDelta,
        double verticalDelta)
    {
        if (ResizablePanel is BarMenuGalleryResizablePanel panel)
        {
            Size? newSize = null;

            if (panel.RequestedSize.HasValue)
                newSize = new Size(Math.Max(0, panel.RequestedSize.Value.Width + horizontalDelta), Math.Max(0, panel.RequestedSize.Value.Height + verticalDelta));
            else if (panel.ActualWidth > 0 && panel.ActualHeight > 0)
                newSize = new Size(Math.Max(0, panel.ActualWidth + horizontalDelta), Math.Max(0, panel.ActualHeight + verticalDelta));

            if (newSize.HasValue)
            {
                panel.RequestedSize = newSize.Value;
                // The new size must reach the enclosing context menu, so measure is invalidated up
                // to it.
                panel.InvalidateMeasureForVisualAncestorPath<BarContextMenu>();
            }
        }
    }

    private BarMenuItem CreateFilterCategoryMenuItem(string? category)
    {
        var header = category ?? SR.GetString(SRName.UIRibbonMenuItemAllFilterText);
        // A null category is the "All" entry; it is checked when no category is selected,
        // otherwise the entry whose text equals the selection is checked.
        var result = MenuHelper.CreateBarMenuItem(null, header, SelectFilterCategoryCommand, category, category?.Equals(SelectedFilterCategory) ?? SelectedFilterCategory == default);
        // Clicks go only through the command, which selects the category and closes the filter
        // popup itself.
        result.IsBaseOnClickBlocked = true;
        result.StaysOpenOnClick = true;
        return result;
    }

    internal BarMenuGalleryFilterButton? FilterButton
    {
        get => filterButton;
        // Popup handlers move with the button when the template is reapplied, so an old button no
        // longer feeds this gallery.
        private set
        {
            if (filterButton != value)
            {
                if (filterButton != null)
                {
                    filterButton.PopupClosed -= this.OnFilterButtonPopupClosed;
                    filterButton.PopupOpening -= this.OnFilterButtonPopupOpening;
                }

                filterButton = value;

                if (filterButton != null)
                {
                    filterButton.PopupClosed += this.OnFilterButtonPopupClosed;
                    filterButton.PopupOpening += this.OnFilterButtonPopupOpening;

                    // The new button gets the current selection text at once.
                    this.UpdateFilterButtonContent();
                }
            }
        }
    }

    /// <summary>
    /// Returns the widest category header so the gallery is never narrower than its headers; zero
    /// when not categorizing or before the group panel exists.
    /// </summary>
    private double GetCategoryHeaderMaxWidth()
    {
        if (this.IsCategorizing)
        {
            var groupPanel = this.GetFirstDescendant(typeof(BarMenuGalleryGroupPanel)) as BarMenuGalleryGroupPanel;
            if (groupPanel is not null)
            {
                var categoryHeaderMaxWidth = 0d;

                foreach (UIElement child in groupPanel.Children)
                    if (child is GroupItem groupItem)
                    {
                        // The template is applied so the header presenter exists before the
                        // gallery is first shown.
                        groupItem.ApplyTemplate();

                        // Expand into the group item template to the container header
                        if (VisualTreeHelper.GetChildrenCount(groupItem) > 0)
                            if (VisualTreeHelper.GetChild(groupItem, 0) is StackPanel templateStackPanel)
                                if (templateStackPanel.Children.Count > 0)
                                    if (templateStackPanel.Children[0] is ContentPresenter headerContainerContentPresenter)
                                    {
                                        if (!headerContainerContentPresenter.IsMeasureValid)
                                            headerContainerContentPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                                        categoryHeaderMaxWidth = Math.Max(categoryHeaderMaxWidth, headerContainerContentPresenter.DesiredSize.Width);
                                    }
                    }

                return categoryHeaderMaxWidth;
            }
        }

        return 0;
    }

    private DataTemplate? GetDefaultCategoryHeaderTemplate()
        => TryFindResource(BarsResourceKeys.BarMenuGalleryCategoryHeaderTemplateKey) as DataTemplate;

    private double GetPopupContentHostMinWidth()
    {
        var resizablePopupContentHost = this.GetAncestor<ResizablePopupContentHost>();
        return resizablePopupContentHost?.RequestedMinWidth ?? 0;
    }

    /// <summary>
    /// Minimum width is the largest of the popup host minimum, the surrounding menu item width and
    /// the widest category header.
    /// </summary>
    internal double GetResolvedGalleryMinWidth()
    {
        var resizablePopupContentHostMinWidth = this.GetPopupContentHostMinWidth();
        var surroundingMenuItemMaxWidth = this.SurroundingMenuItemMaxWidth ?? 0;
        var categoryHeaderMaxWidth = this.GetCategoryHeaderMaxWidth();

        return Math.Max(resizablePopupContentHostMinWidth, Math.Max(surroundingMenuItemMaxWidth, categoryHeaderMaxWidth));
    }

    /// <summary>
    /// Both paths are needed: panels inside the gallery listen through the gallery, while a virtual
    /// panel in the host listens through the parent menu panel.
    /// </summary>
    internal void InvalidateItemsHostPanelLayouts()
    {
        var menuGalleryPanels = this.GetAllDescendants<BarMenuGalleryPanel>();
        if (menuGalleryPanels != null)
        {
            // Invalidate optimal layout where the panel might be listening (e.g. real panel inside gallery)
            foreach (var childPanel in menuGalleryPanels)
                childPanel.InvalidateMeasureForVisualAncestorPath<BarMenuGallery>();
        }

        // Invalidate optimal layout where the gallery is listening (e.g. virtual panel in host)
        if (VisualTreeHelper.GetParent(this) is BarMenuPanel panel)
            panel.InvalidateMeasure();
    }

    /// <summary>
    /// Categorizing needs an ItemsSource that is a collection view able to group; a plain list
    /// never categorizes.
    /// </summary>
    internal bool IsCategorizing
        => this.CanCategorize && this.ItemsSource is ICollectionView collectionView && collectionView.CanGroup;

    /// <summary>
    /// Filtering additionally needs categorizing, since the filter works by category.
    /// </summary>
    private bool IsFiltering
        => this.CanFilter && this.IsCategorizing && this.ItemsSource is ICollectionView collectionView && collectionView.CanFilter;

    private static void OnAreSurroundingSeparatorsAllowedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        => ((BarMenuGallery)obj).InvalidateMeasureForVisualAncestorPath<BarMenuPanel>();

    private static void OnCanCategorizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var gallery = (BarMenuGallery)obj;
        // Group style goes first so headers match before the filter and button visibility are
        // updated.
        gallery.UpdateGroupStyle();
        gallery.UpdateItemsSourceFilter(gallery.ItemsSource, gallery.IsFiltering);
        gallery.UpdateIsFilterButtonVisible();
    }

    private static void OnCanFilterPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var gallery = (BarMenuGallery)obj;
        gallery.UpdateItemsSourceFilter(gallery.ItemsSource, gallery.IsFiltering);
        gallery.UpdateIsFilterButtonVisible();
    }

    private static void OnCategoryContainerStylePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        => ((BarMenuGallery)obj).UpdateGroupStyle();

    private static void OnCategoryHeaderTemplatePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        => ((BarMenuGallery)obj).UpdateGroupStyle();

    private void OnFilterButtonPopupClosed(object? sender, RoutedEventArgs e)
    {
        // The menu is dropped on close so the next opening builds a fresh one with current check
        // states.
        if (filterButton != null)
            filterButton.PopupMenu = null;
    }

    private void OnFilterButtonPopupOpening(object? sender, CancelRoutedEventArgs e)
    {
        if (filterButton != null)
            if (this.ItemsSource is ICollectionView collectionView && collectionView.CanGroup && collectionView.GroupDescriptions.Any() && collectionView.Groups?.Any() == true)
            {
                var contextMenu = new BarContextMenu();
                filterButton.PopupMenu = contextMenu;

                var allMenuItem = this.CreateFilterCategoryMenuItem(null);
                contextMenu.Items.Add(allMenuItem);

                // A set keeps each category once however many items share it; the order is the
                // set's enumeration order, not sorted.
                var categories = new HashSet<string>();
                foreach (var collectionViewItem in collectionView.SourceCollection)
                {
                    // Items hidden through IsGroupVisible are left out so the menu offers no
                    // category that would show nothing.
                    var propertyInfo = collectionViewItem.GetType().GetProperty("IsGroupVisible");
                    if (propertyInfo != null)
                    {
                        var value = propertyInfo.GetValue(collectionViewItem);
                        if (value is bool nvbValue && nvbValue == false)
                            continue;
                    }

                    var category = BarMenuGalleryFilter.GetCategory(this, collectionViewItem);
                    // Items with no category (null or empty name) add no entry; they stay
                    // reachable only through the "All" entry.
                    if (!String.IsNullOrEmpty(category))
                        categories.Add(category);
                }

                foreach (var category in categories)
                    contextMenu.Items.Add(this.CreateFilterCategoryMenuItem(category));
            }
    }

    private static void OnMaxColumnCountPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        => ((BarMenuGallery)obj).InvalidateItemsHostPanelLayouts();

    private static void OnMinColumnCountPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        => ((BarMenuGallery)obj).InvalidateItemsHostPanelLayouts();

    /// <summary>
    /// A new selection updates the button text, then reapplies the filter to the view.
    /// </summary>
    private static void OnSelectedFilterCategoryPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var gallery = (BarMenuGallery)obj;
        gallery.UpdateFilterButtonContent();
        gallery.RefreshFilter();
    }

    /// <summary>
    /// Dropping the requested size on unload means a reopened menu starts at its natural size, not
    /// the last dragged size.
    /// </summary>
    private void OnUnloaded(object sender, RoutedEventArgs e)
        => this.ResetPanelRequestedSize();

    private static void OnUseMenuItemAppearancePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var control = (BarMenuGallery)obj;
        // The new value is pushed to existing item containers; containers created later get it in
        // PrepareContainerForItemOverride.
        BarsHelper.TransferPropertyValueToItemsControlChildren<BarGalleryItem>(control, BarGalleryItem.UseMenuItemAppearanceProperty, i => control.UseMenuItemAppearance);
    }

    private static void OnUseMenuItemIndentPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        => ((BarMenuGallery)obj).InvalidateItemsHostPanelLayouts();

    private void RefreshFilter()
    {
        // Refreshes only when filtering is enabled and the view can filter.
        if (this.CanFilter)
        {
            var collectionView = this.ItemsSource as ICollectionView;
            if (collectionView is not null && collectionView.CanFilter)
                collectionView.Refresh();
        }
    }

    private void ResetPanelRequestedSize()
    {
        foreach (var panel in this.GetAllDescendants<BarMenuGalleryPanel>())
            panel.InvalidateMeasure();

        this.ResizablePanel?.ResetRequestedSize();
    }

    private BarMenuGalleryResizablePanel? ResizablePanel { get; set; }

    private void SelectFilterCategory(string? category)
    {
        // The empty string from the command is treated the same as null, meaning "All".
        if (category == string.Empty)
            category = null;

        this.SelectedFilterCategory = category;
    }

    internal double? SurroundingMenuItemMaxWidth { get; set; }

    private void UpdateFilterButtonContent()
    {
        if (filterButton != null)
        {
            var category = SelectedFilterCategory;
            // No selection shows the localized "All" text.
            if (string.IsNullOrEmpty(category))
                category = SR.GetString(SRName.UIRibbonMenuItemAllFilterText);

            filterButton.Content = category;
        }
    }

    private void UpdateGroupStyle()
    {
        // Existing group styles are always removed first so switching categorizing off leaves no
        // grouping.
        if (this.GroupStyle.Any())
            this.GroupStyle.Clear();

        if (this.IsCategorizing)
        {
            var groupStyle = new GroupStyle
            {
                ContainerStyle = this.CategoryContainerStyle,
                HeaderTemplate = this.CategoryHeaderTemplate ?? this.GetDefaultCategoryHeaderTemplate(),
                Panel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(BarMenuGalleryGroupPanel))),
            };

            this.GroupStyle.Add(groupStyle);
        }
    }

    private void UpdateIsFilterButtonVisible()
        => this.IsFilterButtonVisible = this.IsFiltering;

    /// <summary>
    /// The predicate is created once and reused so that removing it can recognise it by reference.
    /// </summary>
    private void UpdateItemsSourceFilter(IEnumerable? itemsSource, bool allowFilter)
    {
        if (itemsSource is ICollectionView collectionView && collectionView.CanFilter)
        {
            if (allowFilter)
            {
                if (filterPredicate == null)
                {
                    filter = new(this);
                    filterPredicate = new Predicate<object>(filter.OnFilterItem);
                }
                collectionView.Filter = filterPredicate;
            }
            else
            {
                // Only the gallery's own predicate is removed; a filter set by someone else on the
                // view is left in place.
                if (filterPredicate != null && collectionView.Filter == filterPredicate)
                    collectionView.Filter = null;
            }
        }
    }

    /// <summary>Gets or sets whether surrounding separators are allowed.</summary>
    /// <value>
    /// <c>true</c> if surrounding separators are allowed; otherwise, <c>false</c>.
    /// The default value is <c>true</c>.
    /// </value>
    public bool AreSurroundingSeparatorsAllowed
    {
        get => (bool)this.GetValue(AreSurroundingSeparatorsAllowedProperty);
        set => this.SetValue(AreSurroundingSeparatorsAllowedProperty, value);
    }

    /// <summary>Gets or sets whether to allow categorizing of items.</summary>
    /// <value>
    /// <c>true</c> if categories are allowed; otherwise, <c>false</c>.
    /// The default value is <c>true</c>.
    /// </value>
    public bool CanCategorize
    {
        get => (bool)this.GetValue(CanCategorizeProperty);
        set => this.SetValue(CanCategorizeProperty, value);
    }

    /// <summary>Gets or sets whether to allow filtering of items.</summary>
    /// <value>
    /// <c>true</c> if filters are allowed; otherwise, <c>false</c>.
    /// The default value is <c>false</c>.
    /// </value>
    public bool CanFilter
    {
        get => (bool)this.GetValue(CanFilterProperty);
        set => this.SetValue(CanFilterProperty, value);
    }

    /// <summary>Gets or sets the style to use for each category.</summary>
    /// <value>
    /// The <see cref="Style"/> to use for each category.
    /// The default value is <c>null</c>.
    /// </value>
    public Style? CategoryContainerStyle
    {
        get => (Style?)this.GetValue(CategoryContainerStyleProperty);
        set => this.SetValue(CategoryContainerStyleProperty, value);
    }

    /// <summary>Gets or sets the template to use for each category header.</summary>
    /// <value>
    /// The <see cref="DataTemplate"/> to use for each category header.
    /// The default value is <c>null</c>.
    /// </value>
    public DataTemplate? CategoryHeaderTemplate
    {
        get => (DataTemplate?)this.GetValue(CategoryHeaderTemplateProperty);
        set => this.SetValue(CategoryHeaderTemplateProperty, value);
    }

    /// <summary>Gets or sets whether category headers are shown.</summary>
    /// <value>
    /// <c>true</c> if category headers are shown; otherwise, <c>false</c>.
    /// The default value is <c>true</c>.
    /// </value>
    public bool HasCategoryHeaders
    {
        get => (bool)this.GetValue(HasCategoryHeadersProperty);
        set => this.SetValue(HasCategoryHeadersProperty, value);
    }

    /// <summary>Gets whether the filter button is visible.</summary>
    /// <value>
    /// <c>true</c> if the filter button is visible; otherwise, <c>false</c>.
    /// The default value is <c>false</c>.
    /// </value>
    public bool IsFilterButtonVisible
    {
        get => (bool)this.GetValue(IsFilterButtonVisibleProperty);
        private set => this.SetValue(IsFilterButtonVisibleProperty, value);
    }

    /// <summary>Gets or sets the maximum number of columns to display.</summary>
    /// <value>The maximum number of columns to display. The default value is <c>int.MaxValue</c>.</value>
    /// <exception cref="ArgumentOutOfRangeException">
    /// The value is less than <c>1</c>.
    /// </exception>
    public int MaxColumnCount
    {
        get => (int)this.GetValue(MaxColumnCountProperty);
        set => this.SetValue(MaxColumnCountProperty, value);
    }

    /// <summary>Gets or sets the minimum number of columns to display.</summary>
    /// <value>The minimum number of columns to display. The default value is <c>1</c>.</value>
    /// <exception cref="ArgumentOutOfRangeException">
    /// The value is less than <c>1</c>.
    /// </exception>
    public int MinColumnCount
    {
        get => (int)this.GetValue(MinColumnCountProperty);
        set => this.SetValue(MinColumnCountProperty, value);
    }

    /// <summary>
    /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="FrameworkElement.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        this.FilterButton = this.GetTemplateChild(FilterButtonPartName) as BarMenuGalleryFilterButton;
        this.ResizablePanel = this.GetTemplateChild(ResizablePanelPartName) as BarMenuGalleryResizablePanel;
    }

    /// <summary>
    /// Returns an automation peer for this control.
    /// </summary>
    /// <returns>
    /// An object that inherits from <see cref="AutomationPeer"/>.
    /// </returns>
    protected override AutomationPeer OnCreateAutomationPeer()
        => new BarMenuGalleryAutomationPeer(this);

    /// <summary>Called when the items source changed.</summary>
    /// <param name="oldValue">The old value of the items source.</param>
    /// <param name="newValue">The new value of the items source.</param>
    protected override void OnItemsSourceChanged(IEnumerable? oldValue, IEnumerable? newValue)
    {
        // The view's current item is moved to the selected item before the base handling, so the
        // selection is not replaced by the view's first item.
        if (newValue is ICollectionView collectionView)
            collectionView.MoveCurrentTo(this.SelectedItem);

        base.OnItemsSourceChanged(oldValue, newValue);

        // Do updates when values change
        if (oldValue != newValue)
        {
            this.UpdateGroupStyle();
            // The filter is removed from the old view before the new one gets it, so a view no
            // longer shown is not left filtered.
            this.UpdateItemsSourceFilter(oldValue, false);
            this.UpdateItemsSourceFilter(newValue, this.IsFiltering);
            this.UpdateIsFilterButtonVisible();
        }
    }

    /// <summary>Prepares a container to display a specified item.</summary>
    /// <param name="element">The container to prepare.</param>
    /// <param name="item">The item that the container will display.</param>
    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
        // Transfer property values
        BarsHelper.TransferPropertyValueToControlChild<BarGalleryItem>(element, BarGalleryItem.UseMenuItemAppearanceProperty, this.UseMenuItemAppearance);

        base.PrepareContainerForItemOverride(element, item);
    }

    /// <summary>Gets or sets the resize mode of the gallery.</summary>
    /// <value>The resize mode. The default value is <see cref="QuaneniaSoftware.Windows.Controls.ControlResizeMode.None"/>.</value>
    public ControlResizeMode ResizeMode
    {
        get => (ControlResizeMode)this.GetValue(ResizeModeProperty);
        set => this.SetValue(ResizeModeProperty, value);
    }

    /// <summary>Gets or sets the selected filter category.</summary>
    /// <value>
    /// The <see cref="String"/> representing the selected filter category.
    /// The default value is <c>null</c>.
    /// </value>
    [Localizability(LocalizationCategory.Title)]
    public string? SelectedFilterCategory
    {
        get => (string?)this.GetValue(SelectedFilterCategoryProperty);
        set => this.SetValue(SelectedFilterCategoryProperty, value);
    }

    /// <summary>Gets the command to select the filter category.</summary>
    /// <value>
    /// The <see cref="ICommand"/> that selects the filter category.
    /// The default value is a reference to a newly constructed command.
    /// </value>
    public ICommand SelectFilterCategoryCommand
        => selectFilterCategoryCommand ?? (selectFilterCategoryCommand = new DelegateCommand<string>(p =>
        {
            // The popup is closed after selecting, since menu items stay open on click.
            this.SelectFilterCategory(p);
            if (filterButton != null)
                filterButton.IsPopupOpen = false;
        }));

    /// <summary>Gets or sets whether to use the menu item appearances.</summary>
    /// <value>
    /// <c>true</c> if the menu item appearances should be used; otherwise, <c>false</c>.
    /// The default value is <c>false</c>.
    /// </value>
    public bool UseMenuItemAppearance
    {
        get => (bool)this.GetValue(UseMenuItemAppearanceProperty);
        set => this.SetValue(UseMenuItemAppearanceProperty, value);
    }

    /// <summary>Gets or sets whether to reserve space for a menu item icon column.</summary>
    /// <value>
    /// <c>true</c> if space should be reserved for a menu item icon column; otherwise, <c>false</c>.
    /// The default value is <c>false</c>.
    /// </value>
    public bool UseMenuItemIndent
    {
        get => (bool)this.GetValue(UseMenuItemIndentProperty);
        set => this.SetValue(UseMenuItemIndentProperty, value);
    }

    /// <summary>
    /// Filter object handed to the collection view; holds the gallery only weakly so a view that
    /// outlives the gallery does not keep it alive, and every item passes once the gallery has been
    /// collected.
    /// </summary>
    private class BarMenuGalleryFilter
    {
        private readonly WeakReference<BarMenuGallery> galleryRef;

        public BarMenuGalleryFilter(BarMenuGallery gallery)
        {
            galleryRef = new WeakReference<BarMenuGallery>(gallery);
        }

        private BarMenuGallery? Gallery
        {
            get
            {
                if (galleryRef.TryGetTarget(out var gallery))
                    return gallery;
                return null;
            }
        }

        /// <summary>
        /// The category is the group name from the first group description only, at level 0; a name
        /// that is not a string, or a view that cannot group, yields null.
        /// </summary>
        internal static string? GetCategory(BarMenuGallery gallery, object item)
        {
            if (gallery.ItemsSource is ICollectionView collectionView && collectionView.CanGroup)
                return collectionView.GroupDescriptions.FirstOrDefault()?.GroupNameFromItem(item, 0, CultureInfo.CurrentCulture) as string;
            else
                return null;
        }

        /// <summary>
        /// Items whose IsGroupVisible property is false are always hidden, whatever category is
        /// selected; the property is looked up by name, so any item type may supply it. An empty or
        /// null selected category, or CanFilter being false, lets every other item through.
        /// </summary>
        public bool OnFilterItem(object item)
        {
            var propertyInfo = item?.GetType().GetProperty("IsGroupVisible");
            if (propertyInfo != null)
            {
                var value = propertyInfo.GetValue(item);
                if (value is bool nvbValue && nvbValue == false)
                    return false;
            }

            var gallery = this.Gallery;

            return gallery is null || 
                !gallery.CanFilter ||
                String.IsNullOrEmpty(gallery.SelectedFilterCategory) ||
                GetCategory(gallery, item!) == gallery.SelectedFilterCategory;
        }
    }
}

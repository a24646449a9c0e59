namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives;

using QuaneniaSoftware.Windows.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

/// <summary>
/// Represents gallery that appears in a menu for invocation and to pick predefined values.
/// </summary>
public abstract class BarMenuGalleryHostBase : BarGalleryBase
{
	/// <summary>
	/// Identifies the <see cref="AboveMenuItems"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty AboveMenuItemsProperty = DependencyProperty.Register(
		nameof(AboveMenuItems),
		typeof(System.Collections.IList),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata((System.Windows.PropertyChangedCallback)null));

	/// <summary>
	/// Identifies the <see cref="AreSurroundingSeparatorsAllowedOnMenu"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty AreSurroundingSeparatorsAllowedOnMenuProperty = DependencyProperty.Register(
		nameof(AreSurroundingSeparatorsAllowedOnMenu),
		typeof(bool),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata(true));

	/// <summary>
	/// Identifies the <see cref="BelowMenuItems"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty BelowMenuItemsProperty = DependencyProperty.Register(
		nameof(BelowMenuItems),
		typeof(System.Collections.IList),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata((System.Windows.PropertyChangedCallback)null));

	/// <summary>
	/// Identifies the <see cref="CanCategorizeOnMenu"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty CanCategorizeOnMenuProperty = DependencyProperty.Register(
		nameof(CanCategorizeOnMenu),
		typeof(bool),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata(true));

	/// <summary>
	/// Identifies the <see cref="CanFilterOnMenu"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty CanFilterOnMenuProperty = DependencyProperty.Register(
		nameof(CanFilterOnMenu),
		typeof(bool),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata(false));

	/// <summary>
	/// Identifies the <see cref="CategoryHeaderTemplate"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty CategoryHeaderTemplateProperty = DependencyProperty.Register(
		nameof(CategoryHeaderTemplate),
		typeof(DataTemplate),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata((System.Windows.PropertyChangedCallback)null));

	/// <summary>
	/// Identifies the <see cref="HasCategoryHeadersOnMenu"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty HasCategoryHeadersOnMenuProperty = DependencyProperty.Register(
		nameof(HasCategoryHeadersOnMenu),
		typeof(bool),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata(true));

	/// <summary>
	/// Identifies the <see cref="InvocationFocusBehavior"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty InvocationFocusBehaviorProperty = BarControlService.InvocationFocusBehaviorProperty.AddOwner(typeof(BarMenuGalleryHostBase));

	/// <summary>
	/// Identifies the <see cref="MaxMenuColumnCount"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty MaxMenuColumnCountProperty = DependencyProperty.Register(
		nameof(MaxMenuColumnCount),
		typeof(int),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata(int.MaxValue),
		obj => obj.ValidateInt32IsGreaterThanOrEqual(1));

	/// <summary>
	/// Identifies the <see cref="MaxMenuGalleryHeight"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty MaxMenuGalleryHeightProperty = DependencyProperty.Register(
		nameof(MaxMenuGalleryHeight),
		typeof(double),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata(1000d),
		ValidationHelper.ValidateDoubleIsPositive);

	/// <summary>
	/// Identifies the <see cref="MenuResizeMode"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty MenuResizeModeProperty = DependencyProperty.Register(
		nameof(MenuResizeMode),
		typeof(ControlResizeMode),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata(ControlResizeMode.None));

	/// <summary>
	/// Identifies the <see cref="MinMenuColumnCount"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty MinMenuColumnCountProperty = DependencyProperty.Register(
		nameof(MinMenuColumnCount),
		typeof(int),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata(1),
		obj => obj.ValidateInt32IsGreaterThanOrEqual(1));

	/// <summary>
	/// Identifies the <see cref="PopupOpeningCommand"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty PopupOpeningCommandProperty = DependencyProperty.Register(
		nameof(PopupOpeningCommand),
		typeof(ICommand),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata((System.Windows.PropertyChangedCallback)null));

	/// <summary>
	/// Identifies the <see cref="SelectedFilterCategory"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty SelectedFilterCategoryProperty = DependencyProperty.Register(
		nameof(SelectedFilterCategory),
		typeof(string),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Journal));

	/// <summary>
	/// Identifies the <see cref="UseMenuItemAppearance"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty UseMenuItemAppearanceProperty = DependencyProperty.Register(
		nameof(UseMenuItemAppearance),
		typeof(bool),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata(false));

	/// <summary>
	/// Identifies the <see cref="UseMenuItemIndent"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty UseMenuItemIndentProperty = DependencyProperty.Register(
		nameof(UseMenuItemIndent),
		typeof(bool),
		typeof(BarMenuGalleryHostBase),
		new FrameworkPropertyMetadata(false));

	/// <summary>
	/// Built on first read and reused until DataContext or the template selector changes.
	/// </summary>
	private System.Collections.IEnumerable? menuItemsSource;

	/// <summary>
	/// The item container template selector in effect when the cached source was built.
	/// </summary>
	private ItemContainerTemplateSelector? menuItemsSourceSelector;

	/// <summary>
	/// The DataContext in effect when the cached source was built.
	/// </summary>
	private object? menuItemsSourceDataContext;

	/// <summary>
	/// Initializes a new instance of the <see cref="BarMenuGalleryHostBase"/> class.
	/// </summary>
	protected BarMenuGalleryHostBase()
	{
		// Each instance gets its own collections, since a collection given as the dependency
		// property default would be shared by every instance.
		this.AboveMenuItems = new ObservableCollection<object>();
		this.BelowMenuItems = new ObservableCollection<object>();
	}

	/// <summary>
	/// Gets whether the <see cref="BarMenuGalleryHostBase.DataContext"/> is used for MVVM.
	/// </summary>
	private bool IsDataContextUsedForMvvm => BarControlService.GetItemContainerTemplateSelector(this)
		?.CreateItemsControlContainer(this, this.DataContext) != null;

	/// <summary>
	/// Gets the items source to use for the menu.
	/// </summary>
	internal System.Collections.IEnumerable MenuItemsSource
	{
		// The result is a composite of the above items, then the gallery or the DataContext, then
		// the below items, in that order.
		get
		{
			var selector = BarControlService.GetItemContainerTemplateSelector(this);
			if (this.menuItemsSource == null
				|| !ReferenceEquals(selector, this.menuItemsSourceSelector)
				|| !ReferenceEquals(this.DataContext, this.menuItemsSourceDataContext))
			{
				object? itemsControl = null;

				// When the item container template selector can build a container from the
				// DataContext, the DataContext itself goes on the menu and no gallery is built
				// here.
				if (!this.IsDataContextUsedForMvvm)
				{
					var menuGallery = new BarMenuGallery();
					if (menuGallery != null)
					{
						// Bindings
						menuGallery.BindToProperty(
							BarMenuGallery.AreSurroundingSeparatorsAllowedProperty,
							this,
							BarMenuGalleryHostBase.AreSurroundingSeparatorsAllowedOnMenuProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarGalleryBase.BetweenPreviewDelayProperty,
							this,
							BarGalleryBase.BetweenPreviewDelayProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.CanCategorizeProperty,
							this,
							BarMenuGalleryHostBase.CanCategorizeOnMenuProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.CanFilterProperty,
							this,
							BarMenuGalleryHostBase.CanFilterOnMenuProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.CategoryHeaderTemplateProperty,
							this,
							BarMenuGalleryHostBase.CategoryHeaderTemplateProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarGalleryBase.CommandProperty,
							this,
							BarGalleryBase.CommandProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.HasCategoryHeadersProperty,
							this,
							BarMenuGalleryHostBase.HasCategoryHeadersOnMenuProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarGalleryBase.InitialPreviewDelayProperty,
							this,
							BarGalleryBase.InitialPreviewDelayProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarGalleryBase.IsSelectionSupportedProperty,
							this,
							BarGalleryBase.IsSelectionSupportedProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.ItemContainerStyleProperty,
							this,
							BarMenuGallery.ItemContainerStyleProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.ItemContainerStyleSelectorProperty,
							this,
							BarMenuGallery.ItemContainerStyleSelectorProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarGalleryBase.ItemSpacingProperty,
							this,
							BarGalleryBase.ItemSpacingProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.ItemTemplateProperty,
							this,
							BarMenuGallery.ItemTemplateProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.ItemTemplateSelectorProperty,
							this,
							BarMenuGallery.ItemTemplateSelectorProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.MaxColumnCountProperty,
							this,
							BarMenuGalleryHostBase.MaxMenuColumnCountProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.MaxHeightProperty,
							this,
							BarMenuGalleryHostBase.MaxMenuGalleryHeightProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.MinColumnCountProperty,
							this,
							BarMenuGalleryHostBase.MinMenuColumnCountProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.ResizeModeProperty,
							this,
							BarMenuGalleryHostBase.MenuResizeModeProperty,
							BindingMode.OneWay);
						// Filter category and selected item are two-way so choices made inside the
						// opened menu flow back to this control; every other binding only pushes
						// values from this control into the menu gallery.
						menuGallery.BindToProperty(
							BarMenuGallery.SelectedFilterCategoryProperty,
							this,
							BarMenuGalleryHostBase.SelectedFilterCategoryProperty,
							BindingMode.TwoWay);
						menuGallery.BindToProperty(
							BarMenuGallery.SelectedItemProperty,
							this,
							BarMenuGallery.SelectedItemProperty,
							BindingMode.TwoWay);
						menuGallery.BindToProperty(
							BarGalleryBase.StaysOpenOnClickProperty,
							this,
							BarGalleryBase.StaysOpenOnClickProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarGalleryBase.UseAccentedItemBorderProperty,
							this,
							BarGalleryBase.UseAccentedItemBorderProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.UseMenuItemAppearanceProperty,
							this,
							BarMenuGalleryHostBase.UseMenuItemAppearanceProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(
							BarMenuGallery.UseMenuItemIndentProperty,
							this,
							BarMenuGalleryHostBase.UseMenuItemIndentProperty,
							BindingMode.OneWay);
						
						// Only a combo box passes its own items panel through to the menu gallery.
						if (this is BarComboBox)
						{
							menuGallery.BindToProperty(ItemsControl.ItemsPanelProperty, this, ItemsControl.ItemsPanelProperty, BindingMode.OneWay);
						}
						
						menuGallery.BindToProperty(System.Windows.Controls.VirtualizingPanel.IsVirtualizingProperty,
							this,
							System.Windows.Controls.VirtualizingPanel.IsVirtualizingProperty,
							BindingMode.OneWay);
						menuGallery.BindToProperty(System.Windows.Controls.VirtualizingPanel.VirtualizationModeProperty,
							this,
							System.Windows.Controls.VirtualizingPanel.VirtualizationModeProperty,
							BindingMode.OneWay);
						// The items source binding is made after the other bindings, so the
						// gallery already has its templates, styles and virtualization settings
						// when items arrive.
						menuGallery.BindToProperty(
							ItemsControl.ItemsSourceProperty,
							this,
							ItemsControl.ItemsSourceProperty,
							BindingMode.OneWay);

						itemsControl = menuGallery;
					}
				}
				else
				{
					itemsControl = this.DataContext;
				}
				
				var compositeCollection = new System.Windows.Data.CompositeCollection();

				// An above or below list is added whenever it exists, so items added to it later
				// still appear.
				if (this.AboveMenuItems != null)
					compositeCollection.Add(new System.Windows.Data.CollectionContainer() { Collection = this.AboveMenuItems });

				if (itemsControl != null)
					compositeCollection.Add(itemsControl);

				if (this.BelowMenuItems != null)
					compositeCollection.Add(new System.Windows.Data.CollectionContainer() { Collection = this.BelowMenuItems });

				this.menuItemsSource = compositeCollection;
				this.menuItemsSourceSelector = selector;
				this.menuItemsSourceDataContext = this.DataContext;
			}

			return this.menuItemsSource;
		}
	}

	/// <summary>
	/// Gets or sets the observable collection of items that appear before the drop-down gallery items.
	/// </summary>
	public System.Collections.IList? AboveMenuItems
	{
		get => (System.Collections.IList?)this.GetValue(BarMenuGalleryHostBase.AboveMenuItemsProperty);
		set => this.SetValue(BarMenuGalleryHostBase.AboveMenuItemsProperty, value);
	}

	/// <summary>
	/// Gets or sets whether separators are allowed directly on the menu above and below items.
	/// </summary>
	public bool AreSurroundingSeparatorsAllowedOnMenu
	{
		get => (bool)this.GetValue(BarMenuGalleryHostBase.AreSurroundingSeparatorsAllowedOnMenuProperty);
		set => this.SetValue(BarMenuGalleryHostBase.AreSurroundingSeparatorsAllowedOnMenuProperty, value);
	}

	/// <summary>
	/// Gets or sets the observable collection of items that appear after the drop-down gallery items.
	/// </summary>
	public System.Collections.IList? BelowMenuItems
	{
		get => (System.Collections.IList?)this.GetValue(BarMenuGalleryHostBase.BelowMenuItemsProperty);
		set => this.SetValue(BarMenuGalleryHostBase.BelowMenuItemsProperty, value);
	}

	/// <summary>
	/// Gets or sets whether the menu allows items to be grouped into categories.
	/// </summary>
	public bool CanCategorizeOnMenu
	{
		get => (bool)this.GetValue(BarMenuGalleryHostBase.CanCategorizeOnMenuProperty);
		set => this.SetValue(BarMenuGalleryHostBase.CanCategorizeOnMenuProperty, value);
	}

	/// <summary>
	/// Gets or sets whether the menu allows items to be filtered.
	/// </summary>
	public bool CanFilterOnMenu
	{
		get => (bool)this.GetValue(BarMenuGalleryHostBase.CanFilterOnMenuProperty);
		set => this.SetValue(BarMenuGalleryHostBase.CanFilterOnMenuProperty, value);
	}

	/// <summary>
	/// Gets or sets the template used to visually display the content of each menu category header.
	/// </summary>
	public DataTemplate? CategoryHeaderTemplate
	{
		get => (DataTemplate?)this.GetValue(BarMenuGalleryHostBase.CategoryHeaderTemplateProperty);
		set => this.SetValue(BarMenuGalleryHostBase.CategoryHeaderTemplateProperty, value);
	}

	/// <summary>
	/// Gets or sets whether menu category headers are enabled.
	/// </summary>
	public bool HasCategoryHeadersOnMenu
	{
		get => (bool)this.GetValue(BarMenuGalleryHostBase.HasCategoryHeadersOnMenuProperty);
		set => this.SetValue(BarMenuGalleryHostBase.HasCategoryHeadersOnMenuProperty, value);
	}

	/// <summary>
	/// Gets or sets the behavior to use when invoking the item.
	/// </summary>
	public InvocationFocusBehavior InvocationFocusBehavior
	{
		get => (InvocationFocusBehavior)this.GetValue(BarMenuGalleryHostBase.InvocationFocusBehaviorProperty);
		set => this.SetValue(BarMenuGalleryHostBase.InvocationFocusBehaviorProperty, value);
	}

	/// <summary>
	/// Gets or sets the maximum number of columns in the menu.
	/// </summary>
	public int MaxMenuColumnCount
	{
		get => (int)this.GetValue(BarMenuGalleryHostBase.MaxMenuColumnCountProperty);
		set => this.SetValue(BarMenuGalleryHostBase.MaxMenuColumnCountProperty, value);
	}

	/// <summary>
	/// Gets or sets the maximum height of the gallery within the menu.
	/// </summary>
	public int MaxMenuGalleryHeight
	{
		// The stored value is a double but this property exposes an int, so a fractional height
		// set through the dependency property is truncated when read, for example 250.7 reads as
		// 250.
		get => (int)(double)this.GetValue(BarMenuGalleryHostBase.MaxMenuGalleryHeightProperty);
		set => this.SetValue(BarMenuGalleryHostBase.MaxMenuGalleryHeightProperty, (double)value);
	}

	/// <summary>
	/// Gets or sets the resize mode to use for the menu.
	/// </summary>
	public ControlResizeMode MenuResizeMode
	{
		get => (ControlResizeMode)this.GetValue(BarMenuGalleryHostBase.MenuResizeModeProperty);
		set => this.SetValue(BarMenuGalleryHostBase.MenuResizeModeProperty, value);
	}

	/// <summary>
	/// Gets or sets the minimum number of columns in the menu.
	/// </summary>
	public int MinMenuColumnCount
	{
		get => (int)this.GetValue(BarMenuGalleryHostBase.MinMenuColumnCountProperty);
		set => this.SetValue(BarMenuGalleryHostBase.MinMenuColumnCountProperty, value);
	}

	/// <summary>
	/// Gets or sets an <see cref="ICommand"/> to take action before the menu is opened.
	/// </summary>
	public ICommand? PopupOpeningCommand
	{
		get => (ICommand?)this.GetValue(BarMenuGalleryHostBase.PopupOpeningCommandProperty);
		set => this.SetValue(BarMenuGalleryHostBase.PopupOpeningCommandProperty, value);
	}

	/// <summary>
	/// Gets or sets the current filter category.
	/// </summary>
	[System.Windows.Localizability(System.Windows.LocalizationCategory.Title)]
	public string? SelectedFilterCategory
	{
		get => (string?)this.GetValue(BarMenuGalleryHostBase.SelectedFilterCategoryProperty);
		set => this.SetValue(BarMenuGalleryHostBase.SelectedFilterCategoryProperty, value);
	}

	/// <summary>
	/// Gets or sets whether to use the themed menu item appearance instead of the generic gallery item appearance.
	/// </summary>
	public bool UseMenuItemAppearance
	{
		get => (bool)this.GetValue(BarMenuGalleryHostBase.UseMenuItemAppearanceProperty);
		set => this.SetValue(BarMenuGalleryHostBase.UseMenuItemAppearanceProperty, value);
	}

	/// <summary>
	/// Gets or sets whether to use the gutter indent from the themed menu item appearance to indent gallery items.
	/// </summary>
	public bool UseMenuItemIndent
	{
		get => (bool)this.GetValue(BarMenuGalleryHostBase.UseMenuItemIndentProperty);
		set => this.SetValue(BarMenuGalleryHostBase.UseMenuItemIndentProperty, value);
	}
}

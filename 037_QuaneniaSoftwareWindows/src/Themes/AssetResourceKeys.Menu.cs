/*
 * Supplies WPF resource keys through static properties, each a ComponentResourceKey whose
 * TypeInTargetAssembly is AssetResourceKeys and whose ResourceId is the property's own name, taken
 * from nameof. Every getter uses null-coalescing assignment, so the first read builds the key and
 * stores it in the matching lower-camel-case field, and later reads return that stored object.
 * Those fields are the only state, and any property can be read first, at any time. A key carries
 * no value itself. A lookup returns whatever entry is stored under an equal key, which WPF looks
 * for in the theme resources of the assembly that holds AssetResourceKeys.
 */
namespace QuaneniaSoftware.Windows.Themes
{
    using System.Runtime.CompilerServices;
    using System.Windows;

    public static partial class AssetResourceKeys
    {
        // Properties
        public static ResourceKey ListItemForegroundSelectedHoverBrushKey => listItemForegroundSelectedHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemForegroundSelectedHoverBrushKey));

        /// <summary>
        /// The ResourceId here is the string "ListItemForegroundSelectedNormalBrushKey", fixed by
        /// nameof at compile time. Renaming the property therefore renames the key, and an entry
        /// registered under the old literal string would no longer match it.
        /// </summary>
        public static ResourceKey ListItemForegroundSelectedNormalBrushKey => listItemForegroundSelectedNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemForegroundSelectedNormalBrushKey));

        /// <summary>
        /// When the field is null, ??= constructs a key, writes it to the field and yields it.
        /// Otherwise it yields the field unchanged. On one thread, the ComponentResourceKey
        /// constructor therefore runs at most once for this field.
        /// </summary>
        public static ResourceKey ListItemInnerBorderDisabledBrushKey => listItemInnerBorderDisabledBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemInnerBorderDisabledBrushKey));

        /// <summary>
        /// Two threads reading this getter at the same moment can both see null, both build a key,
        /// and each return its own instance, while the field keeps the last write. Lookups still
        /// match because ComponentResourceKey equality compares TypeInTargetAssembly and ResourceId
        /// rather than object identity.
        /// </summary>
        public static ResourceKey ListItemInnerBorderHoverBrushKey => listItemInnerBorderHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemInnerBorderHoverBrushKey));

        public static ResourceKey ListItemInnerBorderNormalBrushKey => listItemInnerBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemInnerBorderNormalBrushKey));

        /// <summary>
        /// The Thickness suffix is only part of the id string, and the key enforces no value type.
        /// A lookup returns whatever object the dictionary holds under this key, so a consumer that
        /// needs a Thickness depends on that entry supplying one.
        /// </summary>
        public static ResourceKey ListItemInnerBorderNormalThicknessKey => listItemInnerBorderNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemInnerBorderNormalThicknessKey));

        /// <summary>
        /// This key differs from the next property only in its ResourceId,
        /// "ListItemInnerBorderSelectedFocusedBrushKey" versus
        /// "ListItemInnerBorderSelectedHoverBrushKey". With the type argument shared by every key,
        /// the property name alone keeps resources apart, and nameof within one class makes each id
        /// distinct.
        /// </summary>
        public static ResourceKey ListItemInnerBorderSelectedFocusedBrushKey => listItemInnerBorderSelectedFocusedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemInnerBorderSelectedFocusedBrushKey));

        public static ResourceKey ListItemInnerBorderSelectedHoverBrushKey => listItemInnerBorderSelectedHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemInnerBorderSelectedHoverBrushKey));

        public static ResourceKey ListItemInnerBorderSelectedNormalBrushKey => listItemInnerBorderSelectedNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemInnerBorderSelectedNormalBrushKey));

        /// <summary>
        /// Passing typeof(AssetResourceKeys) fixes which assembly WPF searches, because
        /// ComponentResourceKey reports the assembly of that type. Moving this class to another
        /// assembly would move where the matching resource has to be defined.
        /// </summary>
        public static ResourceKey ListItemMarginNormalThicknessKey => listItemMarginNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemMarginNormalThicknessKey));

        public static ResourceKey ListPaddingNormalThicknessKey => listPaddingNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListPaddingNormalThicknessKey));

        /// <summary>
        /// Reading ListRowBackgroundNormalBrushKey and then this property fills two separate
        /// fields. Reading one property never creates or touches another property's key.
        /// </summary>
        public static ResourceKey ListRowAlternateBackgroundNormalBrushKey => listRowAlternateBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListRowAlternateBackgroundNormalBrushKey));

        public static ResourceKey ListRowBackgroundNormalBrushKey => listRowBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListRowBackgroundNormalBrushKey));

        /// <summary>
        /// Worked case: the first read finds the field null and stores a key with ResourceId
        /// "ListToggleButtonExpanderGlyphBackgroundCheckedBrushKey". A second read on the same
        /// thread returns that same object, so ReferenceEquals on the two results is true.
        /// </summary>
        public static ResourceKey ListToggleButtonExpanderGlyphBackgroundCheckedBrushKey => listToggleButtonExpanderGlyphBackgroundCheckedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListToggleButtonExpanderGlyphBackgroundCheckedBrushKey));

        public static ResourceKey ListToggleButtonExpanderGlyphBackgroundHoverBrushKey => listToggleButtonExpanderGlyphBackgroundHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListToggleButtonExpanderGlyphBackgroundHoverBrushKey));

        public static ResourceKey ListToggleButtonExpanderGlyphBackgroundNormalBrushKey => listToggleButtonExpanderGlyphBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListToggleButtonExpanderGlyphBackgroundNormalBrushKey));

        public static ResourceKey ListTreeLineBackgroundNormalBrushKey => listTreeLineBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListTreeLineBackgroundNormalBrushKey));

        /// <summary>
        /// Despite the Double suffix, nothing here parses or checks a number. The key only names
        /// the entry, and the size comes from whichever dictionary defines it.
        /// </summary>
        public static ResourceKey MediumFontSizeDoubleKey => mediumFontSizeDoubleKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MediumFontSizeDoubleKey));

        public static ResourceKey MediumLargeFontSizeDoubleKey => mediumLargeFontSizeDoubleKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MediumLargeFontSizeDoubleKey));

        /// <summary>
        /// The declared type is ResourceKey, the WPF base class, so callers can hand the result
        /// straight to FindResource, SetResourceReference or a DynamicResource lookup without a
        /// cast.
        /// </summary>
        public static ResourceKey MenuBackgroundNormalBrushKey => menuBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuBackgroundNormalBrushKey));

        public static ResourceKey MenuBorderNormalBrushKey => menuBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuBorderNormalBrushKey));

        public static ResourceKey MenuEditBackgroundHoverBrushKey => menuEditBackgroundHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuEditBackgroundHoverBrushKey));

        public static ResourceKey MenuEditBackgroundNormalBrushKey => menuEditBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuEditBackgroundNormalBrushKey));

        public static ResourceKey MenuForegroundNormalBrushKey => menuForegroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuForegroundNormalBrushKey));

        public static ResourceKey MenuHeadingBackgroundNormalBrushKey => menuHeadingBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuHeadingBackgroundNormalBrushKey));

        public static ResourceKey MenuHeadingPaddingNormalThicknessKey => menuHeadingPaddingNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuHeadingPaddingNormalThicknessKey));

        /// <summary>
        /// Each key holds only a Type reference and a string, so caching costs one small object per
        /// property that has been read. Properties that are never read allocate nothing.
        /// </summary>
        public static ResourceKey MenuItemBackgroundDisabledBrushKey => menuItemBackgroundDisabledBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemBackgroundDisabledBrushKey));

        public static ResourceKey MenuItemBackgroundHighlightedBrushKey => menuItemBackgroundHighlightedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemBackgroundHighlightedBrushKey));

        public static ResourceKey MenuItemBackgroundNormalBrushKey => menuItemBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemBackgroundNormalBrushKey));

        public static ResourceKey MenuItemBackgroundSelectedBrushKey => menuItemBackgroundSelectedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemBackgroundSelectedBrushKey));

        public static ResourceKey MenuItemBorderDisabledBrushKey => menuItemBorderDisabledBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemBorderDisabledBrushKey));

        public static ResourceKey MenuItemBorderHighlightedBrushKey => menuItemBorderHighlightedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemBorderHighlightedBrushKey));

        public static ResourceKey MenuItemBorderNormalBrushKey => menuItemBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemBorderNormalBrushKey));

        /// <summary>
        /// The CornerRadius suffix, like the others, is text inside the id. Changing the kind of
        /// value stored under this key means changing the dictionary entry, not this getter.
        /// </summary>
        public static ResourceKey MenuItemBorderNormalCornerRadiusKey => menuItemBorderNormalCornerRadiusKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemBorderNormalCornerRadiusKey));

        public static ResourceKey MenuItemBorderNormalThicknessKey => menuItemBorderNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemBorderNormalThicknessKey));

        public static ResourceKey MenuItemBorderSelectedBrushKey => menuItemBorderSelectedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemBorderSelectedBrushKey));

        public static ResourceKey MenuItemDescriptionForegroundHighlightedBrushKey => menuItemDescriptionForegroundHighlightedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemDescriptionForegroundHighlightedBrushKey));

        public static ResourceKey MenuItemDescriptionForegroundNormalBrushKey => menuItemDescriptionForegroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemDescriptionForegroundNormalBrushKey));

        public static ResourceKey MenuItemForegroundDisabledBrushKey => menuItemForegroundDisabledBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemForegroundDisabledBrushKey));

        public static ResourceKey MenuItemForegroundHighlightedBrushKey => menuItemForegroundHighlightedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemForegroundHighlightedBrushKey));

        public static ResourceKey MenuItemForegroundNormalBrushKey => menuItemForegroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemForegroundNormalBrushKey));

        public static ResourceKey MenuItemGlyphBackgroundNormalBrushKey => menuItemGlyphBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemGlyphBackgroundNormalBrushKey));

        public static ResourceKey MenuItemGlyphBorderNormalBrushKey => menuItemGlyphBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemGlyphBorderNormalBrushKey));

        public static ResourceKey MenuItemGlyphBorderNormalCornerRadiusKey => menuItemGlyphBorderNormalCornerRadiusKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemGlyphBorderNormalCornerRadiusKey));

        public static ResourceKey MenuItemGlyphBorderNormalThicknessKey => menuItemGlyphBorderNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemGlyphBorderNormalThicknessKey));

        public static ResourceKey MenuItemIconColumnBackgroundNormalBrushKey => menuItemIconColumnBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemIconColumnBackgroundNormalBrushKey));

        public static ResourceKey MenuItemIconColumnBorderNormalBrushKey => menuItemIconColumnBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemIconColumnBorderNormalBrushKey));

        public static ResourceKey MenuItemIconColumnBorderNormalThicknessKey => menuItemIconColumnBorderNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemIconColumnBorderNormalThicknessKey));

        /// <summary>
        /// This getter never performs the resource lookup and so never fails for a missing
        /// resource. It only builds or returns the key, and any failure to resolve it shows up
        /// where WPF searches for the resource.
        /// </summary>
        public static ResourceKey MenuItemIconColumnWidthDoubleKey => menuItemIconColumnWidthDoubleKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemIconColumnWidthDoubleKey));

        public static ResourceKey MenuItemInnerBorderDisabledBrushKey => menuItemInnerBorderDisabledBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemInnerBorderDisabledBrushKey));

        public static ResourceKey MenuItemInnerBorderHighlightedBrushKey => menuItemInnerBorderHighlightedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemInnerBorderHighlightedBrushKey));

        public static ResourceKey MenuItemInnerBorderNormalBrushKey => menuItemInnerBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemInnerBorderNormalBrushKey));

        public static ResourceKey MenuItemInnerBorderNormalThicknessKey => menuItemInnerBorderNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemInnerBorderNormalThicknessKey));

        public static ResourceKey MenuItemLargeIconColumnWidthDoubleKey => menuItemLargeIconColumnWidthDoubleKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemLargeIconColumnWidthDoubleKey));

        public static ResourceKey MenuItemPaddingNormalThicknessKey => menuItemPaddingNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemPaddingNormalThicknessKey));

        /// <summary>
        /// ComponentResourceKey hashes on the same type-and-id pair it compares. A freshly built
        /// instance and the cached one therefore land in the same dictionary slot and find the same
        /// entry.
        /// </summary>
        public static ResourceKey MenuItemPopupColumnWidthDoubleKey => menuItemPopupColumnWidthDoubleKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemPopupColumnWidthDoubleKey));

        public static ResourceKey MenuItemPopupGlyphBackgroundNormalBrushKey => menuItemPopupGlyphBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuItemPopupGlyphBackgroundNormalBrushKey));

        public static ResourceKey MenuPaddingNormalThicknessKey => menuPaddingNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuPaddingNormalThicknessKey));

        /// <summary>
        /// Reading this from a static initializer of another class, a constructor or XAML markup
        /// yields an equal key in every case. The value depends only on the class type and the
        /// fixed name, never on when it is first read.
        /// </summary>
        public static ResourceKey MenuPopupAnchorBackgroundOpenedBrushKey => menuPopupAnchorBackgroundOpenedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuPopupAnchorBackgroundOpenedBrushKey));

        public static ResourceKey MenuPopupBackgroundNormalBrushKey => menuPopupBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuPopupBackgroundNormalBrushKey));

        public static ResourceKey MenuPopupBorderNormalBrushKey => menuPopupBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuPopupBorderNormalBrushKey));

        public static ResourceKey MenuPopupBorderNormalCornerRadiusKey => menuPopupBorderNormalCornerRadiusKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuPopupBorderNormalCornerRadiusKey));

        public static ResourceKey MenuPopupInnerBorderNormalBrushKey => menuPopupInnerBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuPopupInnerBorderNormalBrushKey));

        public static ResourceKey MenuPopupPaddingNormalThicknessKey => menuPopupPaddingNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuPopupPaddingNormalThicknessKey));

        /// <summary>
        /// The id "MenuSeparatorBackgroundNormalBrushKey" is independent of the next property's
        /// "MenuSeparatorMarginNormalThicknessKey". A shared prefix has no meaning to WPF; only the
        /// whole string and the type decide equality.
        /// </summary>
        public static ResourceKey MenuSeparatorBackgroundNormalBrushKey => menuSeparatorBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuSeparatorBackgroundNormalBrushKey));

        public static ResourceKey MenuSeparatorMarginNormalThicknessKey => menuSeparatorMarginNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(MenuSeparatorMarginNormalThicknessKey));

        /// <summary>
        /// Id comparison is ordinal and case-sensitive. A resource registered as
        /// "navigationBarSplitterBackgroundNormalBrushKey", differing only in the first letter,
        /// would be a different key and would not be found through this property.
        /// </summary>
        public static ResourceKey NavigationBarSplitterBackgroundNormalBrushKey => navigationBarSplitterBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(NavigationBarSplitterBackgroundNormalBrushKey));

        public static ResourceKey NavigationPaneHeaderBackgroundHoverBrushKey => navigationPaneHeaderBackgroundHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(NavigationPaneHeaderBackgroundHoverBrushKey));

        public static ResourceKey NavigationPaneHeaderBackgroundSelectedHoverBrushKey => navigationPaneHeaderBackgroundSelectedHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(NavigationPaneHeaderBackgroundSelectedHoverBrushKey));

        public static ResourceKey NavigationPaneHeaderBackgroundSelectedNormalBrushKey => navigationPaneHeaderBackgroundSelectedNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(NavigationPaneHeaderBackgroundSelectedNormalBrushKey));

        public static ResourceKey NavigationPaneHeaderBorderHoverBrushKey => navigationPaneHeaderBorderHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(NavigationPaneHeaderBorderHoverBrushKey));

        /// <summary>
        /// Each property pairs with its own field. If a new property reused another's field,
        /// whichever getter ran first would store its key there, and both properties would then
        /// return that one key with a single ResourceId.
        /// </summary>
        public static ResourceKey NavigationPaneHeaderBorderSelectedHoverBrushKey => navigationPaneHeaderBorderSelectedHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(NavigationPaneHeaderBorderSelectedHoverBrushKey));
    }
}

/*
 * Exposes lazily created ComponentResourceKey values, with names ending in Brush, Thickness,
 * CornerRadius or Boolean, for looking up theme resources. Each property checks its backing field
 * and, on the first read, builds a key from typeof(AssetResourceKeys) and a ResourceId string
 * spelled like the property name. It stores that key and returns the stored instance on every
 * later read. The properties share no state with each other and need no call order.
 * ComponentResourceKey compares by type and ResourceId, so a key read here matches any dictionary
 * entry declared with the same pair.
 */
namespace QuaneniaSoftware.Windows.Themes
{
    using System.Windows;

    /// <summary>
    /// Provides a location for <see cref="ResourceKey"/> instances.
    /// </summary>
    public static partial class AssetResourceKeys
    {
        /// <summary>
        /// Built on the first get, then cached. Before that read the backing field is null, and
        /// afterwards it holds the one key returned to every caller.
        /// </summary>
        public static ResourceKey RibbonGroupForegroundNormalBrushKey
        {
            get
            {
                // The null check is the only guard. Two threads reading at the same moment may
                // each build a key, and the last store wins, but both keys are equal by type and
                // ResourceId, so lookups still match.
                if (ribbonGroupForegroundNormalBrushKey == null)
                    ribbonGroupForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonGroupForegroundNormalBrushKey");

                return ribbonGroupForegroundNormalBrushKey;
            }
        }

        /// <summary>
        /// The ResourceId literal is what dictionaries match on, not the property name. Renaming
        /// the property alone keeps lookups working, while editing the string orphans every entry
        /// keyed with the old text.
        /// </summary>
        public static ResourceKey RibbonGroupPopupGlyphBackgroundNormalBrushKey
        {
            get
            {
                if (ribbonGroupPopupGlyphBackgroundNormalBrushKey == null)
                    ribbonGroupPopupGlyphBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonGroupPopupGlyphBackgroundNormalBrushKey");

                return ribbonGroupPopupGlyphBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// typeof(AssetResourceKeys) ties the key to this class's assembly, which is where WPF
        /// searches the theme dictionaries when the key is used from another assembly.
        /// </summary>
        public static ResourceKey RibbonGroupSeparatorBackgroundNormalBrushKey
        {
            get
            {
                if (ribbonGroupSeparatorBackgroundNormalBrushKey == null)
                    ribbonGroupSeparatorBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonGroupSeparatorBackgroundNormalBrushKey");

                return ribbonGroupSeparatorBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// The key carries no value type. Whatever a dictionary stores under
        /// "RibbonGroupSeparatorMarginNormalThicknessKey" comes back as an object, and a caller
        /// casting it to Thickness fails if a different type was stored.
        /// </summary>
        public static ResourceKey RibbonGroupSeparatorMarginNormalThicknessKey
        {
            get
            {
                if (ribbonGroupSeparatorMarginNormalThicknessKey == null)
                    ribbonGroupSeparatorMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonGroupSeparatorMarginNormalThicknessKey");

                return ribbonGroupSeparatorMarginNormalThicknessKey;
            }
        }

        /// <summary>
        /// Returned as the ResourceKey base type, so it can be passed straight to FindResource,
        /// TryFindResource or SetResourceReference without a cast.
        /// </summary>
        public static ResourceKey RibbonSeparatorBackgroundNormalBrushKey
        {
            get
            {
                if (ribbonSeparatorBackgroundNormalBrushKey == null)
                    ribbonSeparatorBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonSeparatorBackgroundNormalBrushKey");

                return ribbonSeparatorBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// ResourceId matching is exact and case-sensitive. A dictionary entry keyed
        /// "ribbonTabControlBackgroundNormalBrushKey" with a lower-case r would not be found
        /// through this key.
        /// </summary>
        public static ResourceKey RibbonTabControlBackgroundNormalBrushKey
        {
            get
            {
                if (ribbonTabControlBackgroundNormalBrushKey == null)
                    ribbonTabControlBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonTabControlBackgroundNormalBrushKey");

                return ribbonTabControlBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// Nothing shown ever sets the backing field back to null. Once built, this key stays the
        /// same object for the life of the process.
        /// </summary>
        public static ResourceKey RibbonTabControlBorderNormalBrushKey
        {
            get
            {
                if (ribbonTabControlBorderNormalBrushKey == null)
                    ribbonTabControlBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonTabControlBorderNormalBrushKey");

                return ribbonTabControlBorderNormalBrushKey;
            }
        }

        /// <summary>
        /// If no dictionary in scope holds an entry for this key, FindResource throws
        /// ResourceReferenceKeyNotFoundException, TryFindResource returns null, and a
        /// DynamicResource reference leaves the property at its default.
        /// </summary>
        public static ResourceKey RibbonTabControlBorderNormalThicknessKey
        {
            get
            {
                if (ribbonTabControlBorderNormalThicknessKey == null)
                    ribbonTabControlBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonTabControlBorderNormalThicknessKey");

                return ribbonTabControlBorderNormalThicknessKey;
            }
        }

        /// <summary>
        /// Example trace: the first read finds the field null, builds the key with ResourceId
        /// "RibbonTabItemBackgroundHoverBrushKey", stores it and returns it. The second read skips
        /// the if and returns that same instance.
        /// </summary>
        public static ResourceKey RibbonTabItemBackgroundHoverBrushKey
        {
            get
            {
                if (ribbonTabItemBackgroundHoverBrushKey == null)
                    ribbonTabItemBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonTabItemBackgroundHoverBrushKey");

                return ribbonTabItemBackgroundHoverBrushKey;
            }
        }

        /// <summary>
        /// Usable from XAML through x:Static on this property, both as an x:Key in a dictionary and
        /// inside a DynamicResource reference, so markup and code share the one definition.
        /// </summary>
        public static ResourceKey RibbonTabItemBorderSelectedBrushKey
        {
            get
            {
                if (ribbonTabItemBorderSelectedBrushKey == null)
                    ribbonTabItemBorderSelectedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonTabItemBorderSelectedBrushKey");

                return ribbonTabItemBorderSelectedBrushKey;
            }
        }

        /// <summary>
        /// Equality and hash code both come from the type and ResourceId pair. That lets the key
        /// sit in a ResourceDictionary's hashed lookup alongside string and Type keys.
        /// </summary>
        public static ResourceKey RibbonTabItemForegroundHoverBrushKey
        {
            get
            {
                if (ribbonTabItemForegroundHoverBrushKey == null)
                    ribbonTabItemForegroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonTabItemForegroundHoverBrushKey");

                return ribbonTabItemForegroundHoverBrushKey;
            }
        }

        /// <summary>
        /// Independent of the hover key above. The two differ only in their ResourceId strings, and
        /// that difference alone keeps their dictionary entries apart.
        /// </summary>
        public static ResourceKey RibbonTabItemForegroundNormalBrushKey
        {
            get
            {
                if (ribbonTabItemForegroundNormalBrushKey == null)
                    ribbonTabItemForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonTabItemForegroundNormalBrushKey");

                return ribbonTabItemForegroundNormalBrushKey;
            }
        }

        /// <summary>
        /// Same lazy pattern. A key built elsewhere with new
        /// ComponentResourceKey(typeof(AssetResourceKeys),
        /// "RibbonTabSeparatorBackgroundNormalBrushKey") equals this one, even though it is a
        /// different object.
        /// </summary>
        public static ResourceKey RibbonTabSeparatorBackgroundNormalBrushKey
        {
            get
            {
                if (ribbonTabSeparatorBackgroundNormalBrushKey == null)
                    ribbonTabSeparatorBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonTabSeparatorBackgroundNormalBrushKey");

                return ribbonTabSeparatorBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// The getter has no side effect beyond filling its own backing field, so it may be read at
        /// any time, including during template or dictionary loading.
        /// </summary>
        public static ResourceKey RibbonToolBarTrayBackgroundNormalBrushKey
        {
            get
            {
                if (ribbonToolBarTrayBackgroundNormalBrushKey == null)
                    ribbonToolBarTrayBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonToolBarTrayBackgroundNormalBrushKey");

                return ribbonToolBarTrayBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// Changing typeof(AssetResourceKeys) to another type would make the key unequal to entries
        /// declared with this class, even with an identical ResourceId string.
        /// </summary>
        public static ResourceKey RibbonToolBarTrayBorderNormalBrushKey
        {
            get
            {
                if (ribbonToolBarTrayBorderNormalBrushKey == null)
                    ribbonToolBarTrayBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonToolBarTrayBorderNormalBrushKey");

                return ribbonToolBarTrayBorderNormalBrushKey;
            }
        }

        /// <summary>
        /// First of the ScrollBar keys. Like the rest, it only names a slot; the brush itself comes
        /// from whichever dictionary defines an entry for this key.
        /// </summary>
        public static ResourceKey ScrollBarButtonBorderDisabledBrushKey
        {
            get
            {
                if (scrollBarButtonBorderDisabledBrushKey == null)
                    scrollBarButtonBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonBorderDisabledBrushKey");

                return scrollBarButtonBorderDisabledBrushKey;
            }
        }

        /// <summary>
        /// The ResourceId includes the "Key" suffix, so dictionary entries must use the full
        /// "ScrollBarButtonBorderHoverBrushKey" text, not a trimmed form.
        /// </summary>
        public static ResourceKey ScrollBarButtonBorderHoverBrushKey
        {
            get
            {
                if (scrollBarButtonBorderHoverBrushKey == null)
                    scrollBarButtonBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonBorderHoverBrushKey");

                return scrollBarButtonBorderHoverBrushKey;
            }
        }

        /// <summary>
        /// Reading the property costs one null test after the first call, so templates may read it
        /// repeatedly without building new keys.
        /// </summary>
        public static ResourceKey ScrollBarButtonBorderNormalBrushKey
        {
            get
            {
                if (scrollBarButtonBorderNormalBrushKey == null)
                    scrollBarButtonBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonBorderNormalBrushKey");

                return scrollBarButtonBorderNormalBrushKey;
            }
        }

        /// <summary>
        /// The stored value is expected to be usable where a CornerRadius is needed. The key itself
        /// enforces no type, so a mismatch shows up only when the resolved value is applied.
        /// </summary>
        public static ResourceKey ScrollBarButtonBorderNormalCornerRadiusKey
        {
            get
            {
                if (scrollBarButtonBorderNormalCornerRadiusKey == null)
                    scrollBarButtonBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonBorderNormalCornerRadiusKey");

                return scrollBarButtonBorderNormalCornerRadiusKey;
            }
        }

        /// <summary>
        /// A value resolved through this key may replace a BorderThickness. If the key is missing,
        /// a dynamic reference keeps the control's existing thickness.
        /// </summary>
        public static ResourceKey ScrollBarButtonBorderNormalThicknessKey
        {
            get
            {
                if (scrollBarButtonBorderNormalThicknessKey == null)
                    scrollBarButtonBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonBorderNormalThicknessKey");

                return scrollBarButtonBorderNormalThicknessKey;
            }
        }

        /// <summary>
        /// Keys are built per property, never in bulk, so reading this one does not create any of
        /// the other keys.
        /// </summary>
        public static ResourceKey ScrollBarButtonBorderPressedBrushKey
        {
            get
            {
                if (scrollBarButtonBorderPressedBrushKey == null)
                    scrollBarButtonBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonBorderPressedBrushKey");

                return scrollBarButtonBorderPressedBrushKey;
            }
        }

        /// <summary>
        /// The cached instance is shared by every caller. ComponentResourceKey exposes no setters
        /// for its type or ResourceId, so sharing it cannot change what other callers look up.
        /// </summary>
        public static ResourceKey ScrollBarButtonGlyphBackgroundDisabledBrushKey
        {
            get
            {
                if (scrollBarButtonGlyphBackgroundDisabledBrushKey == null)
                    scrollBarButtonGlyphBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonGlyphBackgroundDisabledBrushKey");

                return scrollBarButtonGlyphBackgroundDisabledBrushKey;
            }
        }

        /// <summary>
        /// A key with the same pair created in XAML through {ComponentResourceKey
        /// TypeInTargetAssembly=..., ResourceId=ScrollBarButtonGlyphBackgroundHoverBrushKey}
        /// resolves to the same entry as this property.
        /// </summary>
        public static ResourceKey ScrollBarButtonGlyphBackgroundHoverBrushKey
        {
            get
            {
                if (scrollBarButtonGlyphBackgroundHoverBrushKey == null)
                    scrollBarButtonGlyphBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonGlyphBackgroundHoverBrushKey");

                return scrollBarButtonGlyphBackgroundHoverBrushKey;
            }
        }

        /// <summary>
        /// Example: two reads return the same reference, so ReferenceEquals is true, and Equals
        /// with a freshly built key holding the same pair is also true.
        /// </summary>
        public static ResourceKey ScrollBarButtonGlyphBackgroundNormalBrushKey
        {
            get
            {
                if (scrollBarButtonGlyphBackgroundNormalBrushKey == null)
                    scrollBarButtonGlyphBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonGlyphBackgroundNormalBrushKey");

                return scrollBarButtonGlyphBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// The cache keeps no link to any dictionary. Switching or merging theme dictionaries
        /// changes which value this key resolves to, not the key.
        /// </summary>
        public static ResourceKey ScrollBarButtonGlyphBackgroundPressedBrushKey
        {
            get
            {
                if (scrollBarButtonGlyphBackgroundPressedBrushKey == null)
                    scrollBarButtonGlyphBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonGlyphBackgroundPressedBrushKey");

                return scrollBarButtonGlyphBackgroundPressedBrushKey;
            }
        }

        /// <summary>
        /// Horizontal and vertical variants are separate keys with separate ResourceIds, so a theme
        /// may give them different values or the same one.
        /// </summary>
        public static ResourceKey ScrollBarButtonHorizontalBackgroundDisabledBrushKey
        {
            get
            {
                if (scrollBarButtonHorizontalBackgroundDisabledBrushKey == null)
                    scrollBarButtonHorizontalBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonHorizontalBackgroundDisabledBrushKey");

                return scrollBarButtonHorizontalBackgroundDisabledBrushKey;
            }
        }

        /// <summary>
        /// The literal must stay in step with dictionary entries. A typo in either place only shows
        /// as a failed lookup at run time, never as a build error.
        /// </summary>
        public static ResourceKey ScrollBarButtonHorizontalBackgroundHoverBrushKey
        {
            get
            {
                if (scrollBarButtonHorizontalBackgroundHoverBrushKey == null)
                    scrollBarButtonHorizontalBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonHorizontalBackgroundHoverBrushKey");

                return scrollBarButtonHorizontalBackgroundHoverBrushKey;
            }
        }

        /// <summary>
        /// The first read happens whenever code or markup first touches the property, so the time
        /// of construction depends on the caller, not on class loading.
        /// </summary>
        public static ResourceKey ScrollBarButtonHorizontalBackgroundNormalBrushKey
        {
            get
            {
                if (scrollBarButtonHorizontalBackgroundNormalBrushKey == null)
                    scrollBarButtonHorizontalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonHorizontalBackgroundNormalBrushKey");

                return scrollBarButtonHorizontalBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// Equal keys produce equal hash codes, so a dictionary entry added under a key built
        /// separately is still found through this cached instance.
        /// </summary>
        public static ResourceKey ScrollBarButtonHorizontalBackgroundPressedBrushKey
        {
            get
            {
                if (scrollBarButtonHorizontalBackgroundPressedBrushKey == null)
                    scrollBarButtonHorizontalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonHorizontalBackgroundPressedBrushKey");

                return scrollBarButtonHorizontalBackgroundPressedBrushKey;
            }
        }

        /// <summary>
        /// Backing field starts as null, which is the only state that triggers construction. Any
        /// non-null value is returned as is.
        /// </summary>
        public static ResourceKey ScrollBarButtonInnerBorderDisabledBrushKey
        {
            get
            {
                if (scrollBarButtonInnerBorderDisabledBrushKey == null)
                    scrollBarButtonInnerBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonInnerBorderDisabledBrushKey");

                return scrollBarButtonInnerBorderDisabledBrushKey;
            }
        }

        /// <summary>
        /// Same pattern as the other inner border keys. Only the ResourceId text distinguishes the
        /// hover state's entry.
        /// </summary>
        public static ResourceKey ScrollBarButtonInnerBorderHoverBrushKey
        {
            get
            {
                if (scrollBarButtonInnerBorderHoverBrushKey == null)
                    scrollBarButtonInnerBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonInnerBorderHoverBrushKey");

                return scrollBarButtonInnerBorderHoverBrushKey;
            }
        }

        /// <summary>
        /// If two dictionaries in scope both define this key, normal WPF lookup order decides which
        /// value wins. The key plays no part in that choice.
        /// </summary>
        public static ResourceKey ScrollBarButtonInnerBorderNormalBrushKey
        {
            get
            {
                if (scrollBarButtonInnerBorderNormalBrushKey == null)
                    scrollBarButtonInnerBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonInnerBorderNormalBrushKey");

                return scrollBarButtonInnerBorderNormalBrushKey;
            }
        }

        /// <summary>
        /// ResourceKey is abstract and this returns the ComponentResourceKey subclass, so callers
        /// needing TypeInTargetAssembly or ResourceId can cast the result.
        /// </summary>
        public static ResourceKey ScrollBarButtonInnerBorderPressedBrushKey
        {
            get
            {
                if (scrollBarButtonInnerBorderPressedBrushKey == null)
                    scrollBarButtonInnerBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonInnerBorderPressedBrushKey");

                return scrollBarButtonInnerBorderPressedBrushKey;
            }
        }

        /// <summary>
        /// The getter never throws for its own part: typeof cannot fail and the ResourceId is a
        /// fixed non-empty literal.
        /// </summary>
        public static ResourceKey ScrollBarButtonVerticalBackgroundDisabledBrushKey
        {
            get
            {
                if (scrollBarButtonVerticalBackgroundDisabledBrushKey == null)
                    scrollBarButtonVerticalBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonVerticalBackgroundDisabledBrushKey");

                return scrollBarButtonVerticalBackgroundDisabledBrushKey;
            }
        }

        /// <summary>
        /// One field per key keeps the first-read cost local to this property, with no lock, table
        /// or reflection involved.
        /// </summary>
        public static ResourceKey ScrollBarButtonVerticalBackgroundHoverBrushKey
        {
            get
            {
                if (scrollBarButtonVerticalBackgroundHoverBrushKey == null)
                    scrollBarButtonVerticalBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonVerticalBackgroundHoverBrushKey");

                return scrollBarButtonVerticalBackgroundHoverBrushKey;
            }
        }

        /// <summary>
        /// Because the Assembly property of the key comes from typeof(AssetResourceKeys), theme
        /// lookup searches that assembly's dictionaries for this entry.
        /// </summary>
        public static ResourceKey ScrollBarButtonVerticalBackgroundNormalBrushKey
        {
            get
            {
                if (scrollBarButtonVerticalBackgroundNormalBrushKey == null)
                    scrollBarButtonVerticalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonVerticalBackgroundNormalBrushKey");

                return scrollBarButtonVerticalBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// Same lazy pattern; the Pressed variant needs its own dictionary entry, since nothing
        /// here falls back to the Normal key when it is missing.
        /// </summary>
        public static ResourceKey ScrollBarButtonVerticalBackgroundPressedBrushKey
        {
            get
            {
                if (scrollBarButtonVerticalBackgroundPressedBrushKey == null)
                    scrollBarButtonVerticalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarButtonVerticalBackgroundPressedBrushKey");

                return scrollBarButtonVerticalBackgroundPressedBrushKey;
            }
        }

        /// <summary>
        /// The key carries no default. If no entry exists, a caller reading a bool must pick its
        /// own fallback, since TryFindResource returns null.
        /// </summary>
        public static ResourceKey ScrollBarHasButtonsBooleanKey
        {
            get
            {
                if (scrollBarHasButtonsBooleanKey == null)
                    scrollBarHasButtonsBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarHasButtonsBooleanKey");

                return scrollBarHasButtonsBooleanKey;
            }
        }

        /// <summary>
        /// A value stored under this key is resolved by lookup, not copied here. Replacing the
        /// dictionary entry changes what later lookups return.
        /// </summary>
        public static ResourceKey ScrollBarHorizontalBackgroundDisabledBrushKey
        {
            get
            {
                if (scrollBarHorizontalBackgroundDisabledBrushKey == null)
                    scrollBarHorizontalBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarHorizontalBackgroundDisabledBrushKey");

                return scrollBarHorizontalBackgroundDisabledBrushKey;
            }
        }

        /// <summary>
        /// Example: FindResource(ScrollBarHorizontalBackgroundNormalBrushKey) on an element walks
        /// the element tree, application and theme dictionaries, comparing each key by type and
        /// ResourceId.
        /// </summary>
        public static ResourceKey ScrollBarHorizontalBackgroundNormalBrushKey
        {
            get
            {
                if (scrollBarHorizontalBackgroundNormalBrushKey == null)
                    scrollBarHorizontalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarHorizontalBackgroundNormalBrushKey");

                return scrollBarHorizontalBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// The Pressed and Normal horizontal background keys differ only in ResourceId, so each
        /// needs its own entry for a theme to style both.
        /// </summary>
        public static ResourceKey ScrollBarHorizontalBackgroundPressedBrushKey
        {
            get
            {
                if (scrollBarHorizontalBackgroundPressedBrushKey == null)
                    scrollBarHorizontalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarHorizontalBackgroundPressedBrushKey");

                return scrollBarHorizontalBackgroundPressedBrushKey;
            }
        }

        /// <summary>
        /// The value stored under this key is expected to be usable as a Thickness. Each key only
        /// names a slot and holds no value of its own.
        /// </summary>
        public static ResourceKey ScrollBarHorizontalPaddingNormalThicknessKey
        {
            get
            {
                if (scrollBarHorizontalPaddingNormalThicknessKey == null)
                    scrollBarHorizontalPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarHorizontalPaddingNormalThicknessKey");

                return scrollBarHorizontalPaddingNormalThicknessKey;
            }
        }

        /// <summary>
        /// The key is typed only as ResourceKey. A dictionary entry of the wrong type under it is
        /// accepted when the dictionary loads and fails only where the value is used.
        /// </summary>
        public static ResourceKey ScrollBarIsTransparencyModeEnabledBooleanKey
        {
            get
            {
                if (scrollBarIsTransparencyModeEnabledBooleanKey == null)
                    scrollBarIsTransparencyModeEnabledBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarIsTransparencyModeEnabledBooleanKey");

                return scrollBarIsTransparencyModeEnabledBooleanKey;
            }
        }

        /// <summary>
        /// Read once or many times, the returned reference stays the same after the first read,
        /// unless two threads raced on that first read.
        /// </summary>
        public static ResourceKey ScrollBarThumbBorderHoverBrushKey
        {
            get
            {
                if (scrollBarThumbBorderHoverBrushKey == null)
                    scrollBarThumbBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbBorderHoverBrushKey");

                return scrollBarThumbBorderHoverBrushKey;
            }
        }

        /// <summary>
        /// The ResourceId literal duplicates the property name character for character, and every
        /// property in this class follows that same pairing.
        /// </summary>
        public static ResourceKey ScrollBarThumbBorderNormalBrushKey
        {
            get
            {
                if (scrollBarThumbBorderNormalBrushKey == null)
                    scrollBarThumbBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbBorderNormalBrushKey");

                return scrollBarThumbBorderNormalBrushKey;
            }
        }

        /// <summary>
        /// The value resolved through this key is expected to be usable where a CornerRadius is
        /// needed, though the key checks nothing about it.
        /// </summary>
        public static ResourceKey ScrollBarThumbBorderNormalCornerRadiusKey
        {
            get
            {
                if (scrollBarThumbBorderNormalCornerRadiusKey == null)
                    scrollBarThumbBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbBorderNormalCornerRadiusKey");

                return scrollBarThumbBorderNormalCornerRadiusKey;
            }
        }

        /// <summary>
        /// Changing the ResourceId text here without changing the dictionaries makes every lookup
        /// through this key fail, with the failure handling described for FindResource above.
        /// </summary>
        public static ResourceKey ScrollBarThumbBorderNormalThicknessKey
        {
            get
            {
                if (scrollBarThumbBorderNormalThicknessKey == null)
                    scrollBarThumbBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbBorderNormalThicknessKey");

                return scrollBarThumbBorderNormalThicknessKey;
            }
        }

        /// <summary>
        /// Cached after the first read like its siblings. The field is written only inside this
        /// getter.
        /// </summary>
        public static ResourceKey ScrollBarThumbBorderPressedBrushKey
        {
            get
            {
                if (scrollBarThumbBorderPressedBrushKey == null)
                    scrollBarThumbBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbBorderPressedBrushKey");

                return scrollBarThumbBorderPressedBrushKey;
            }
        }

        /// <summary>
        /// Equality ignores the instance, so this cached key and a freshly built copy address the
        /// same dictionary slot.
        /// </summary>
        public static ResourceKey ScrollBarThumbGlyphBackgroundHoverBrushKey
        {
            get
            {
                if (scrollBarThumbGlyphBackgroundHoverBrushKey == null)
                    scrollBarThumbGlyphBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbGlyphBackgroundHoverBrushKey");

                return scrollBarThumbGlyphBackgroundHoverBrushKey;
            }
        }

        /// <summary>
        /// Referencing this through x:Static in a dictionary's x:Key registers the entry under an
        /// equal key, so code reading the property finds it.
        /// </summary>
        public static ResourceKey ScrollBarThumbGlyphBackgroundNormalBrushKey
        {
            get
            {
                if (scrollBarThumbGlyphBackgroundNormalBrushKey == null)
                    scrollBarThumbGlyphBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbGlyphBackgroundNormalBrushKey");

                return scrollBarThumbGlyphBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// Same pattern. Construction allocates one small object, and after that every read returns
        /// the stored reference.
        /// </summary>
        public static ResourceKey ScrollBarThumbGlyphBackgroundPressedBrushKey
        {
            get
            {
                if (scrollBarThumbGlyphBackgroundPressedBrushKey == null)
                    scrollBarThumbGlyphBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbGlyphBackgroundPressedBrushKey");

                return scrollBarThumbGlyphBackgroundPressedBrushKey;
            }
        }

        /// <summary>
        /// The Highlight key is separate from the Background keys, so a theme can supply one
        /// without the other.
        /// </summary>
        public static ResourceKey ScrollBarThumbGlyphHighlightNormalBrushKey
        {
            get
            {
                if (scrollBarThumbGlyphHighlightNormalBrushKey == null)
                    scrollBarThumbGlyphHighlightNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbGlyphHighlightNormalBrushKey");

                return scrollBarThumbGlyphHighlightNormalBrushKey;
            }
        }

        /// <summary>
        /// Lookup through this key may return null when the key is absent. A caller unboxing the
        /// result straight to bool throws in that case, so it needs its own fallback.
        /// </summary>
        public static ResourceKey ScrollBarThumbGlyphUseAlternateGeometryBooleanKey
        {
            get
            {
                if (scrollBarThumbGlyphUseAlternateGeometryBooleanKey == null)
                    scrollBarThumbGlyphUseAlternateGeometryBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbGlyphUseAlternateGeometryBooleanKey");

                return scrollBarThumbGlyphUseAlternateGeometryBooleanKey;
            }
        }

        /// <summary>
        /// The horizontal thumb background keys mirror the vertical ones further down, pairing one
        /// ResourceId with each state.
        /// </summary>
        public static ResourceKey ScrollBarThumbHorizontalBackgroundHoverBrushKey
        {
            get
            {
                if (scrollBarThumbHorizontalBackgroundHoverBrushKey == null)
                    scrollBarThumbHorizontalBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbHorizontalBackgroundHoverBrushKey");

                return scrollBarThumbHorizontalBackgroundHoverBrushKey;
            }
        }

        /// <summary>
        /// The ResourceId keeps its Horizontal wording, and matching depends on the exact string,
        /// so a dictionary entry must repeat it in full.
        /// </summary>
        public static ResourceKey ScrollBarThumbHorizontalBackgroundNormalBrushKey
        {
            get
            {
                if (scrollBarThumbHorizontalBackgroundNormalBrushKey == null)
                    scrollBarThumbHorizontalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbHorizontalBackgroundNormalBrushKey");

                return scrollBarThumbHorizontalBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// Same pattern. No shared table links the Pressed, Hover and Normal keys, so each is
        /// independent.
        /// </summary>
        public static ResourceKey ScrollBarThumbHorizontalBackgroundPressedBrushKey
        {
            get
            {
                if (scrollBarThumbHorizontalBackgroundPressedBrushKey == null)
                    scrollBarThumbHorizontalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbHorizontalBackgroundPressedBrushKey");

                return scrollBarThumbHorizontalBackgroundPressedBrushKey;
            }
        }

        /// <summary>
        /// Thickness keys like this one resolve through the same dictionary lookup as the brush
        /// keys, because the key type is the same.
        /// </summary>
        public static ResourceKey ScrollBarThumbMarginNormalThicknessKey
        {
            get
            {
                if (scrollBarThumbMarginNormalThicknessKey == null)
                    scrollBarThumbMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbMarginNormalThicknessKey");

                return scrollBarThumbMarginNormalThicknessKey;
            }
        }

        /// <summary>
        /// Example: reading this property twice after a theme switch still returns the same key,
        /// and the switch only changes what the key resolves to.
        /// </summary>
        public static ResourceKey ScrollBarThumbVerticalBackgroundHoverBrushKey
        {
            get
            {
                if (scrollBarThumbVerticalBackgroundHoverBrushKey == null)
                    scrollBarThumbVerticalBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbVerticalBackgroundHoverBrushKey");

                return scrollBarThumbVerticalBackgroundHoverBrushKey;
            }
        }

        /// <summary>
        /// Cached key shared across all callers. ComponentResourceKey offers no setters for its
        /// pair, so no caller can change it for the others.
        /// </summary>
        public static ResourceKey ScrollBarThumbVerticalBackgroundNormalBrushKey
        {
            get
            {
                if (scrollBarThumbVerticalBackgroundNormalBrushKey == null)
                    scrollBarThumbVerticalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbVerticalBackgroundNormalBrushKey");

                return scrollBarThumbVerticalBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// Like every getter here, it needs no earlier call and no static setup beyond the field
        /// starting as null.
        /// </summary>
        public static ResourceKey ScrollBarThumbVerticalBackgroundPressedBrushKey
        {
            get
            {
                if (scrollBarThumbVerticalBackgroundPressedBrushKey == null)
                    scrollBarThumbVerticalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarThumbVerticalBackgroundPressedBrushKey");

                return scrollBarThumbVerticalBackgroundPressedBrushKey;
            }
        }

        /// <summary>
        /// Disabled, Normal and Pressed vertical background keys each resolve separately, and no
        /// state falls back to another's entry.
        /// </summary>
        public static ResourceKey ScrollBarVerticalBackgroundDisabledBrushKey
        {
            get
            {
                if (scrollBarVerticalBackgroundDisabledBrushKey == null)
                    scrollBarVerticalBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarVerticalBackgroundDisabledBrushKey");

                return scrollBarVerticalBackgroundDisabledBrushKey;
            }
        }

        /// <summary>
        /// The key compares equal to any ComponentResourceKey with this type and ResourceId, so
        /// entries may be declared in markup or added from code.
        /// </summary>
        public static ResourceKey ScrollBarVerticalBackgroundNormalBrushKey
        {
            get
            {
                if (scrollBarVerticalBackgroundNormalBrushKey == null)
                    scrollBarVerticalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarVerticalBackgroundNormalBrushKey");

                return scrollBarVerticalBackgroundNormalBrushKey;
            }
        }

        /// <summary>
        /// Same lazy pattern. If this property is never read, its key is never created.
        /// </summary>
        public static ResourceKey ScrollBarVerticalBackgroundPressedBrushKey
        {
            get
            {
                if (scrollBarVerticalBackgroundPressedBrushKey == null)
                    scrollBarVerticalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarVerticalBackgroundPressedBrushKey");

                return scrollBarVerticalBackgroundPressedBrushKey;
            }
        }

        /// <summary>
        /// Paired with the horizontal padding key by name only. The two ResourceIds differ, so they
        /// address different dictionary slots.
        /// </summary>
        public static ResourceKey ScrollBarVerticalPaddingNormalThicknessKey
        {
            get
            {
                if (scrollBarVerticalPaddingNormalThicknessKey == null)
                    scrollBarVerticalPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollBarVerticalPaddingNormalThicknessKey");

                return scrollBarVerticalPaddingNormalThicknessKey;
            }
        }

        /// <summary>
        /// First of the ScrollViewer keys. It follows the same first-read construction and caching
        /// as the keys above.
        /// </summary>
        public static ResourceKey ScrollViewerMarginNormalThicknessKey
        {
            get
            {
                if (scrollViewerMarginNormalThicknessKey == null)
                    scrollViewerMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollViewerMarginNormalThicknessKey");

                return scrollViewerMarginNormalThicknessKey;
            }
        }

        /// <summary>
        /// Last key in this part. Its ResourceId must match the dictionary entry exactly, and the
        /// key resolves only while a dictionary in scope defines it.
        /// </summary>
        public static ResourceKey ScrollViewerSpacerBackgroundNormalBrushKey
        {
            get
            {
                if (scrollViewerSpacerBackgroundNormalBrushKey == null)
                    scrollViewerSpacerBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ScrollViewerSpacerBackgroundNormalBrushKey");

                return scrollViewerSpacerBackgroundNormalBrushKey;
            }
        }
    }
}

/*
 * Provides a fixed set of static theme resource keys. Each key is built once, on first read, and
 * then reused from its cached field. Every property pairs typeof(AssetResourceKeys) with its own
 * name as the resource id, so each key names one resource entry tied to the assembly that holds
 * this class. Dictionaries store values under these keys and consumers look values up through the
 * same properties, so a value is found only when both sides use an equal key. No property takes
 * input or reads any state besides its own backing field, so the keys can be read in any order.
 */
using System.Windows;

namespace QuaneniaSoftware.Windows.Themes
{
  public static partial class AssetResourceKeys
  {
    /// <summary>
    /// On first read, extraSmallFontSizeDoubleKey is null, so ??= builds a ComponentResourceKey
    /// with TypeInTargetAssembly set to AssetResourceKeys and ResourceId set to
    /// "ExtraSmallFontSizeDoubleKey", stores it in the field and returns it. Every later read finds
    /// the field set and returns that same object without allocating again.
    /// </summary>
    public static ResourceKey ExtraSmallFontSizeDoubleKey
      => extraSmallFontSizeDoubleKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ExtraSmallFontSizeDoubleKey));

    /// <summary>
    /// nameof ties the resource id to the property name, so renaming this property also changes the
    /// id. Dictionaries keyed through the property pick up the new id, but any markup that spells
    /// out the old ResourceId string would stop matching.
    /// </summary>
    public static ResourceKey GridSplitterBackgroundNormalBrushKey
      => gridSplitterBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(GridSplitterBackgroundNormalBrushKey));

    /// <summary>
    /// Two threads reading an unset field at the same moment may each build a key, and one store
    /// overwrites the other. Lookups still match, because ComponentResourceKey compares by target
    /// type and resource id rather than by reference.
    /// </summary>
    public static ResourceKey GripperBackgroundNormalBrushKey
      => gripperBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(GripperBackgroundNormalBrushKey));

    /// <summary>
    /// The property has only a getter, so callers cannot replace a key. The getter writes its field
    /// only while the field is null.
    /// </summary>
    public static ResourceKey GripperForegroundNormalBrushKey
      => gripperForegroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(GripperForegroundNormalBrushKey));

    /// <summary>
    /// Background, foreground and highlight are three distinct ids for the gripper, so giving them
    /// one shared value means storing that value under each key separately.
    /// </summary>
    public static ResourceKey GripperHighlightNormalBrushKey
      => gripperHighlightNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(GripperHighlightNormalBrushKey));

    public static ResourceKey GroupBoxBorderNormalBrushKey
      => groupBoxBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(GroupBoxBorderNormalBrushKey));

    /// <summary>
    /// A key carries no value type. Whether the entry under GroupBoxBorderNormalThicknessKey is
    /// really a Thickness depends only on what the dictionary stores, and a mismatch shows up only
    /// when something tries to use the resource.
    /// </summary>
    public static ResourceKey GroupBoxBorderNormalThicknessKey
      => groupBoxBorderNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(GroupBoxBorderNormalThicknessKey));

    public static ResourceKey GroupBoxForegroundNormalBrushKey
      => groupBoxForegroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(GroupBoxForegroundNormalBrushKey));

    public static ResourceKey GroupBoxHighlightNormalBrushKey
      => groupBoxHighlightNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(GroupBoxHighlightNormalBrushKey));

    /// <summary>
    /// Hover and Normal are separate ids here, so each state's brush is a separate dictionary entry
    /// under its own key.
    /// </summary>
    public static ResourceKey HyperlinkForegroundHoverBrushKey
      => hyperlinkForegroundHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(HyperlinkForegroundHoverBrushKey));

    public static ResourceKey HyperlinkForegroundNormalBrushKey
      => hyperlinkForegroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(HyperlinkForegroundNormalBrushKey));

    /// <summary>
    /// The four InfoBar background keys differ only in the word before Brush. Because each id is
    /// the full property name, each severity resolves to its own entry and none of them shadows
    /// another.
    /// </summary>
    public static ResourceKey InfoBarBackgroundErrorBrushKey
      => infoBarBackgroundErrorBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(InfoBarBackgroundErrorBrushKey));

    public static ResourceKey InfoBarBackgroundInformationBrushKey
      => infoBarBackgroundInformationBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(InfoBarBackgroundInformationBrushKey));

    public static ResourceKey InfoBarBackgroundSuccessBrushKey
      => infoBarBackgroundSuccessBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(InfoBarBackgroundSuccessBrushKey));

    public static ResourceKey InfoBarBackgroundWarningBrushKey
      => infoBarBackgroundWarningBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(InfoBarBackgroundWarningBrushKey));

    /// <summary>
    /// Like the brush keys, the InfoBar shape and sizing keys all use AssetResourceKeys as the
    /// target type. Their values can therefore come from theme resources in the same assembly.
    /// </summary>
    public static ResourceKey InfoBarBorderNormalCornerRadiusKey
      => infoBarBorderNormalCornerRadiusKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(InfoBarBorderNormalCornerRadiusKey));

    public static ResourceKey InfoBarBorderNormalThicknessKey
      => infoBarBorderNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(InfoBarBorderNormalThicknessKey));

    /// <summary>
    /// A key built here and a separately constructed new
    /// ComponentResourceKey(typeof(AssetResourceKeys), "InfoBarCloseButtonLengthDoubleKey") compare
    /// equal. Code that builds the key directly still finds the same resource, provided the string
    /// matches exactly.
    /// </summary>
    public static ResourceKey InfoBarCloseButtonLengthDoubleKey
      => infoBarCloseButtonLengthDoubleKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(InfoBarCloseButtonLengthDoubleKey));

    public static ResourceKey InfoBarIconLengthDoubleKey
      => infoBarIconLengthDoubleKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(InfoBarIconLengthDoubleKey));

    public static ResourceKey InfoBarPaddingNormalThicknessKey
      => infoBarPaddingNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(InfoBarPaddingNormalThicknessKey));

    /// <summary>
    /// The return type is ResourceKey rather than ComponentResourceKey, so callers work only with
    /// the base type and cannot depend on anything specific to ComponentResourceKey.
    /// </summary>
    public static ResourceKey IntelliPromptToolTipBackgroundNormalBrushKey
      => intelliPromptToolTipBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(IntelliPromptToolTipBackgroundNormalBrushKey));

    public static ResourceKey IntelliPromptToolTipBorderNormalBrushKey
      => intelliPromptToolTipBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(IntelliPromptToolTipBorderNormalBrushKey));

    public static ResourceKey IntelliPromptToolTipForegroundNormalBrushKey
      => intelliPromptToolTipForegroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(IntelliPromptToolTipForegroundNormalBrushKey));

    /// <summary>
    /// Keys are exposed as getter properties rather than initialized fields, so no key object
    /// exists until something first asks for it, and unused keys are never allocated.
    /// </summary>
    public static ResourceKey KeyTipBackgroundNormalBrushKey
      => keyTipBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(KeyTipBackgroundNormalBrushKey));

    public static ResourceKey KeyTipBorderNormalBrushKey
      => keyTipBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(KeyTipBorderNormalBrushKey));

    public static ResourceKey KeyTipBorderNormalCornerRadiusKey
      => keyTipBorderNormalCornerRadiusKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(KeyTipBorderNormalCornerRadiusKey));

    public static ResourceKey KeyTipBorderNormalThicknessKey
      => keyTipBorderNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(KeyTipBorderNormalThicknessKey));

    public static ResourceKey KeyTipForegroundNormalBrushKey
      => keyTipForegroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(KeyTipForegroundNormalBrushKey));

    public static ResourceKey KeyTipPaddingNormalThicknessKey
      => keyTipPaddingNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(KeyTipPaddingNormalThicknessKey));

    /// <summary>
    /// The resource id "LargeFontSizeDoubleKey" is compared with ordinary string equality, which is
    /// case-sensitive. A string-based reference must therefore match this casing exactly.
    /// </summary>
    public static ResourceKey LargeFontSizeDoubleKey
      => largeFontSizeDoubleKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(LargeFontSizeDoubleKey));

    /// <summary>
    /// The five LegacyRibbon keys share a name prefix, but nothing in code groups them, and each
    /// one is an independent id with its own cached field.
    /// </summary>
    public static ResourceKey LegacyRibbonBackgroundNormalBrushKey
      => legacyRibbonBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(LegacyRibbonBackgroundNormalBrushKey));

    public static ResourceKey LegacyRibbonTabControlBackgroundNormalBrushKey
      => legacyRibbonTabControlBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(LegacyRibbonTabControlBackgroundNormalBrushKey));

    public static ResourceKey LegacyRibbonTabControlBorderNormalBrushKey
      => legacyRibbonTabControlBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(LegacyRibbonTabControlBorderNormalBrushKey));

    public static ResourceKey LegacyRibbonToolBarTrayBackgroundNormalBrushKey
      => legacyRibbonToolBarTrayBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(LegacyRibbonToolBarTrayBackgroundNormalBrushKey));

    public static ResourceKey LegacyRibbonToolBarTrayBorderNormalBrushKey
      => legacyRibbonToolBarTrayBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(LegacyRibbonToolBarTrayBorderNormalBrushKey));

    /// <summary>
    /// Disabled and Normal are separate ids. A dictionary that defines only one of them has no
    /// value for lookups of the other key.
    /// </summary>
    public static ResourceKey ListBackgroundDisabledBrushKey
      => listBackgroundDisabledBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListBackgroundDisabledBrushKey));

    public static ResourceKey ListBackgroundNormalBrushKey
      => listBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListBackgroundNormalBrushKey));

    public static ResourceKey ListBorderDisabledBrushKey
      => listBorderDisabledBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListBorderDisabledBrushKey));

    public static ResourceKey ListBorderNormalBrushKey
      => listBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListBorderNormalBrushKey));

    public static ResourceKey ListBorderNormalThicknessKey
      => listBorderNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListBorderNormalThicknessKey));

    public static ResourceKey ListGridLineBackgroundNormalBrushKey
      => listGridLineBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListGridLineBackgroundNormalBrushKey));

    /// <summary>
    /// The ListHeader background keys cover Disabled, Hover, Normal, Pressed and two Selected
    /// states. Because the full state name is part of each id, Hover and SelectedHover never
    /// collide.
    /// </summary>
    public static ResourceKey ListHeaderBackgroundDisabledBrushKey
      => listHeaderBackgroundDisabledBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBackgroundDisabledBrushKey));

    public static ResourceKey ListHeaderBackgroundHoverBrushKey
      => listHeaderBackgroundHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBackgroundHoverBrushKey));

    public static ResourceKey ListHeaderBackgroundNormalBrushKey
      => listHeaderBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBackgroundNormalBrushKey));

    public static ResourceKey ListHeaderBackgroundPressedBrushKey
      => listHeaderBackgroundPressedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBackgroundPressedBrushKey));

    public static ResourceKey ListHeaderBackgroundSelectedHoverBrushKey
      => listHeaderBackgroundSelectedHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBackgroundSelectedHoverBrushKey));

    public static ResourceKey ListHeaderBackgroundSelectedNormalBrushKey
      => listHeaderBackgroundSelectedNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBackgroundSelectedNormalBrushKey));

    public static ResourceKey ListHeaderBorderDisabledBrushKey
      => listHeaderBorderDisabledBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBorderDisabledBrushKey));

    public static ResourceKey ListHeaderBorderHoverBrushKey
      => listHeaderBorderHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBorderHoverBrushKey));

    public static ResourceKey ListHeaderBorderNormalBrushKey
      => listHeaderBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBorderNormalBrushKey));

    /// <summary>
    /// This Thickness key sits among the header border brush keys only because the properties are
    /// listed in alphabetical order. Declaration order has no effect on lookup or on when a key is
    /// created.
    /// </summary>
    public static ResourceKey ListHeaderBorderNormalThicknessKey
      => listHeaderBorderNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBorderNormalThicknessKey));

    public static ResourceKey ListHeaderBorderPressedBrushKey
      => listHeaderBorderPressedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBorderPressedBrushKey));

    public static ResourceKey ListHeaderBorderSelectedHoverBrushKey
      => listHeaderBorderSelectedHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBorderSelectedHoverBrushKey));

    public static ResourceKey ListHeaderBorderSelectedNormalBrushKey
      => listHeaderBorderSelectedNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderBorderSelectedNormalBrushKey));

    public static ResourceKey ListHeaderForegroundNormalBrushKey
      => listHeaderForegroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderForegroundNormalBrushKey));

    public static ResourceKey ListHeaderGlyphBackgroundNormalBrushKey
      => listHeaderGlyphBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderGlyphBackgroundNormalBrushKey));

    public static ResourceKey ListHeaderGlyphBackgroundPressedBrushKey
      => listHeaderGlyphBackgroundPressedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderGlyphBackgroundPressedBrushKey));

    public static ResourceKey ListHeaderGlyphBorderNormalBrushKey
      => listHeaderGlyphBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListHeaderGlyphBorderNormalBrushKey));

    /// <summary>
    /// ListIsGlassEnabledBooleanKey is the only key in this list whose name ends in Boolean. Like
    /// the others, it is only an id, and the true or false value lives in whatever dictionary
    /// defines it.
    /// </summary>
    public static ResourceKey ListIsGlassEnabledBooleanKey
      => listIsGlassEnabledBooleanKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListIsGlassEnabledBooleanKey));

    public static ResourceKey ListItemBackgroundDisabledBrushKey
      => listItemBackgroundDisabledBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBackgroundDisabledBrushKey));

    public static ResourceKey ListItemBackgroundHoverBrushKey
      => listItemBackgroundHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBackgroundHoverBrushKey));

    public static ResourceKey ListItemBackgroundNormalBrushKey
      => listItemBackgroundNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBackgroundNormalBrushKey));

    /// <summary>
    /// SelectedFocused, SelectedHover and SelectedNormal are three separate ids, so the focused and
    /// unfocused selection backgrounds can hold different brushes.
    /// </summary>
    public static ResourceKey ListItemBackgroundSelectedFocusedBrushKey
      => listItemBackgroundSelectedFocusedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBackgroundSelectedFocusedBrushKey));

    public static ResourceKey ListItemBackgroundSelectedHoverBrushKey
      => listItemBackgroundSelectedHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBackgroundSelectedHoverBrushKey));

    public static ResourceKey ListItemBackgroundSelectedNormalBrushKey
      => listItemBackgroundSelectedNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBackgroundSelectedNormalBrushKey));

    public static ResourceKey ListItemBorderDisabledBrushKey
      => listItemBorderDisabledBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBorderDisabledBrushKey));

    public static ResourceKey ListItemBorderHoverBrushKey
      => listItemBorderHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBorderHoverBrushKey));

    public static ResourceKey ListItemBorderNormalBrushKey
      => listItemBorderNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBorderNormalBrushKey));

    /// <summary>
    /// Corner radius and thickness for list items get their own ids next to the border brushes, so
    /// the shape and the colour of the border are looked up independently.
    /// </summary>
    public static ResourceKey ListItemBorderNormalCornerRadiusKey
      => listItemBorderNormalCornerRadiusKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBorderNormalCornerRadiusKey));

    public static ResourceKey ListItemBorderNormalThicknessKey
      => listItemBorderNormalThicknessKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBorderNormalThicknessKey));

    public static ResourceKey ListItemBorderSelectedFocusedBrushKey
      => listItemBorderSelectedFocusedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBorderSelectedFocusedBrushKey));

    public static ResourceKey ListItemBorderSelectedHoverBrushKey
      => listItemBorderSelectedHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBorderSelectedHoverBrushKey));

    public static ResourceKey ListItemBorderSelectedNormalBrushKey
      => listItemBorderSelectedNormalBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemBorderSelectedNormalBrushKey));

    public static ResourceKey ListItemForegroundHoverBrushKey
      => listItemForegroundHoverBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemForegroundHoverBrushKey));

    /// <summary>
    /// Adding a key means writing a new getter and giving it a field of its own, with the same ??=
    /// caching and nameof id. Reusing another property's field would hand out that property's key,
    /// with its resource id.
    /// </summary>
    public static ResourceKey ListItemForegroundSelectedFocusedBrushKey
      => listItemForegroundSelectedFocusedBrushKey ??= new ComponentResourceKey(typeof(AssetResourceKeys), nameof(ListItemForegroundSelectedFocusedBrushKey));
  }
}

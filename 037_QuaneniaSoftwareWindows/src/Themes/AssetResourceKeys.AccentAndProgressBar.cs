/*
 * Supplies lazily created WPF ComponentResourceKey objects for theme values of navigation pane
 * headers, popups, a graded primary accent palette, progress bars, quick access toolbar buttons,
 * rating items and ribbon parts. Each property getter reads its own static backing field. On the
 * first read it builds a ComponentResourceKey from the AssetResourceKeys type and a string id
 * equal to the property's name, stores it, and then returns that stored instance on every later
 * read. No getter touches another getter's field, so the properties share no state and can be read
 * in any order. A returned key is what a resource lookup takes to find a value stored under the
 * same type and id.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Themes
{
  /// <summary>
  /// Provides resource keys for the exposed look-n-feel element styles.
  /// </summary>
  public static partial class AssetResourceKeys
  {
    /// <summary>
    /// The key is built with typeof(AssetResourceKeys) as its target type. WPF uses that type's
    /// assembly to decide which assembly's theme dictionaries a theme-level lookup searches. The
    /// string id is the second half of the key, and throughout this class it matches the property
    /// name exactly.
    /// </summary>
    public static ResourceKey NavigationPaneHeaderBorderSelectedNormalBrushKey
    {
      // The property has only a getter, so callers cannot swap the stored key. The first read
      // allocates one ComponentResourceKey, and later reads allocate nothing.
      get
      {
        // Trace: on the first call the field is null, so a key with ResourceId
        // "NavigationPaneHeaderBorderSelectedNormalBrushKey" is created and stored. On a second
        // call the field is non-null, the assignment is skipped, and the same object flows to the
        // return.
        if (navigationPaneHeaderBorderSelectedNormalBrushKey == null) navigationPaneHeaderBorderSelectedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "NavigationPaneHeaderBorderSelectedNormalBrushKey");
        // Repeated reads return the same reference, so callers may cache the key or compare it by
        // reference within one process and still see one object.
        return navigationPaneHeaderBorderSelectedNormalBrushKey;
      }
    }
    /// <summary>
    /// ComponentResourceKey compares by TypeInTargetAssembly and ResourceId, and its hash combines
    /// both. Any key built elsewhere with typeof(AssetResourceKeys) and
    /// "NavigationPaneHeaderForegroundHoverBrushKey" therefore equals this one as a dictionary key,
    /// even though it is a different instance.
    /// </summary>
    public static ResourceKey NavigationPaneHeaderForegroundHoverBrushKey
    {
      get
      {
        if (navigationPaneHeaderForegroundHoverBrushKey == null) navigationPaneHeaderForegroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "NavigationPaneHeaderForegroundHoverBrushKey");
        return navigationPaneHeaderForegroundHoverBrushKey;
      }
    }
    /// <summary>
    /// The id is a string literal, not nameof. Renaming this property leaves the id unchanged, and
    /// lookups keep working. Editing the literal instead changes which resource is found, so
    /// anything stored or requested under the old id stops matching.
    /// </summary>
    public static ResourceKey NavigationPaneHeaderForegroundNormalBrushKey
    {
      get
      {
        // Only a null field triggers construction, so the key object is created at most once per
        // stored value of the field. Nothing in these getters ever resets a field back to null.
        if (navigationPaneHeaderForegroundNormalBrushKey == null) navigationPaneHeaderForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "NavigationPaneHeaderForegroundNormalBrushKey");
        return navigationPaneHeaderForegroundNormalBrushKey;
      }
    }
    public static ResourceKey NavigationPaneHeaderHighlightHoverBrushKey
    {
      get
      {
        // Adding a key to this set takes three things in step: a static field, a getter that fills
        // it, and an id string. The shown getters keep the id identical to the property name.
        if (navigationPaneHeaderHighlightHoverBrushKey == null) navigationPaneHeaderHighlightHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "NavigationPaneHeaderHighlightHoverBrushKey");
        return navigationPaneHeaderHighlightHoverBrushKey;
      }
    }
    public static ResourceKey NavigationPaneHeaderHighlightSelectedHoverBrushKey
    {
      get
      {
        // Ids are matched exactly and case-sensitively as strings.
        // "NavigationPaneHeaderHighlightSelectedHoverBrushKey" and
        // "NavigationPaneHeaderHighlightSelectedNormalBrushKey" are distinct keys, and a lookup
        // with either one never falls back to the other.
        if (navigationPaneHeaderHighlightSelectedHoverBrushKey == null) navigationPaneHeaderHighlightSelectedHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "NavigationPaneHeaderHighlightSelectedHoverBrushKey");
        return navigationPaneHeaderHighlightSelectedHoverBrushKey;
      }
    }
    public static ResourceKey NavigationPaneHeaderHighlightSelectedNormalBrushKey
    {
      get
      {
        if (navigationPaneHeaderHighlightSelectedNormalBrushKey == null) navigationPaneHeaderHighlightSelectedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "NavigationPaneHeaderHighlightSelectedNormalBrushKey");
        return navigationPaneHeaderHighlightSelectedNormalBrushKey;
      }
    }
    public static ResourceKey NavigationPaneHeaderInnerBorderHoverBrushKey
    {
      get
      {
        // Each property stores its key in its own field. A getter that is never read never
        // allocates, so unused keys cost only a null field.
        if (navigationPaneHeaderInnerBorderHoverBrushKey == null) navigationPaneHeaderInnerBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "NavigationPaneHeaderInnerBorderHoverBrushKey");
        return navigationPaneHeaderInnerBorderHoverBrushKey;
      }
    }
    public static ResourceKey NavigationPaneHeaderInnerBorderSelectedHoverBrushKey
    {
      get
      {
        if (navigationPaneHeaderInnerBorderSelectedHoverBrushKey == null) navigationPaneHeaderInnerBorderSelectedHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "NavigationPaneHeaderInnerBorderSelectedHoverBrushKey");
        return navigationPaneHeaderInnerBorderSelectedHoverBrushKey;
      }
    }
    public static ResourceKey NavigationPaneHeaderInnerBorderSelectedNormalBrushKey
    {
      get
      {
        if (navigationPaneHeaderInnerBorderSelectedNormalBrushKey == null) navigationPaneHeaderInnerBorderSelectedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "NavigationPaneHeaderInnerBorderSelectedNormalBrushKey");
        return navigationPaneHeaderInnerBorderSelectedNormalBrushKey;
      }
    }
    /// <summary>
    /// The ResourceKey says nothing about what kind of value is stored under it. The suffixes
    /// Brush, CornerRadius and Thickness in these popup ids appear only in the strings, and nothing
    /// in this code checks that a matching resource has that type.
    /// </summary>
    public static ResourceKey PopupBackgroundNormalBrushKey
    {
      get
      {
        if (popupBackgroundNormalBrushKey == null) popupBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupBackgroundNormalBrushKey");
        return popupBackgroundNormalBrushKey;
      }
    }
    public static ResourceKey PopupBorderNormalBrushKey
    {
      get
      {
        if (popupBorderNormalBrushKey == null) popupBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupBorderNormalBrushKey");
        return popupBorderNormalBrushKey;
      }
    }
    /// <summary>
    /// Both this key and the popup brush keys use AssetResourceKeys as their target type, so they
    /// differ only in the id string "PopupBorderNormalCornerRadiusKey". The id alone keeps the
    /// values apart.
    /// </summary>
    public static ResourceKey PopupBorderNormalCornerRadiusKey
    {
      get
      {
        if (popupBorderNormalCornerRadiusKey == null) popupBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupBorderNormalCornerRadiusKey");
        return popupBorderNormalCornerRadiusKey;
      }
    }
    public static ResourceKey PopupBorderNormalThicknessKey
    {
      get
      {
        if (popupBorderNormalThicknessKey == null) popupBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupBorderNormalThicknessKey");
        return popupBorderNormalThicknessKey;
      }
    }
    /// <summary>
    /// The PopupGalleryFilter keys come in a Normal and Hover pair for foreground but only a Normal
    /// one for background. A lookup with "PopupGalleryFilterBackgroundHoverBrushKey" matches no key
    /// defined here.
    /// </summary>
    public static ResourceKey PopupGalleryFilterBackgroundNormalBrushKey
    {
      get
      {
        if (popupGalleryFilterBackgroundNormalBrushKey == null) popupGalleryFilterBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupGalleryFilterBackgroundNormalBrushKey");
        return popupGalleryFilterBackgroundNormalBrushKey;
      }
    }
    public static ResourceKey PopupGalleryFilterForegroundHoverBrushKey
    {
      get
      {
        if (popupGalleryFilterForegroundHoverBrushKey == null) popupGalleryFilterForegroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupGalleryFilterForegroundHoverBrushKey");
        return popupGalleryFilterForegroundHoverBrushKey;
      }
    }
    public static ResourceKey PopupGalleryFilterForegroundNormalBrushKey
    {
      get
      {
        if (popupGalleryFilterForegroundNormalBrushKey == null) popupGalleryFilterForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupGalleryFilterForegroundNormalBrushKey");
        return popupGalleryFilterForegroundNormalBrushKey;
      }
    }
    /// <summary>
    /// The four PopupGripper ids share the prefix and the Normal state word and differ only by the
    /// Background, Border, Foreground or Highlight part.
    /// </summary>
    public static ResourceKey PopupGripperBackgroundNormalBrushKey
    {
      get
      {
        if (popupGripperBackgroundNormalBrushKey == null) popupGripperBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupGripperBackgroundNormalBrushKey");
        return popupGripperBackgroundNormalBrushKey;
      }
    }
    public static ResourceKey PopupGripperBorderNormalBrushKey
    {
      get
      {
        if (popupGripperBorderNormalBrushKey == null) popupGripperBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupGripperBorderNormalBrushKey");
        return popupGripperBorderNormalBrushKey;
      }
    }
    public static ResourceKey PopupGripperForegroundNormalBrushKey
    {
      get
      {
        if (popupGripperForegroundNormalBrushKey == null) popupGripperForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupGripperForegroundNormalBrushKey");
        return popupGripperForegroundNormalBrushKey;
      }
    }
    public static ResourceKey PopupGripperHighlightNormalBrushKey
    {
      get
      {
        if (popupGripperHighlightNormalBrushKey == null) popupGripperHighlightNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupGripperHighlightNormalBrushKey");
        return popupGripperHighlightNormalBrushKey;
      }
    }
    /// <summary>
    /// The Double suffix is part of the id text only. A resource found under this key is returned
    /// as whatever object was stored, and any conversion to a number is left to whoever reads it.
    /// </summary>
    public static ResourceKey PopupShadowDirectionDoubleKey
    {
      get
      {
        if (popupShadowDirectionDoubleKey == null) popupShadowDirectionDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupShadowDirectionDoubleKey");
        return popupShadowDirectionDoubleKey;
      }
    }
    /// <summary>
    /// This key and PopupShadowDirectionDoubleKey are independent. Building or reading one never
    /// creates the other, and each has its own field and its own id.
    /// </summary>
    public static ResourceKey PopupShadowElevationInt32Key
    {
      get
      {
        if (popupShadowElevationInt32Key == null) popupShadowElevationInt32Key = new ComponentResourceKey(typeof(AssetResourceKeys), "PopupShadowElevationInt32Key");
        return popupShadowElevationInt32Key;
      }
    }
    /// <summary>
    /// The PrimaryAccentBackground ids form a named series: Lowest, Lower, Low, MidLow, Mid,
    /// MidHigh, High, Higher, Highest. Each is an unrelated key to this code, and no value is
    /// derived from another or ordered here.
    /// </summary>
    public static ResourceKey PrimaryAccentBackgroundHighBrushKey
    {
      get
      {
        if (primaryAccentBackgroundHighBrushKey == null) primaryAccentBackgroundHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentBackgroundHighBrushKey");
        return primaryAccentBackgroundHighBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentBackgroundHigherBrushKey
    {
      get
      {
        if (primaryAccentBackgroundHigherBrushKey == null) primaryAccentBackgroundHigherBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentBackgroundHigherBrushKey");
        return primaryAccentBackgroundHigherBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentBackgroundHighestBrushKey
    {
      get
      {
        if (primaryAccentBackgroundHighestBrushKey == null) primaryAccentBackgroundHighestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentBackgroundHighestBrushKey");
        return primaryAccentBackgroundHighestBrushKey;
      }
    }
    /// <summary>
    /// The getters appear in alphabetical order of id, not in series order, so "Low" comes after
    /// "Highest" in this listing. Neither order affects lookups.
    /// </summary>
    public static ResourceKey PrimaryAccentBackgroundLowBrushKey
    {
      get
      {
        if (primaryAccentBackgroundLowBrushKey == null) primaryAccentBackgroundLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentBackgroundLowBrushKey");
        return primaryAccentBackgroundLowBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentBackgroundLowerBrushKey
    {
      get
      {
        if (primaryAccentBackgroundLowerBrushKey == null) primaryAccentBackgroundLowerBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentBackgroundLowerBrushKey");
        return primaryAccentBackgroundLowerBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentBackgroundLowestBrushKey
    {
      get
      {
        if (primaryAccentBackgroundLowestBrushKey == null) primaryAccentBackgroundLowestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentBackgroundLowestBrushKey");
        return primaryAccentBackgroundLowestBrushKey;
      }
    }
    /// <summary>
    /// A lookup for the middle of the background series must use
    /// "PrimaryAccentBackgroundMidBrushKey" exactly. "PrimaryAccentBackgroundMiddleBrushKey" builds
    /// a different, unequal key.
    /// </summary>
    public static ResourceKey PrimaryAccentBackgroundMidBrushKey
    {
      get
      {
        if (primaryAccentBackgroundMidBrushKey == null) primaryAccentBackgroundMidBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentBackgroundMidBrushKey");
        return primaryAccentBackgroundMidBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentBackgroundMidHighBrushKey
    {
      get
      {
        if (primaryAccentBackgroundMidHighBrushKey == null) primaryAccentBackgroundMidHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentBackgroundMidHighBrushKey");
        return primaryAccentBackgroundMidHighBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentBackgroundMidLowBrushKey
    {
      get
      {
        if (primaryAccentBackgroundMidLowBrushKey == null) primaryAccentBackgroundMidLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentBackgroundMidLowBrushKey");
        return primaryAccentBackgroundMidLowBrushKey;
      }
    }
    /// <summary>
    /// Foreground ids carry a "Normal" state word that the background series lacks. For example,
    /// "PrimaryAccentForegroundHighBrushKey" does not equal the key at 276, whose id is
    /// "PrimaryAccentForegroundHighNormalBrushKey".
    /// </summary>
    public static ResourceKey PrimaryAccentForegroundHigherNormalBrushKey
    {
      get
      {
        if (primaryAccentForegroundHigherNormalBrushKey == null) primaryAccentForegroundHigherNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentForegroundHigherNormalBrushKey");
        return primaryAccentForegroundHigherNormalBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentForegroundHighestNormalBrushKey
    {
      get
      {
        if (primaryAccentForegroundHighestNormalBrushKey == null) primaryAccentForegroundHighestNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentForegroundHighestNormalBrushKey");
        return primaryAccentForegroundHighestNormalBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentForegroundHighNormalBrushKey
    {
      get
      {
        if (primaryAccentForegroundHighNormalBrushKey == null) primaryAccentForegroundHighNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentForegroundHighNormalBrushKey");
        return primaryAccentForegroundHighNormalBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentForegroundLowerNormalBrushKey
    {
      get
      {
        if (primaryAccentForegroundLowerNormalBrushKey == null) primaryAccentForegroundLowerNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentForegroundLowerNormalBrushKey");
        return primaryAccentForegroundLowerNormalBrushKey;
      }
    }
    /// <summary>
    /// The foreground series has the same nine grades as the background series. The two are tied
    /// only by the naming; no code links a foreground key to its background counterpart.
    /// </summary>
    public static ResourceKey PrimaryAccentForegroundLowestNormalBrushKey
    {
      get
      {
        if (primaryAccentForegroundLowestNormalBrushKey == null) primaryAccentForegroundLowestNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentForegroundLowestNormalBrushKey");
        return primaryAccentForegroundLowestNormalBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentForegroundLowNormalBrushKey
    {
      get
      {
        if (primaryAccentForegroundLowNormalBrushKey == null) primaryAccentForegroundLowNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentForegroundLowNormalBrushKey");
        return primaryAccentForegroundLowNormalBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentForegroundMidHighNormalBrushKey
    {
      get
      {
        if (primaryAccentForegroundMidHighNormalBrushKey == null) primaryAccentForegroundMidHighNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentForegroundMidHighNormalBrushKey");
        return primaryAccentForegroundMidHighNormalBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentForegroundMidLowNormalBrushKey
    {
      get
      {
        if (primaryAccentForegroundMidLowNormalBrushKey == null) primaryAccentForegroundMidLowNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentForegroundMidLowNormalBrushKey");
        return primaryAccentForegroundMidLowNormalBrushKey;
      }
    }
    public static ResourceKey PrimaryAccentForegroundMidNormalBrushKey
    {
      get
      {
        if (primaryAccentForegroundMidNormalBrushKey == null) primaryAccentForegroundMidNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentForegroundMidNormalBrushKey");
        return primaryAccentForegroundMidNormalBrushKey;
      }
    }
    /// <summary>
    /// The ProgressBar keys mix brush, thickness, corner radius and boolean ids under one prefix.
    /// Like the rest of the class, each key is created the same way, whatever its suffix.
    /// </summary>
    public static ResourceKey ProgressBarBackgroundNormalBrushKey
    {
      get
      {
        if (progressBarBackgroundNormalBrushKey == null) progressBarBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarBackgroundNormalBrushKey");
        return progressBarBackgroundNormalBrushKey;
      }
    }
    public static ResourceKey ProgressBarBorderNormalBrushKey
    {
      get
      {
        if (progressBarBorderNormalBrushKey == null) progressBarBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarBorderNormalBrushKey");
        return progressBarBorderNormalBrushKey;
      }
    }
    public static ResourceKey ProgressBarBorderNormalCornerRadiusKey
    {
      get
      {
        if (progressBarBorderNormalCornerRadiusKey == null) progressBarBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarBorderNormalCornerRadiusKey");
        return progressBarBorderNormalCornerRadiusKey;
      }
    }
    public static ResourceKey ProgressBarBorderNormalThicknessKey
    {
      get
      {
        if (progressBarBorderNormalThicknessKey == null) progressBarBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarBorderNormalThicknessKey");
        return progressBarBorderNormalThicknessKey;
      }
    }
    /// <summary>
    /// Foreground has three state words here: Error, Normal and Paused. Each is its own key, so
    /// choosing among them is done by whoever requests a key, not by anything in this class.
    /// </summary>
    public static ResourceKey ProgressBarForegroundErrorBrushKey
    {
      get
      {
        if (progressBarForegroundErrorBrushKey == null) progressBarForegroundErrorBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarForegroundErrorBrushKey");
        return progressBarForegroundErrorBrushKey;
      }
    }
    public static ResourceKey ProgressBarForegroundNormalBrushKey
    {
      get
      {
        if (progressBarForegroundNormalBrushKey == null) progressBarForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarForegroundNormalBrushKey");
        return progressBarForegroundNormalBrushKey;
      }
    }
    public static ResourceKey ProgressBarForegroundPausedBrushKey
    {
      get
      {
        if (progressBarForegroundPausedBrushKey == null) progressBarForegroundPausedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarForegroundPausedBrushKey");
        return progressBarForegroundPausedBrushKey;
      }
    }
    /// <summary>
    /// The Highlight keys mirror the Foreground keys' Error, Normal and Paused states one for one,
    /// with matching field names and ids.
    /// </summary>
    public static ResourceKey ProgressBarHighlightErrorBrushKey
    {
      get
      {
        if (progressBarHighlightErrorBrushKey == null) progressBarHighlightErrorBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarHighlightErrorBrushKey");
        return progressBarHighlightErrorBrushKey;
      }
    }
    public static ResourceKey ProgressBarHighlightNormalBrushKey
    {
      get
      {
        if (progressBarHighlightNormalBrushKey == null) progressBarHighlightNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarHighlightNormalBrushKey");
        return progressBarHighlightNormalBrushKey;
      }
    }
    public static ResourceKey ProgressBarHighlightPausedBrushKey
    {
      get
      {
        if (progressBarHighlightPausedBrushKey == null) progressBarHighlightPausedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarHighlightPausedBrushKey");
        return progressBarHighlightPausedBrushKey;
      }
    }
    public static ResourceKey ProgressBarInnerBorderNormalBrushKey
    {
      get
      {
        if (progressBarInnerBorderNormalBrushKey == null) progressBarInnerBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarInnerBorderNormalBrushKey");
        return progressBarInnerBorderNormalBrushKey;
      }
    }
    /// <summary>
    /// Two thickness ids differ only by "Inner": ProgressBarInnerBorderNormalThicknessKey here and
    /// ProgressBarBorderNormalThicknessKey earlier. They are unequal keys and can hold different
    /// values.
    /// </summary>
    public static ResourceKey ProgressBarInnerBorderNormalThicknessKey
    {
      get
      {
        if (progressBarInnerBorderNormalThicknessKey == null) progressBarInnerBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarInnerBorderNormalThicknessKey");
        return progressBarInnerBorderNormalThicknessKey;
      }
    }
    /// <summary>
    /// The Boolean suffix marks the intended stored value only by name. A lookup that finds nothing
    /// under this key is handled by the caller's lookup API, not by this getter.
    /// </summary>
    public static ResourceKey ProgressBarIsContinuousBooleanKey
    {
      get
      {
        if (progressBarIsContinuousBooleanKey == null) progressBarIsContinuousBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarIsContinuousBooleanKey");
        return progressBarIsContinuousBooleanKey;
      }
    }
    public static ResourceKey ProgressBarIsGlassEnabledBooleanKey
    {
      get
      {
        if (progressBarIsGlassEnabledBooleanKey == null) progressBarIsGlassEnabledBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarIsGlassEnabledBooleanKey");
        return progressBarIsGlassEnabledBooleanKey;
      }
    }
    public static ResourceKey ProgressBarPaddingNormalThicknessKey
    {
      get
      {
        if (progressBarPaddingNormalThicknessKey == null) progressBarPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarPaddingNormalThicknessKey");
        return progressBarPaddingNormalThicknessKey;
      }
    }
    /// <summary>
    /// This is the longest id in the class. It must be spelled identically wherever the key is
    /// stored or requested, because ResourceId equality is an exact string comparison.
    /// </summary>
    public static ResourceKey ProgressBarUseHighlightForIndeterminateIndicatorBooleanKey
    {
      get
      {
        if (progressBarUseHighlightForIndeterminateIndicatorBooleanKey == null) progressBarUseHighlightForIndeterminateIndicatorBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ProgressBarUseHighlightForIndeterminateIndicatorBooleanKey");
        return progressBarUseHighlightForIndeterminateIndicatorBooleanKey;
      }
    }
    /// <summary>
    /// The quick access toolbar pair holds a minimum height and a minimum width under separate ids,
    /// differing only in "Height" versus "Width".
    /// </summary>
    public static ResourceKey QuickAccessToolBarButtonMinHeightNormalDoubleKey
    {
      get
      {
        if (quickAccessToolBarButtonMinHeightNormalDoubleKey == null) quickAccessToolBarButtonMinHeightNormalDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "QuickAccessToolBarButtonMinHeightNormalDoubleKey");
        return quickAccessToolBarButtonMinHeightNormalDoubleKey;
      }
    }
    public static ResourceKey QuickAccessToolBarButtonMinWidthNormalDoubleKey
    {
      get
      {
        if (quickAccessToolBarButtonMinWidthNormalDoubleKey == null) quickAccessToolBarButtonMinWidthNormalDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "QuickAccessToolBarButtonMinWidthNormalDoubleKey");
        return quickAccessToolBarButtonMinWidthNormalDoubleKey;
      }
    }
    /// <summary>
    /// The RatingItem ids cross Background and Border with four state words: Active, Average,
    /// Normal and Selected. That gives eight independent keys, each created on its own first read.
    /// </summary>
    public static ResourceKey RatingItemBackgroundActiveBrushKey
    {
      get
      {
        if (ratingItemBackgroundActiveBrushKey == null) ratingItemBackgroundActiveBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RatingItemBackgroundActiveBrushKey");
        return ratingItemBackgroundActiveBrushKey;
      }
    }
    public static ResourceKey RatingItemBackgroundAverageBrushKey
    {
      get
      {
        if (ratingItemBackgroundAverageBrushKey == null) ratingItemBackgroundAverageBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RatingItemBackgroundAverageBrushKey");
        return ratingItemBackgroundAverageBrushKey;
      }
    }
    public static ResourceKey RatingItemBackgroundNormalBrushKey
    {
      get
      {
        if (ratingItemBackgroundNormalBrushKey == null) ratingItemBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RatingItemBackgroundNormalBrushKey");
        return ratingItemBackgroundNormalBrushKey;
      }
    }
    public static ResourceKey RatingItemBackgroundSelectedBrushKey
    {
      get
      {
        if (ratingItemBackgroundSelectedBrushKey == null) ratingItemBackgroundSelectedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RatingItemBackgroundSelectedBrushKey");
        return ratingItemBackgroundSelectedBrushKey;
      }
    }
    public static ResourceKey RatingItemBorderActiveBrushKey
    {
      get
      {
        if (ratingItemBorderActiveBrushKey == null) ratingItemBorderActiveBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RatingItemBorderActiveBrushKey");
        return ratingItemBorderActiveBrushKey;
      }
    }
    public static ResourceKey RatingItemBorderAverageBrushKey
    {
      get
      {
        if (ratingItemBorderAverageBrushKey == null) ratingItemBorderAverageBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RatingItemBorderAverageBrushKey");
        return ratingItemBorderAverageBrushKey;
      }
    }
    public static ResourceKey RatingItemBorderNormalBrushKey
    {
      get
      {
        if (ratingItemBorderNormalBrushKey == null) ratingItemBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RatingItemBorderNormalBrushKey");
        return ratingItemBorderNormalBrushKey;
      }
    }
    public static ResourceKey RatingItemBorderSelectedBrushKey
    {
      get
      {
        if (ratingItemBorderSelectedBrushKey == null) ratingItemBorderSelectedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RatingItemBorderSelectedBrushKey");
        return ratingItemBorderSelectedBrushKey;
      }
    }
    /// <summary>
    /// Ribbon keys cover only a few elements here, with Normal, Hover and Warning state words.
    /// Other ribbon states have no key in this listing.
    /// </summary>
    public static ResourceKey RibbonBackgroundNormalBrushKey
    {
      get
      {
        if (ribbonBackgroundNormalBrushKey == null) ribbonBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonBackgroundNormalBrushKey");
        return ribbonBackgroundNormalBrushKey;
      }
    }
    public static ResourceKey RibbonContextualTabItemForegroundHoverBrushKey
    {
      get
      {
        if (ribbonContextualTabItemForegroundHoverBrushKey == null) ribbonContextualTabItemForegroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonContextualTabItemForegroundHoverBrushKey");
        return ribbonContextualTabItemForegroundHoverBrushKey;
      }
    }
    public static ResourceKey RibbonContextualTabItemForegroundNormalBrushKey
    {
      get
      {
        if (ribbonContextualTabItemForegroundNormalBrushKey == null) ribbonContextualTabItemForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonContextualTabItemForegroundNormalBrushKey");
        return ribbonContextualTabItemForegroundNormalBrushKey;
      }
    }
    public static ResourceKey RibbonFooterBackgroundWarningBrushKey
    {
      get
      {
        if (ribbonFooterBackgroundWarningBrushKey == null) ribbonFooterBackgroundWarningBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonFooterBackgroundWarningBrushKey");
        return ribbonFooterBackgroundWarningBrushKey;
      }
    }
    /// <summary>
    /// Like every getter above, this one stores its key in its own static field. Because that field
    /// is static, the created key lasts for the lifetime of the AppDomain once it is read.
    /// </summary>
    public static ResourceKey RibbonGroupBackgroundHoverBrushKey
    {
      get
      {
        if (ribbonGroupBackgroundHoverBrushKey == null) ribbonGroupBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonGroupBackgroundHoverBrushKey");
        return ribbonGroupBackgroundHoverBrushKey;
      }
    }
  }
}

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace QuaneniaSoftware.Windows.Themes {
	/// <summary>
	/// Defines resource keys for theme assets that are shared.
	/// </summary>
	public static partial class AssetResourceKeys {

		#region Public Static Properties

		/// <summary>
		/// Gets a key for the StatusBarSeparatorBorderNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey StatusBarSeparatorBorderNormalThicknessKey {
			get {
				// The key is built on the first read and cached in the backing field, so later
				// reads return the same instance. Lookups would still work if a fresh key were
				// built on every read. ComponentResourceKey equality compares only the owner type
				// and the resource id, so any two keys made with the same pair find the same
				// dictionary entry. If two threads pass the null check together, each may build
				// its own key and one cached instance replaces the other. Both instances still
				// find the same resource, so this does no harm to lookups.
				if (statusBarSeparatorBorderNormalThicknessKey == null) statusBarSeparatorBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarSeparatorBorderNormalThicknessKey");
				return statusBarSeparatorBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the StatusBarSliderThumbForegroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey StatusBarSliderThumbForegroundNormalBrushKey {
			get {
				// The key has no type. The Brush in the comment describes what the theme
				// dictionaries are expected to hold. A dictionary entry of another type is only
				// noticed when a style assigns it to a Brush property.
				if (statusBarSliderThumbForegroundNormalBrushKey == null) statusBarSliderThumbForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarSliderThumbForegroundNormalBrushKey");
				return statusBarSliderThumbForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the StatusBarSliderThumbHorizontalBackgroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey StatusBarSliderThumbHorizontalBackgroundNormalBrushKey {
			get {
				if (statusBarSliderThumbHorizontalBackgroundNormalBrushKey == null) statusBarSliderThumbHorizontalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarSliderThumbHorizontalBackgroundNormalBrushKey");
				return statusBarSliderThumbHorizontalBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the StatusBarSliderThumbHorizontalBorderNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey StatusBarSliderThumbHorizontalBorderNormalBrushKey {
			get {
				if (statusBarSliderThumbHorizontalBorderNormalBrushKey == null) statusBarSliderThumbHorizontalBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarSliderThumbHorizontalBorderNormalBrushKey");
				return statusBarSliderThumbHorizontalBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the StatusBarSliderThumbHorizontalHighlightNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey StatusBarSliderThumbHorizontalHighlightNormalBrushKey {
			get {
				if (statusBarSliderThumbHorizontalHighlightNormalBrushKey == null) statusBarSliderThumbHorizontalHighlightNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarSliderThumbHorizontalHighlightNormalBrushKey");
				return statusBarSliderThumbHorizontalHighlightNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the StatusBarSliderTrackHorizontalBackgroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey StatusBarSliderTrackHorizontalBackgroundNormalBrushKey {
			get {
				if (statusBarSliderTrackHorizontalBackgroundNormalBrushKey == null) statusBarSliderTrackHorizontalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarSliderTrackHorizontalBackgroundNormalBrushKey");
				return statusBarSliderTrackHorizontalBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the StatusBarUseMonochromeImagesBooleanKey visual resource that has a Boolean value
		/// </summary>
		public static ResourceKey StatusBarUseMonochromeImagesBooleanKey {
			get {
				// Unlike most keys here, this one names a Boolean setting rather than a visual
				// value such as a brush or a thickness. Styles that read it expect true or false.
				// An entry of any other type fails only at the point where the value is used.
				if (statusBarUseMonochromeImagesBooleanKey == null) statusBarUseMonochromeImagesBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarUseMonochromeImagesBooleanKey");
				return statusBarUseMonochromeImagesBooleanKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerBackgroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerBackgroundNormalBrushKey {
			get {
				// Every key in this class has the same three parts: a null check, a construction
				// and a return. A new key should copy this pattern with its own backing field and
				// an id string equal to the property name. Two properties that share an id would
				// silently resolve to the same resource.
				if (tabbedMdiContainerBackgroundNormalBrushKey == null) tabbedMdiContainerBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerBackgroundNormalBrushKey");
				return tabbedMdiContainerBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabControlBackgroundActiveFocusedBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabControlBackgroundActiveFocusedBrushKey {
			get {
				if (tabbedMdiContainerTabControlBackgroundActiveFocusedBrushKey == null) tabbedMdiContainerTabControlBackgroundActiveFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabControlBackgroundActiveFocusedBrushKey");
				return tabbedMdiContainerTabControlBackgroundActiveFocusedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabControlBackgroundInactiveNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabControlBackgroundInactiveNormalBrushKey {
			get {
				if (tabbedMdiContainerTabControlBackgroundInactiveNormalBrushKey == null) tabbedMdiContainerTabControlBackgroundInactiveNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabControlBackgroundInactiveNormalBrushKey");
				return tabbedMdiContainerTabControlBackgroundInactiveNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabControlBorderHighlightedCornerRadiusKey visual resource that has a CornerRadius value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabControlBorderHighlightedCornerRadiusKey {
			get {
				// A CornerRadius key. The styles that consume it need a CornerRadius value, so a
				// plain number in the dictionary does not fit wherever a CornerRadius is expected.
				if (tabbedMdiContainerTabControlBorderHighlightedCornerRadiusKey == null) tabbedMdiContainerTabControlBorderHighlightedCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabControlBorderHighlightedCornerRadiusKey");
				return tabbedMdiContainerTabControlBorderHighlightedCornerRadiusKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabControlBorderNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabControlBorderNormalBrushKey {
			get {
				if (tabbedMdiContainerTabControlBorderNormalBrushKey == null) tabbedMdiContainerTabControlBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabControlBorderNormalBrushKey");
				return tabbedMdiContainerTabControlBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabControlBorderNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabControlBorderNormalThicknessKey {
			get {
				// This Thickness key is separate from the key for the border brush just above it.
				// A theme can therefore change how wide the border is without changing its colour,
				// and the reverse.
				if (tabbedMdiContainerTabControlBorderNormalThicknessKey == null) tabbedMdiContainerTabControlBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabControlBorderNormalThicknessKey");
				return tabbedMdiContainerTabControlBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabControlForegroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabControlForegroundNormalBrushKey {
			get {
				if (tabbedMdiContainerTabControlForegroundNormalBrushKey == null) tabbedMdiContainerTabControlForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabControlForegroundNormalBrushKey");
				return tabbedMdiContainerTabControlForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabControlHeaderBottomMarginNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabControlHeaderBottomMarginNormalThicknessKey {
			get {
				// The top and bottom header margins use separate keys, so a theme can give each
				// header position its own spacing. Each entry must still hold a full Thickness
				// with all four sides, not a single number.
				if (tabbedMdiContainerTabControlHeaderBottomMarginNormalThicknessKey == null) tabbedMdiContainerTabControlHeaderBottomMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabControlHeaderBottomMarginNormalThicknessKey");
				return tabbedMdiContainerTabControlHeaderBottomMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabControlHeaderTopMarginNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabControlHeaderTopMarginNormalThicknessKey {
			get {
				if (tabbedMdiContainerTabControlHeaderTopMarginNormalThicknessKey == null) tabbedMdiContainerTabControlHeaderTopMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabControlHeaderTopMarginNormalThicknessKey");
				return tabbedMdiContainerTabControlHeaderTopMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabControlPaddingNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabControlPaddingNormalThicknessKey {
			get {
				if (tabbedMdiContainerTabControlPaddingNormalThicknessKey == null) tabbedMdiContainerTabControlPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabControlPaddingNormalThicknessKey");
				return tabbedMdiContainerTabControlPaddingNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBackgroundActiveFocusedBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBackgroundActiveFocusedBrushKey {
			get {
				if (tabbedMdiContainerTabItemBackgroundActiveFocusedBrushKey == null) tabbedMdiContainerTabItemBackgroundActiveFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBackgroundActiveFocusedBrushKey");
				return tabbedMdiContainerTabItemBackgroundActiveFocusedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBackgroundHoverBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBackgroundHoverBrushKey {
			get {
				if (tabbedMdiContainerTabItemBackgroundHoverBrushKey == null) tabbedMdiContainerTabItemBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBackgroundHoverBrushKey");
				return tabbedMdiContainerTabItemBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBackgroundInactiveSelectedBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBackgroundInactiveSelectedBrushKey {
			get {
				if (tabbedMdiContainerTabItemBackgroundInactiveSelectedBrushKey == null) tabbedMdiContainerTabItemBackgroundInactiveSelectedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBackgroundInactiveSelectedBrushKey");
				return tabbedMdiContainerTabItemBackgroundInactiveSelectedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBackgroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBackgroundNormalBrushKey {
			get {
				if (tabbedMdiContainerTabItemBackgroundNormalBrushKey == null) tabbedMdiContainerTabItemBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBackgroundNormalBrushKey");
				return tabbedMdiContainerTabItemBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBackgroundPreviewActiveFocusedBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBackgroundPreviewActiveFocusedBrushKey {
			get {
				// The Preview keys form a separate family from the plain tab item keys. A theme
				// that defines the normal states but not the preview ones leaves the preview
				// lookups without a matching entry.
				if (tabbedMdiContainerTabItemBackgroundPreviewActiveFocusedBrushKey == null) tabbedMdiContainerTabItemBackgroundPreviewActiveFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBackgroundPreviewActiveFocusedBrushKey");
				return tabbedMdiContainerTabItemBackgroundPreviewActiveFocusedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBackgroundPreviewBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBackgroundPreviewBrushKey {
			get {
				if (tabbedMdiContainerTabItemBackgroundPreviewBrushKey == null) tabbedMdiContainerTabItemBackgroundPreviewBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBackgroundPreviewBrushKey");
				return tabbedMdiContainerTabItemBackgroundPreviewBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBackgroundPreviewHoverBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBackgroundPreviewHoverBrushKey {
			get {
				if (tabbedMdiContainerTabItemBackgroundPreviewHoverBrushKey == null) tabbedMdiContainerTabItemBackgroundPreviewHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBackgroundPreviewHoverBrushKey");
				return tabbedMdiContainerTabItemBackgroundPreviewHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBorderActiveFocusedBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBorderActiveFocusedBrushKey {
			get {
				if (tabbedMdiContainerTabItemBorderActiveFocusedBrushKey == null) tabbedMdiContainerTabItemBorderActiveFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBorderActiveFocusedBrushKey");
				return tabbedMdiContainerTabItemBorderActiveFocusedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBorderHoverBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBorderHoverBrushKey {
			get {
				if (tabbedMdiContainerTabItemBorderHoverBrushKey == null) tabbedMdiContainerTabItemBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBorderHoverBrushKey");
				return tabbedMdiContainerTabItemBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBorderInactiveSelectedBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBorderInactiveSelectedBrushKey {
			get {
				if (tabbedMdiContainerTabItemBorderInactiveSelectedBrushKey == null) tabbedMdiContainerTabItemBorderInactiveSelectedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBorderInactiveSelectedBrushKey");
				return tabbedMdiContainerTabItemBorderInactiveSelectedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBorderNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBorderNormalBrushKey {
			get {
				if (tabbedMdiContainerTabItemBorderNormalBrushKey == null) tabbedMdiContainerTabItemBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBorderNormalBrushKey");
				return tabbedMdiContainerTabItemBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBorderNormalCornerRadiusKey visual resource that has a CornerRadius value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBorderNormalCornerRadiusKey {
			get {
				// This is the only CornerRadius key for tab items, next to the one for the tab
				// control border above. The id repeats the full property name, like every other
				// key in this class.
				if (tabbedMdiContainerTabItemBorderNormalCornerRadiusKey == null) tabbedMdiContainerTabItemBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBorderNormalCornerRadiusKey");
				return tabbedMdiContainerTabItemBorderNormalCornerRadiusKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBorderNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBorderNormalThicknessKey {
			get {
				if (tabbedMdiContainerTabItemBorderNormalThicknessKey == null) tabbedMdiContainerTabItemBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBorderNormalThicknessKey");
				return tabbedMdiContainerTabItemBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBorderPreviewActiveFocusedBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBorderPreviewActiveFocusedBrushKey {
			get {
				if (tabbedMdiContainerTabItemBorderPreviewActiveFocusedBrushKey == null) tabbedMdiContainerTabItemBorderPreviewActiveFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBorderPreviewActiveFocusedBrushKey");
				return tabbedMdiContainerTabItemBorderPreviewActiveFocusedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBorderPreviewBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBorderPreviewBrushKey {
			get {
				if (tabbedMdiContainerTabItemBorderPreviewBrushKey == null) tabbedMdiContainerTabItemBorderPreviewBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBorderPreviewBrushKey");
				return tabbedMdiContainerTabItemBorderPreviewBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBorderPreviewHoverBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBorderPreviewHoverBrushKey {
			get {
				if (tabbedMdiContainerTabItemBorderPreviewHoverBrushKey == null) tabbedMdiContainerTabItemBorderPreviewHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBorderPreviewHoverBrushKey");
				return tabbedMdiContainerTabItemBorderPreviewHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemBottomMarginNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemBottomMarginNormalThicknessKey {
			get {
				if (tabbedMdiContainerTabItemBottomMarginNormalThicknessKey == null) tabbedMdiContainerTabItemBottomMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemBottomMarginNormalThicknessKey");
				return tabbedMdiContainerTabItemBottomMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemForegroundActiveFocusedBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemForegroundActiveFocusedBrushKey {
			get {
				if (tabbedMdiContainerTabItemForegroundActiveFocusedBrushKey == null) tabbedMdiContainerTabItemForegroundActiveFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemForegroundActiveFocusedBrushKey");
				return tabbedMdiContainerTabItemForegroundActiveFocusedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemForegroundDisabledBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemForegroundDisabledBrushKey {
			get {
				if (tabbedMdiContainerTabItemForegroundDisabledBrushKey == null) tabbedMdiContainerTabItemForegroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemForegroundDisabledBrushKey");
				return tabbedMdiContainerTabItemForegroundDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemForegroundHoverBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemForegroundHoverBrushKey {
			get {
				if (tabbedMdiContainerTabItemForegroundHoverBrushKey == null) tabbedMdiContainerTabItemForegroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemForegroundHoverBrushKey");
				return tabbedMdiContainerTabItemForegroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemForegroundInactiveSelectedBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemForegroundInactiveSelectedBrushKey {
			get {
				if (tabbedMdiContainerTabItemForegroundInactiveSelectedBrushKey == null) tabbedMdiContainerTabItemForegroundInactiveSelectedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemForegroundInactiveSelectedBrushKey");
				return tabbedMdiContainerTabItemForegroundInactiveSelectedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemForegroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemForegroundNormalBrushKey {
			get {
				if (tabbedMdiContainerTabItemForegroundNormalBrushKey == null) tabbedMdiContainerTabItemForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemForegroundNormalBrushKey");
				return tabbedMdiContainerTabItemForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemForegroundPreviewActiveFocusedBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemForegroundPreviewActiveFocusedBrushKey {
			get {
				if (tabbedMdiContainerTabItemForegroundPreviewActiveFocusedBrushKey == null) tabbedMdiContainerTabItemForegroundPreviewActiveFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemForegroundPreviewActiveFocusedBrushKey");
				return tabbedMdiContainerTabItemForegroundPreviewActiveFocusedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemForegroundPreviewBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemForegroundPreviewBrushKey {
			get {
				if (tabbedMdiContainerTabItemForegroundPreviewBrushKey == null) tabbedMdiContainerTabItemForegroundPreviewBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemForegroundPreviewBrushKey");
				return tabbedMdiContainerTabItemForegroundPreviewBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemForegroundPreviewHoverBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemForegroundPreviewHoverBrushKey {
			get {
				if (tabbedMdiContainerTabItemForegroundPreviewHoverBrushKey == null) tabbedMdiContainerTabItemForegroundPreviewHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemForegroundPreviewHoverBrushKey");
				return tabbedMdiContainerTabItemForegroundPreviewHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemSpacingNormalDoubleKey visual resource that has a Double value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemSpacingNormalDoubleKey {
			get {
				// This key expects a Double rather than a Thickness. It holds a single number for
				// spacing, so an entry written as a Thickness does not fit where a Double is
				// expected.
				if (tabbedMdiContainerTabItemSpacingNormalDoubleKey == null) tabbedMdiContainerTabItemSpacingNormalDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemSpacingNormalDoubleKey");
				return tabbedMdiContainerTabItemSpacingNormalDoubleKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabbedMdiContainerTabItemTopMarginNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabbedMdiContainerTabItemTopMarginNormalThicknessKey {
			get {
				if (tabbedMdiContainerTabItemTopMarginNormalThicknessKey == null) tabbedMdiContainerTabItemTopMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabbedMdiContainerTabItemTopMarginNormalThicknessKey");
				return tabbedMdiContainerTabItemTopMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlBackgroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabControlBackgroundNormalBrushKey {
			get {
				// The TabControl keys begin here and are distinct from the
				// TabbedMdiContainerTabControl keys above, even where the rest of the name
				// matches. For example, TabControlBorderNormalBrushKey and
				// TabbedMdiContainerTabControlBorderNormalBrushKey have different ids, so each
				// needs its own dictionary entry.
				if (tabControlBackgroundNormalBrushKey == null) tabControlBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlBackgroundNormalBrushKey");
				return tabControlBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlBorderDisabledBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabControlBorderDisabledBrushKey {
			get {
				if (tabControlBorderDisabledBrushKey == null) tabControlBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlBorderDisabledBrushKey");
				return tabControlBorderDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlBorderNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabControlBorderNormalBrushKey {
			get {
				if (tabControlBorderNormalBrushKey == null) tabControlBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlBorderNormalBrushKey");
				return tabControlBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlBorderNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabControlBorderNormalThicknessKey {
			get {
				if (tabControlBorderNormalThicknessKey == null) tabControlBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlBorderNormalThicknessKey");
				return tabControlBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlBottomBackgroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabControlBottomBackgroundNormalBrushKey {
			get {
				// There are four background keys for the tab control, one for each side: Top,
				// Bottom, Left and Right. The theme has to define all four for every side to find
				// its own entry.
				if (tabControlBottomBackgroundNormalBrushKey == null) tabControlBottomBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlBottomBackgroundNormalBrushKey");
				return tabControlBottomBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlHeaderBottomMarginNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabControlHeaderBottomMarginNormalThicknessKey {
			get {
				if (tabControlHeaderBottomMarginNormalThicknessKey == null) tabControlHeaderBottomMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlHeaderBottomMarginNormalThicknessKey");
				return tabControlHeaderBottomMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlHeaderLeftMarginNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabControlHeaderLeftMarginNormalThicknessKey {
			get {
				// Left and right header margins have their own keys, in addition to top and
				// bottom. A theme can therefore give headers a different margin on each of the
				// four sides.
				if (tabControlHeaderLeftMarginNormalThicknessKey == null) tabControlHeaderLeftMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlHeaderLeftMarginNormalThicknessKey");
				return tabControlHeaderLeftMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlHeaderRightMarginNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabControlHeaderRightMarginNormalThicknessKey {
			get {
				if (tabControlHeaderRightMarginNormalThicknessKey == null) tabControlHeaderRightMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlHeaderRightMarginNormalThicknessKey");
				return tabControlHeaderRightMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlHeaderTopMarginNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabControlHeaderTopMarginNormalThicknessKey {
			get {
				if (tabControlHeaderTopMarginNormalThicknessKey == null) tabControlHeaderTopMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlHeaderTopMarginNormalThicknessKey");
				return tabControlHeaderTopMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlLeftBackgroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabControlLeftBackgroundNormalBrushKey {
			get {
				if (tabControlLeftBackgroundNormalBrushKey == null) tabControlLeftBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlLeftBackgroundNormalBrushKey");
				return tabControlLeftBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlNewTabButtonForegroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabControlNewTabButtonForegroundNormalBrushKey {
			get {
				if (tabControlNewTabButtonForegroundNormalBrushKey == null) tabControlNewTabButtonForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlNewTabButtonForegroundNormalBrushKey");
				return tabControlNewTabButtonForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlPaddingNormalThicknessKey visual resource that has a Thickness value
		/// </summary>
		public static ResourceKey TabControlPaddingNormalThicknessKey {
			get {
				if (tabControlPaddingNormalThicknessKey == null) tabControlPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlPaddingNormalThicknessKey");
				return tabControlPaddingNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlRightBackgroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabControlRightBackgroundNormalBrushKey {
			get {
				if (tabControlRightBackgroundNormalBrushKey == null) tabControlRightBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlRightBackgroundNormalBrushKey");
				return tabControlRightBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabControlTopBackgroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabControlTopBackgroundNormalBrushKey {
			get {
				if (tabControlTopBackgroundNormalBrushKey == null) tabControlTopBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabControlTopBackgroundNormalBrushKey");
				return tabControlTopBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabItemBackgroundDisabledBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabItemBackgroundDisabledBrushKey {
			get {
				if (tabItemBackgroundDisabledBrushKey == null) tabItemBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabItemBackgroundDisabledBrushKey");
				return tabItemBackgroundDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabItemBackgroundHoverBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabItemBackgroundHoverBrushKey {
			get {
				if (tabItemBackgroundHoverBrushKey == null) tabItemBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabItemBackgroundHoverBrushKey");
				return tabItemBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabItemBackgroundNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabItemBackgroundNormalBrushKey {
			get {
				if (tabItemBackgroundNormalBrushKey == null) tabItemBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabItemBackgroundNormalBrushKey");
				return tabItemBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for the TabItemBackgroundSelectedNormalBrushKey visual resource that has a Brush value
		/// </summary>
		public static ResourceKey TabItemBackgroundSelectedNormalBrushKey {
			get {
				// This is the last key in the alphabetical run. Properties are ordered by id, and
				// a new key can be placed by its name in the same way. The order has no effect on
				// how lookups behave.
				if (tabItemBackgroundSelectedNormalBrushKey == null) tabItemBackgroundSelectedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabItemBackgroundSelectedNormalBrushKey");
				return tabItemBackgroundSelectedNormalBrushKey;
			}
		}


		#endregion 
	}
}

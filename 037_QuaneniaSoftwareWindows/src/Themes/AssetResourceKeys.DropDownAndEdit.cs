using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Themes {
	/// <summary>
	/// Represents a collection of asset theme resource keys.
	/// </summary>
	public static partial class AssetResourceKeys {

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the document text background.
		/// </summary>
		public static ResourceKey DocumentTextBackgroundNormalBrushKey {
			// A ComponentResourceKey compares equal by its owning type and its string id. The id
			// must match, character for character, the key that theme dictionaries use for this
			// brush, or the lookup finds nothing.
			get {
				// The key is built on the first read and kept in its field. Every later read
				// returns that same instance, and no read returns null.
				if (documentTextBackgroundNormalBrushKey == null)
					documentTextBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DocumentTextBackgroundNormalBrushKey");
				return documentTextBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the document text foreground.
		/// </summary>
		public static ResourceKey DocumentTextForegroundNormalBrushKey {
			// The id string repeats the property name. If the property is renamed and the string
			// is left alone, lookups still work; if the string changes, every dictionary entry
			// under the old id stops matching.
			get {
				if (documentTextForegroundNormalBrushKey == null)
					documentTextForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DocumentTextForegroundNormalBrushKey");
				return documentTextForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the document viewer background.
		/// </summary>
		public static ResourceKey DocumentViewerBackgroundNormalBrushKey {
			// The owning type passed here is AssetResourceKeys. A key with the same string but a
			// different owning type is a different key, so dictionaries must be built against this
			// type.
			get {
				if (documentViewerBackgroundNormalBrushKey == null)
					documentViewerBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DocumentViewerBackgroundNormalBrushKey");
				return documentViewerBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the document viewer foreground.
		/// </summary>
		public static ResourceKey DocumentViewerForegroundNormalBrushKey {
			// Creating the key allocates only a small object. It does not look up or resolve the
			// brush; that happens when a style or template asks for this key.
			get {
				if (documentViewerForegroundNormalBrushKey == null)
					documentViewerForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DocumentViewerForegroundNormalBrushKey");
				return documentViewerForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down disabled background.
		/// </summary>
		public static ResourceKey DropDownBackgroundDisabledBrushKey {
			// Disabled-state keys are separate from the normal-state ones. A theme has to supply
			// each one, because nothing here falls back from Disabled to Normal.
			get {
				if (dropDownBackgroundDisabledBrushKey == null)
					dropDownBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownBackgroundDisabledBrushKey");
				return dropDownBackgroundDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down hover background.
		/// </summary>
		public static ResourceKey DropDownBackgroundHoverBrushKey {
			// The key is lazily created like its siblings. The value it names must be a Brush,
			// since styles use it where a Brush is expected.
			get {
				if (dropDownBackgroundHoverBrushKey == null)
					dropDownBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownBackgroundHoverBrushKey");
				return dropDownBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down normal background.
		/// </summary>
		public static ResourceKey DropDownBackgroundNormalBrushKey {
			// The Normal, Hover, Pressed and Disabled keys for the drop-down background are four
			// distinct ids. Changing one string affects only that one visual state.
			get {
				if (dropDownBackgroundNormalBrushKey == null)
					dropDownBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownBackgroundNormalBrushKey");
				return dropDownBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down pressed background.
		/// </summary>
		public static ResourceKey DropDownBackgroundPressedBrushKey {
			// The Pressed id follows the same Background/Border/Glyph/InnerBorder naming as the
			// other drop-down states. Keep new ids in that pattern so themes can pair them up.
			get {
				if (dropDownBackgroundPressedBrushKey == null)
					dropDownBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownBackgroundPressedBrushKey");
				return dropDownBackgroundPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down border disabled background.
		/// </summary>
		public static ResourceKey DropDownBorderDisabledBrushKey {
			// The id says "Border", but the value under this key is a Brush for the border in the
			// disabled state, not a Thickness.
			get {
				if (dropDownBorderDisabledBrushKey == null)
					dropDownBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownBorderDisabledBrushKey");
				return dropDownBorderDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down border hover background.
		/// </summary>
		public static ResourceKey DropDownBorderHoverBrushKey {
			// The id string must stay unique within this class. Two properties that share an id
			// would return equal keys, and one resource would serve both.
			get {
				if (dropDownBorderHoverBrushKey == null)
					dropDownBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownBorderHoverBrushKey");
				return dropDownBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down border normal background.
		/// </summary>
		public static ResourceKey DropDownBorderNormalBrushKey {
			// This Brush key and the CornerRadius and Thickness keys for the drop-down border
			// differ only in their suffix. The suffix tells the theme which value type to store.
			get {
				if (dropDownBorderNormalBrushKey == null)
					dropDownBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownBorderNormalBrushKey");
				return dropDownBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="CornerRadius"/> representing the drop-down border normal value.
		/// </summary>
		public static ResourceKey DropDownBorderNormalCornerRadiusKey {
			// The value stored under this key must be a CornerRadius. A Brush or a Thickness under
			// this id will not fit a CornerRadius property.
			get {
				if (dropDownBorderNormalCornerRadiusKey == null)
					dropDownBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownBorderNormalCornerRadiusKey");
				return dropDownBorderNormalCornerRadiusKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Thickness"/> representing the drop-down border normal value.
		/// </summary>
		public static ResourceKey DropDownBorderNormalThicknessKey {
			// The value stored under this key must be a Thickness, such as "1" or "1,2,1,2". It
			// sizes the border and is not a brush.
			get {
				if (dropDownBorderNormalThicknessKey == null)
					dropDownBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownBorderNormalThicknessKey");
				return dropDownBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down border pressed background.
		/// </summary>
		public static ResourceKey DropDownBorderPressedBrushKey {
			// Only the first read pays for creating the key. After that the property just returns
			// the field.
			get {
				if (dropDownBorderPressedBrushKey == null)
					dropDownBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownBorderPressedBrushKey");
				return dropDownBorderPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Thickness"/> representing the drop-down chrome margin normal value.
		/// </summary>
		public static ResourceKey DropDownChromeMarginNormalThicknessKey {
			// The chrome margin is a Thickness distinct from DropDownMarginNormalThicknessKey. The
			// two ids are separate and are not interchangeable.
			get {
				if (dropDownChromeMarginNormalThicknessKey == null)
					dropDownChromeMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownChromeMarginNormalThicknessKey");
				return dropDownChromeMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down glyph background disabled background.
		/// </summary>
		public static ResourceKey DropDownGlyphBackgroundDisabledBrushKey {
			// Glyph keys name the brushes behind the drop-down arrow area. Each state has its own
			// id.
			get {
				if (dropDownGlyphBackgroundDisabledBrushKey == null)
					dropDownGlyphBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownGlyphBackgroundDisabledBrushKey");
				return dropDownGlyphBackgroundDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down glyph background hover background.
		/// </summary>
		public static ResourceKey DropDownGlyphBackgroundHoverBrushKey {
			// The key is created once and reused, like every key in this class.
			get {
				if (dropDownGlyphBackgroundHoverBrushKey == null)
					dropDownGlyphBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownGlyphBackgroundHoverBrushKey");
				return dropDownGlyphBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down glyph background normal background.
		/// </summary>
		public static ResourceKey DropDownGlyphBackgroundNormalBrushKey {
			// The value stored under this key is the Normal-state glyph background Brush.
			get {
				if (dropDownGlyphBackgroundNormalBrushKey == null)
					dropDownGlyphBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownGlyphBackgroundNormalBrushKey");
				return dropDownGlyphBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down glyph background pressed background.
		/// </summary>
		public static ResourceKey DropDownGlyphBackgroundPressedBrushKey {
			// The value stored under this key is the Pressed-state glyph background Brush.
			get {
				if (dropDownGlyphBackgroundPressedBrushKey == null)
					dropDownGlyphBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownGlyphBackgroundPressedBrushKey");
				return dropDownGlyphBackgroundPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down inner border disabled background.
		/// </summary>
		public static ResourceKey DropDownInnerBorderDisabledBrushKey {
			// Inner-border keys are separate ids from the outer-border ones. A theme may give them
			// different brushes.
			get {
				if (dropDownInnerBorderDisabledBrushKey == null)
					dropDownInnerBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownInnerBorderDisabledBrushKey");
				return dropDownInnerBorderDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down inner border hover background.
		/// </summary>
		public static ResourceKey DropDownInnerBorderHoverBrushKey {
			// The key is created on first read. Its id must equal the property name exactly.
			get {
				if (dropDownInnerBorderHoverBrushKey == null)
					dropDownInnerBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownInnerBorderHoverBrushKey");
				return dropDownInnerBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down inner border normal background.
		/// </summary>
		public static ResourceKey DropDownInnerBorderNormalBrushKey {
			// The value stored under this key is the inner border Brush in the Normal state.
			get {
				if (dropDownInnerBorderNormalBrushKey == null)
					dropDownInnerBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownInnerBorderNormalBrushKey");
				return dropDownInnerBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the drop-down inner border pressed background.
		/// </summary>
		public static ResourceKey DropDownInnerBorderPressedBrushKey {
			// The value stored under this key is the inner border Brush in the Pressed state.
			get {
				if (dropDownInnerBorderPressedBrushKey == null)
					dropDownInnerBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownInnerBorderPressedBrushKey");
				return dropDownInnerBorderPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Thickness"/> representing the drop-down margin normal value.
		/// </summary>
		public static ResourceKey DropDownMarginNormalThicknessKey {
			// The value stored under this key must be a Thickness, not a Brush.
			get {
				if (dropDownMarginNormalThicknessKey == null)
					dropDownMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DropDownMarginNormalThicknessKey");
				return dropDownMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit disabled background.
		/// </summary>
		public static ResourceKey EditBackgroundDisabledBrushKey {
			// Edit keys cover the Disabled, Focused, Hover and Normal states. Focused has no
			// counterpart among the drop-down keys.
			get {
				if (editBackgroundDisabledBrushKey == null)
					editBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditBackgroundDisabledBrushKey");
				return editBackgroundDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit focused background.
		/// </summary>
		public static ResourceKey EditBackgroundFocusedBrushKey {
			// The key is created once. Equality comes from the type and the id, so a key created
			// elsewhere with the same pair also matches.
			get {
				if (editBackgroundFocusedBrushKey == null)
					editBackgroundFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditBackgroundFocusedBrushKey");
				return editBackgroundFocusedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit hover background.
		/// </summary>
		public static ResourceKey EditBackgroundHoverBrushKey {
			// The value stored under this key is the edit background Brush in the Hover state.
			get {
				if (editBackgroundHoverBrushKey == null)
					editBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditBackgroundHoverBrushKey");
				return editBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit normal background.
		/// </summary>
		public static ResourceKey EditBackgroundNormalBrushKey {
			// The value stored under this key is the edit background Brush in the Normal state.
			get {
				if (editBackgroundNormalBrushKey == null)
					editBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditBackgroundNormalBrushKey");
				return editBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit border disabled background.
		/// </summary>
		public static ResourceKey EditBorderDisabledBrushKey {
			// The value stored under this key is the edit border Brush in the Disabled state.
			get {
				if (editBorderDisabledBrushKey == null)
					editBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditBorderDisabledBrushKey");
				return editBorderDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit border focused background.
		/// </summary>
		public static ResourceKey EditBorderFocusedBrushKey {
			// The value stored under this key is the edit border Brush in the Focused state.
			get {
				if (editBorderFocusedBrushKey == null)
					editBorderFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditBorderFocusedBrushKey");
				return editBorderFocusedBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit border hover background.
		/// </summary>
		public static ResourceKey EditBorderHoverBrushKey {
			// The value stored under this key is the edit border Brush in the Hover state.
			get {
				if (editBorderHoverBrushKey == null)
					editBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditBorderHoverBrushKey");
				return editBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit border normal background.
		/// </summary>
		public static ResourceKey EditBorderNormalBrushKey {
			// The value stored under this key is the edit border Brush in the Normal state.
			get {
				if (editBorderNormalBrushKey == null)
					editBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditBorderNormalBrushKey");
				return editBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="CornerRadius"/> representing the edit border normal value.
		/// </summary>
		public static ResourceKey EditBorderNormalCornerRadiusKey {
			// The value stored under this key must be a CornerRadius.
			get {
				if (editBorderNormalCornerRadiusKey == null)
					editBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditBorderNormalCornerRadiusKey");
				return editBorderNormalCornerRadiusKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Thickness"/> representing the edit border normal value.
		/// </summary>
		public static ResourceKey EditBorderNormalThicknessKey {
			// The value stored under this key must be a Thickness.
			get {
				if (editBorderNormalThicknessKey == null)
					editBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditBorderNormalThicknessKey");
				return editBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Thickness"/> representing the edit box edit padding normal value.
		/// </summary>
		public static ResourceKey EditBoxEditPaddingNormalThicknessKey {
			// The edit box padding is a separate Thickness from EditPaddingNormalThicknessKey.
			get {
				if (editBoxEditPaddingNormalThicknessKey == null)
					editBoxEditPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditBoxEditPaddingNormalThicknessKey");
				return editBoxEditPaddingNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit caret background normal background.
		/// </summary>
		public static ResourceKey EditCaretBackgroundNormalBrushKey {
			// The value stored under this key is the caret Brush.
			get {
				if (editCaretBackgroundNormalBrushKey == null)
					editCaretBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditCaretBackgroundNormalBrushKey");
				return editCaretBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit read-only foreground.
		/// </summary>
		public static ResourceKey EditForegroundReadOnlyBrushKey {
			// ReadOnly is its own state, distinct from Disabled. It names a foreground Brush.
			get {
				if (editForegroundReadOnlyBrushKey == null)
					editForegroundReadOnlyBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditForegroundReadOnlyBrushKey");
				return editForegroundReadOnlyBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit indicator margin background normal background.
		/// </summary>
		public static ResourceKey EditIndicatorMarginBackgroundNormalBrushKey {
			// The value stored under this key is the indicator margin background Brush.
			get {
				if (editIndicatorMarginBackgroundNormalBrushKey == null)
					editIndicatorMarginBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditIndicatorMarginBackgroundNormalBrushKey");
				return editIndicatorMarginBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Boolean"/> representing the edit is animation enabled boolean value.
		/// </summary>
		public static ResourceKey EditIsAnimationEnabledBooleanKey {
			// The value stored under this key must be a Boolean, not a Brush or a number.
			get {
				if (editIsAnimationEnabledBooleanKey == null)
					editIsAnimationEnabledBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditIsAnimationEnabledBooleanKey");
				return editIsAnimationEnabledBooleanKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit line number margin foreground normal background.
		/// </summary>
		public static ResourceKey EditLineNumberMarginForegroundNormalBrushKey {
			// The value stored under this key is the line number foreground Brush.
			get {
				if (editLineNumberMarginForegroundNormalBrushKey == null)
					editLineNumberMarginForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditLineNumberMarginForegroundNormalBrushKey");
				return editLineNumberMarginForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Thickness"/> representing the edit padding normal value.
		/// </summary>
		public static ResourceKey EditPaddingNormalThicknessKey {
			// The value stored under this key must be a Thickness.
			get {
				if (editPaddingNormalThicknessKey == null)
					editPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditPaddingNormalThicknessKey");
				return editPaddingNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit ruler margin background normal background.
		/// </summary>
		public static ResourceKey EditRulerMarginBackgroundNormalBrushKey {
			// The value stored under this key is the ruler margin background Brush.
			get {
				if (editRulerMarginBackgroundNormalBrushKey == null)
					editRulerMarginBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditRulerMarginBackgroundNormalBrushKey");
				return editRulerMarginBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit ruler margin foreground normal background.
		/// </summary>
		public static ResourceKey EditRulerMarginForegroundNormalBrushKey {
			// The value stored under this key is the ruler margin foreground Brush.
			get {
				if (editRulerMarginForegroundNormalBrushKey == null)
					editRulerMarginForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditRulerMarginForegroundNormalBrushKey");
				return editRulerMarginForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit whitespace foreground normal background.
		/// </summary>
		public static ResourceKey EditWhitespaceForegroundNormalBrushKey {
			// The value stored under this key is the Brush for whitespace glyphs.
			get {
				if (editWhitespaceForegroundNormalBrushKey == null)
					editWhitespaceForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditWhitespaceForegroundNormalBrushKey");
				return editWhitespaceForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the edit word wrap glyph margin foreground normal background.
		/// </summary>
		public static ResourceKey EditWordWrapGlyphMarginForegroundNormalBrushKey {
			// The value stored under this key is the Brush for word wrap glyphs.
			get {
				if (editWordWrapGlyphMarginForegroundNormalBrushKey == null)
					editWordWrapGlyphMarginForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditWordWrapGlyphMarginForegroundNormalBrushKey");
				return editWordWrapGlyphMarginForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the expander background normal background.
		/// </summary>
		public static ResourceKey ExpanderBackgroundNormalBrushKey {
			// Expander keys are separate from the ExplorerBarExpander keys. Changing one set does
			// not affect the other.
			get {
				if (expanderBackgroundNormalBrushKey == null)
					expanderBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExpanderBackgroundNormalBrushKey");
				return expanderBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Thickness"/> representing the expander border normal value.
		/// </summary>
		public static ResourceKey ExpanderBorderNormalThicknessKey {
			// The value stored under this key must be a Thickness.
			get {
				if (expanderBorderNormalThicknessKey == null)
					expanderBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExpanderBorderNormalThicknessKey");
				return expanderBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the expander header background hover background.
		/// </summary>
		public static ResourceKey ExpanderHeaderBackgroundHoverBrushKey {
			// The value stored under this key is the header background Brush in the Hover state.
			get {
				if (expanderHeaderBackgroundHoverBrushKey == null)
					expanderHeaderBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExpanderHeaderBackgroundHoverBrushKey");
				return expanderHeaderBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the expander header background normal background.
		/// </summary>
		public static ResourceKey ExpanderHeaderBackgroundNormalBrushKey {
			// The value stored under this key is the header background Brush in the Normal state.
			get {
				if (expanderHeaderBackgroundNormalBrushKey == null)
					expanderHeaderBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExpanderHeaderBackgroundNormalBrushKey");
				return expanderHeaderBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the expander header border hover background.
		/// </summary>
		public static ResourceKey ExpanderHeaderBorderHoverBrushKey {
			// The value stored under this key is the header border Brush in the Hover state.
			get {
				if (expanderHeaderBorderHoverBrushKey == null)
					expanderHeaderBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExpanderHeaderBorderHoverBrushKey");
				return expanderHeaderBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the expander header border normal background.
		/// </summary>
		public static ResourceKey ExpanderHeaderBorderNormalBrushKey {
			// The value stored under this key is the header border Brush in the Normal state.
			get {
				if (expanderHeaderBorderNormalBrushKey == null)
					expanderHeaderBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExpanderHeaderBorderNormalBrushKey");
				return expanderHeaderBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="CornerRadius"/> representing the expander header border normal value.
		/// </summary>
		public static ResourceKey ExpanderHeaderBorderNormalCornerRadiusKey {
			// The value stored under this key must be a CornerRadius.
			get {
				if (expanderHeaderBorderNormalCornerRadiusKey == null)
					expanderHeaderBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExpanderHeaderBorderNormalCornerRadiusKey");
				return expanderHeaderBorderNormalCornerRadiusKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Thickness"/> representing the expander header border normal value.
		/// </summary>
		public static ResourceKey ExpanderHeaderBorderNormalThicknessKey {
			// The value stored under this key must be a Thickness.
			get {
				if (expanderHeaderBorderNormalThicknessKey == null)
					expanderHeaderBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExpanderHeaderBorderNormalThicknessKey");
				return expanderHeaderBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the expander header foreground normal background.
		/// </summary>
		public static ResourceKey ExpanderHeaderForegroundNormalBrushKey {
			// The value stored under this key is the header foreground Brush.
			get {
				if (expanderHeaderForegroundNormalBrushKey == null)
					expanderHeaderForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExpanderHeaderForegroundNormalBrushKey");
				return expanderHeaderForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the expander header inner border hover background.
		/// </summary>
		public static ResourceKey ExpanderHeaderInnerBorderHoverBrushKey {
			// The value stored under this key is the header inner border Brush in the Hover state.
			get {
				if (expanderHeaderInnerBorderHoverBrushKey == null)
					expanderHeaderInnerBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExpanderHeaderInnerBorderHoverBrushKey");
				return expanderHeaderInnerBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the expander header inner border normal background.
		/// </summary>
		public static ResourceKey ExpanderHeaderInnerBorderNormalBrushKey {
			// The value stored under this key is the header inner border Brush in the Normal
			// state.
			get {
				if (expanderHeaderInnerBorderNormalBrushKey == null)
					expanderHeaderInnerBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExpanderHeaderInnerBorderNormalBrushKey");
				return expanderHeaderInnerBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Thickness"/> representing the expander header padding normal value.
		/// </summary>
		public static ResourceKey ExpanderHeaderPaddingNormalThicknessKey {
			// The value stored under this key must be a Thickness.
			get {
				if (expanderHeaderPaddingNormalThicknessKey == null)
					expanderHeaderPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExpanderHeaderPaddingNormalThicknessKey");
				return expanderHeaderPaddingNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the explorer bar expander alternate background normal background.
		/// </summary>
		public static ResourceKey ExplorerBarExpanderAlternateBackgroundNormalBrushKey {
			// Alternate keys are separate ids from the plain ones. A theme must supply both.
			get {
				if (explorerBarExpanderAlternateBackgroundNormalBrushKey == null)
					explorerBarExpanderAlternateBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExplorerBarExpanderAlternateBackgroundNormalBrushKey");
				return explorerBarExpanderAlternateBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the explorer bar expander alternate border normal background.
		/// </summary>
		public static ResourceKey ExplorerBarExpanderAlternateBorderNormalBrushKey {
			// The value stored under this key is the alternate border Brush.
			get {
				if (explorerBarExpanderAlternateBorderNormalBrushKey == null)
					explorerBarExpanderAlternateBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExplorerBarExpanderAlternateBorderNormalBrushKey");
				return explorerBarExpanderAlternateBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the explorer bar expander background normal background.
		/// </summary>
		public static ResourceKey ExplorerBarExpanderBackgroundNormalBrushKey {
			// The value stored under this key is the non-alternate background Brush.
			get {
				if (explorerBarExpanderBackgroundNormalBrushKey == null)
					explorerBarExpanderBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExplorerBarExpanderBackgroundNormalBrushKey");
				return explorerBarExpanderBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the explorer bar expander border normal background.
		/// </summary>
		public static ResourceKey ExplorerBarExpanderBorderNormalBrushKey {
			// The value stored under this key is the non-alternate border Brush.
			get {
				if (explorerBarExpanderBorderNormalBrushKey == null)
					explorerBarExpanderBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExplorerBarExpanderBorderNormalBrushKey");
				return explorerBarExpanderBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the explorer bar expander header alternate background normal background.
		/// </summary>
		public static ResourceKey ExplorerBarExpanderHeaderAlternateBackgroundNormalBrushKey {
			// The value stored under this key is the alternate header background Brush.
			get {
				if (explorerBarExpanderHeaderAlternateBackgroundNormalBrushKey == null)
					explorerBarExpanderHeaderAlternateBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExplorerBarExpanderHeaderAlternateBackgroundNormalBrushKey");
				return explorerBarExpanderHeaderAlternateBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the explorer bar expander header alternate foreground normal background.
		/// </summary>
		public static ResourceKey ExplorerBarExpanderHeaderAlternateForegroundNormalBrushKey {
			// The value stored under this key is the alternate header foreground Brush.
			get {
				if (explorerBarExpanderHeaderAlternateForegroundNormalBrushKey == null)
					explorerBarExpanderHeaderAlternateForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExplorerBarExpanderHeaderAlternateForegroundNormalBrushKey");
				return explorerBarExpanderHeaderAlternateForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the explorer bar expander header background hover background.
		/// </summary>
		public static ResourceKey ExplorerBarExpanderHeaderBackgroundHoverBrushKey {
			// The value stored under this key is the header background Brush in the Hover state.
			get {
				if (explorerBarExpanderHeaderBackgroundHoverBrushKey == null)
					explorerBarExpanderHeaderBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExplorerBarExpanderHeaderBackgroundHoverBrushKey");
				return explorerBarExpanderHeaderBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the explorer bar expander header background normal background.
		/// </summary>
		public static ResourceKey ExplorerBarExpanderHeaderBackgroundNormalBrushKey {
			// The value stored under this key is the header background Brush in the Normal state.
			get {
				if (explorerBarExpanderHeaderBackgroundNormalBrushKey == null)
					explorerBarExpanderHeaderBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExplorerBarExpanderHeaderBackgroundNormalBrushKey");
				return explorerBarExpanderHeaderBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the explorer bar expander header foreground hover background.
		/// </summary>
		public static ResourceKey ExplorerBarExpanderHeaderForegroundHoverBrushKey {
			// The value stored under this key is the header foreground Brush in the Hover state.
			get {
				if (explorerBarExpanderHeaderForegroundHoverBrushKey == null)
					explorerBarExpanderHeaderForegroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExplorerBarExpanderHeaderForegroundHoverBrushKey");
				return explorerBarExpanderHeaderForegroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Brush"/> representing the explorer bar expander header foreground normal background.
		/// </summary>
		public static ResourceKey ExplorerBarExpanderHeaderForegroundNormalBrushKey {
			// The value stored under this key is the header foreground Brush in the Normal state.
			get {
				if (explorerBarExpanderHeaderForegroundNormalBrushKey == null)
					explorerBarExpanderHeaderForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExplorerBarExpanderHeaderForegroundNormalBrushKey");
				return explorerBarExpanderHeaderForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Double"/> representing the extra large2 font size double value.
		/// </summary>
		public static ResourceKey ExtraLarge2FontSizeDoubleKey {
			// Font size keys name Double values. The number in the id is part of the string and
			// must match exactly.
			get {
				if (extraLarge2FontSizeDoubleKey == null)
					extraLarge2FontSizeDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExtraLarge2FontSizeDoubleKey");
				return extraLarge2FontSizeDoubleKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Double"/> representing the extra large3 font size double value.
		/// </summary>
		public static ResourceKey ExtraLarge3FontSizeDoubleKey {
			// The value stored under this key must be a Double.
			get {
				if (extraLarge3FontSizeDoubleKey == null)
					extraLarge3FontSizeDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExtraLarge3FontSizeDoubleKey");
				return extraLarge3FontSizeDoubleKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Double"/> representing the extra large4 font size double value.
		/// </summary>
		public static ResourceKey ExtraLarge4FontSizeDoubleKey {
			// The value stored under this key must be a Double.
			get {
				if (extraLarge4FontSizeDoubleKey == null)
					extraLarge4FontSizeDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExtraLarge4FontSizeDoubleKey");
				return extraLarge4FontSizeDoubleKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Double"/> representing the extra large5 font size double value.
		/// </summary>
		public static ResourceKey ExtraLarge5FontSizeDoubleKey {
			// The value stored under this key must be a Double.
			get {
				if (extraLarge5FontSizeDoubleKey == null)
					extraLarge5FontSizeDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExtraLarge5FontSizeDoubleKey");
				return extraLarge5FontSizeDoubleKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Double"/> representing the extra large6 font size double value.
		/// </summary>
		public static ResourceKey ExtraLarge6FontSizeDoubleKey {
			// The value stored under this key must be a Double.
			get {
				if (extraLarge6FontSizeDoubleKey == null)
					extraLarge6FontSizeDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExtraLarge6FontSizeDoubleKey");
				return extraLarge6FontSizeDoubleKey;
			}
		}

		/// <summary>
		/// Gets a key for a <see cref="Double"/> representing the extra large font size double value.
		/// </summary>
		public static ResourceKey ExtraLargeFontSizeDoubleKey {
			// The id has no digit, so it is distinct from ExtraLarge2 through ExtraLarge6.
			get {
				if (extraLargeFontSizeDoubleKey == null)
					extraLargeFontSizeDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ExtraLargeFontSizeDoubleKey");
				return extraLargeFontSizeDoubleKey;
			}
		}
	}
}

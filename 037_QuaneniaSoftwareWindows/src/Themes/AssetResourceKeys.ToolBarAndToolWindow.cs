using System.Windows;

namespace QuaneniaSoftware.Windows.Themes
{
	/// <summary>
	/// Represents the resource keys for custom assets.
	/// </summary>
	public static partial class AssetResourceKeys
	{
		/// <summary>
		/// Gets the <see cref="ToolBar"/> drop down border brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarDropDownBorderNormalBrushKey
		{
			// The key is created on first read and cached, so every later read returns the same
			// instance. Lookups still work if two instances are ever made, because a
			// ComponentResourceKey compares equal to another with the same type and the same ID
			// string.
			get
			{
				// Null only before the first read. After that the cached key is returned unchanged
				// for the life of the process.
				if (toolBarDropDownBorderNormalBrushKey == null)
					toolBarDropDownBorderNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarDropDownBorderNormalBrushKey");
				// The ID string must stay identical to the key that theme dictionaries register
				// the brush under. If the text is renamed on only one side, the lookup finds
				// nothing and the fallback value is used.
				return toolBarDropDownBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> drop down border corner radius for normal state.
		/// </summary>
		public static ResourceKey ToolBarDropDownBorderNormalCornerRadiusKey
        {
            get
            {
                // Corner radius keys resolve to a CornerRadius value, not a brush. A theme that
                // stores a different type under this ID will fail where the value is applied.
                if (toolBarDropDownBorderNormalCornerRadiusKey == null)
					toolBarDropDownBorderNormalCornerRadiusKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarDropDownBorderNormalCornerRadiusKey");
				return toolBarDropDownBorderNormalCornerRadiusKey;
            }
        }

		/// <summary>
		/// Gets the <see cref="ToolBar"/> drop down glyph background brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarDropDownGlyphBackgroundNormalBrushKey
		{
			get
			{
				// The typeof(AssetResourceKeys) argument scopes the key to this assembly. A
				// dictionary that builds the key with another type will not match, even if the ID
				// string is the same.
				if (toolBarDropDownGlyphBackgroundNormalBrushKey == null)
					toolBarDropDownGlyphBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarDropDownGlyphBackgroundNormalBrushKey");
				return toolBarDropDownGlyphBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> edit background brush for disabled state.
		/// </summary>
		public static ResourceKey ToolBarEditBackgroundDisabledBrushKey
		{
			get
			{
				// The Disabled, Hover and Normal keys are separate entries, so a theme has to
				// supply each state it wants to differ from Normal.
				if (toolBarEditBackgroundDisabledBrushKey == null)
					toolBarEditBackgroundDisabledBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarEditBackgroundDisabledBrushKey");
				return toolBarEditBackgroundDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> edit background brush for hover state.
		/// </summary>
		public static ResourceKey ToolBarEditBackgroundHoverBrushKey
		{
			get
			{
				if (toolBarEditBackgroundHoverBrushKey == null)
					toolBarEditBackgroundHoverBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarEditBackgroundHoverBrushKey");
				return toolBarEditBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> edit background brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarEditBackgroundNormalBrushKey
		{
			get
			{
				if (toolBarEditBackgroundNormalBrushKey == null)
					toolBarEditBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarEditBackgroundNormalBrushKey");
				return toolBarEditBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> edit border brush for disabled state.
		/// </summary>
		public static ResourceKey ToolBarEditBorderDisabledBrushKey
		{
			get
			{
				if (toolBarEditBorderDisabledBrushKey == null)
					toolBarEditBorderDisabledBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarEditBorderDisabledBrushKey");
				return toolBarEditBorderDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> edit border brush for hover state.
		/// </summary>
		public static ResourceKey ToolBarEditBorderHoverBrushKey
		{
			get
			{
				if (toolBarEditBorderHoverBrushKey == null)
					toolBarEditBorderHoverBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarEditBorderHoverBrushKey");
				return toolBarEditBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> edit border brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarEditBorderNormalBrushKey
		{
			get
			{
				if (toolBarEditBorderNormalBrushKey == null)
					toolBarEditBorderNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarEditBorderNormalBrushKey");
				return toolBarEditBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> edit border corner radius for normal state.
		/// </summary>
		public static ResourceKey ToolBarEditBorderNormalCornerRadiusKey
		{
			get
			{
				if (toolBarEditBorderNormalCornerRadiusKey == null)
					toolBarEditBorderNormalCornerRadiusKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarEditBorderNormalCornerRadiusKey");
				return toolBarEditBorderNormalCornerRadiusKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> edit border thickness for normal state.
		/// </summary>
		public static ResourceKey ToolBarEditBorderNormalThicknessKey
		{
			get
			{
				// Thickness keys resolve to a Thickness. A single number such as 1 in a theme
				// means 1,1,1,1 on all four sides.
				if (toolBarEditBorderNormalThicknessKey == null)
					toolBarEditBorderNormalThicknessKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarEditBorderNormalThicknessKey");
				return toolBarEditBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> edit drop down button border brush for hover state.
		/// </summary>
		public static ResourceKey ToolBarEditDropDownButtonBorderHoverBrushKey
		{
			get
			{
				// Only the hover and pressed border keys exist for the drop down button. Any other
				// state has to come from keys outside this group.
				if (toolBarEditDropDownButtonBorderHoverBrushKey == null)
					toolBarEditDropDownButtonBorderHoverBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarEditDropDownButtonBorderHoverBrushKey");
				return toolBarEditDropDownButtonBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> edit drop down button border brush for pressed state.
		/// </summary>
		public static ResourceKey ToolBarEditDropDownButtonBorderPressedBrushKey
		{
			get
			{
				if (toolBarEditDropDownButtonBorderPressedBrushKey == null)
					toolBarEditDropDownButtonBorderPressedBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarEditDropDownButtonBorderPressedBrushKey");
				return toolBarEditDropDownButtonBorderPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> edit foreground brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarEditForegroundNormalBrushKey
		{
			get
			{
				if (toolBarEditForegroundNormalBrushKey == null)
					toolBarEditForegroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarEditForegroundNormalBrushKey");
				return toolBarEditForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery background brush for hover state.
		/// </summary>
		public static ResourceKey ToolBarGalleryBackgroundHoverBrushKey
		{
			get
			{
				if (toolBarGalleryBackgroundHoverBrushKey == null)
					toolBarGalleryBackgroundHoverBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryBackgroundHoverBrushKey");
				return toolBarGalleryBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery background brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarGalleryBackgroundNormalBrushKey
		{
			get
			{
				if (toolBarGalleryBackgroundNormalBrushKey == null)
					toolBarGalleryBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryBackgroundNormalBrushKey");
				return toolBarGalleryBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery border brush for hover state.
		/// </summary>
		public static ResourceKey ToolBarGalleryBorderHoverBrushKey
		{
			get
			{
				if (toolBarGalleryBorderHoverBrushKey == null)
					toolBarGalleryBorderHoverBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryBorderHoverBrushKey");
				return toolBarGalleryBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery border brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarGalleryBorderNormalBrushKey
		{
			get
			{
				if (toolBarGalleryBorderNormalBrushKey == null)
					toolBarGalleryBorderNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryBorderNormalBrushKey");
				return toolBarGalleryBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery button background brush for disabled state.
		/// </summary>
		public static ResourceKey ToolBarGalleryButtonBackgroundDisabledBrushKey
		{
			get
			{
				// The gallery button has both an outer border and an inner border key for each
				// state, so a theme can draw two nested outlines.
				if (toolBarGalleryButtonBackgroundDisabledBrushKey == null)
					toolBarGalleryButtonBackgroundDisabledBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryButtonBackgroundDisabledBrushKey");
				return toolBarGalleryButtonBackgroundDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery button background brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarGalleryButtonBackgroundNormalBrushKey
		{
			get
			{
				if (toolBarGalleryButtonBackgroundNormalBrushKey == null)
					toolBarGalleryButtonBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryButtonBackgroundNormalBrushKey");
				return toolBarGalleryButtonBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery button border brush for disabled state.
		/// </summary>
		public static ResourceKey ToolBarGalleryButtonBorderDisabledBrushKey
		{
			get
			{
				if (toolBarGalleryButtonBorderDisabledBrushKey == null)
					toolBarGalleryButtonBorderDisabledBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryButtonBorderDisabledBrushKey");
				return toolBarGalleryButtonBorderDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery button border brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarGalleryButtonBorderNormalBrushKey
		{
			get
			{
				if (toolBarGalleryButtonBorderNormalBrushKey == null)
					toolBarGalleryButtonBorderNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryButtonBorderNormalBrushKey");
				return toolBarGalleryButtonBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery button inner border brush for disabled state.
		/// </summary>
		public static ResourceKey ToolBarGalleryButtonInnerBorderDisabledBrushKey
		{
			get
			{
				if (toolBarGalleryButtonInnerBorderDisabledBrushKey == null)
					toolBarGalleryButtonInnerBorderDisabledBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryButtonInnerBorderDisabledBrushKey");
				return toolBarGalleryButtonInnerBorderDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery button inner border brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarGalleryButtonInnerBorderNormalBrushKey
		{
			get
			{
				if (toolBarGalleryButtonInnerBorderNormalBrushKey == null)
					toolBarGalleryButtonInnerBorderNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryButtonInnerBorderNormalBrushKey");
				return toolBarGalleryButtonInnerBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery item background brush for hover state.
		/// </summary>
		public static ResourceKey ToolBarGalleryItemBackgroundHoverBrushKey
		{
			get
			{
				// Gallery items use three states: Hover, Pressed and Selected, each with its own
				// background and border key.
				if (toolBarGalleryItemBackgroundHoverBrushKey == null)
					toolBarGalleryItemBackgroundHoverBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryItemBackgroundHoverBrushKey");
				return toolBarGalleryItemBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery item background brush for pressed state.
		/// </summary>
		public static ResourceKey ToolBarGalleryItemBackgroundPressedBrushKey
		{
			get
			{
				if (toolBarGalleryItemBackgroundPressedBrushKey == null)
					toolBarGalleryItemBackgroundPressedBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryItemBackgroundPressedBrushKey");
				return toolBarGalleryItemBackgroundPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery item background brush for selected state.
		/// </summary>
		public static ResourceKey ToolBarGalleryItemBackgroundSelectedBrushKey
		{
			get
			{
				if (toolBarGalleryItemBackgroundSelectedBrushKey == null)
					toolBarGalleryItemBackgroundSelectedBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryItemBackgroundSelectedBrushKey");
				return toolBarGalleryItemBackgroundSelectedBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery item border brush for hover state.
		/// </summary>
		public static ResourceKey ToolBarGalleryItemBorderHoverBrushKey
		{
			get
			{
				if (toolBarGalleryItemBorderHoverBrushKey == null)
					toolBarGalleryItemBorderHoverBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryItemBorderHoverBrushKey");
				return toolBarGalleryItemBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery item border brush for pressed state.
		/// </summary>
		public static ResourceKey ToolBarGalleryItemBorderPressedBrushKey
		{
			get
			{
				if (toolBarGalleryItemBorderPressedBrushKey == null)
					toolBarGalleryItemBorderPressedBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryItemBorderPressedBrushKey");
				return toolBarGalleryItemBorderPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gallery item border brush for selected state.
		/// </summary>
		public static ResourceKey ToolBarGalleryItemBorderSelectedBrushKey
		{
			get
			{
				if (toolBarGalleryItemBorderSelectedBrushKey == null)
					toolBarGalleryItemBorderSelectedBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGalleryItemBorderSelectedBrushKey");
				return toolBarGalleryItemBorderSelectedBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> gripper foreground brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarGripperForegroundNormalBrushKey
		{
			get
			{
				if (toolBarGripperForegroundNormalBrushKey == null)
					toolBarGripperForegroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarGripperForegroundNormalBrushKey");
				return toolBarGripperForegroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Gets the <see cref="ToolBar"/> horizontal background brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarHorizontalBackgroundNormalBrushKey
		{
			get
			{
				if (toolBarHorizontalBackgroundNormalBrushKey == null)
					toolBarHorizontalBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarHorizontalBackgroundNormalBrushKey");
				return toolBarHorizontalBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> horizontal border brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarHorizontalBorderNormalBrushKey
		{
			get
			{
				if (toolBarHorizontalBorderNormalBrushKey == null)
					toolBarHorizontalBorderNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarHorizontalBorderNormalBrushKey");
				return toolBarHorizontalBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> horizontal margin thickness for normal state.
		/// </summary>
		public static ResourceKey ToolBarHorizontalMarginNormalThicknessKey
		{
			get
			{
				// Horizontal and vertical toolbars use separate margin, padding, background and
				// border keys. A change meant for both orientations has to be made under both IDs.
				if (toolBarHorizontalMarginNormalThicknessKey == null)
					toolBarHorizontalMarginNormalThicknessKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarHorizontalMarginNormalThicknessKey");
				return toolBarHorizontalMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> horizontal padding thickness for normal state.
		/// </summary>
		public static ResourceKey ToolBarHorizontalPaddingNormalThicknessKey
		{
			get
			{
				// Padding is set apart from margin. For a toolbar with margin 2 and padding 1 on
				// every side, the content starts 3 units inside the space given to it.
				if (toolBarHorizontalPaddingNormalThicknessKey == null)
					toolBarHorizontalPaddingNormalThicknessKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarHorizontalPaddingNormalThicknessKey");
				return toolBarHorizontalPaddingNormalThicknessKey;
			}
		}
		
		/// <summary>
		/// Gets the <see cref="ToolBar"/> menu foreground brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarMenuForegroundNormalBrushKey
		{
			get
			{
				if (toolBarMenuForegroundNormalBrushKey == null)
					toolBarMenuForegroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarMenuForegroundNormalBrushKey");
				return toolBarMenuForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> overflow button foreground brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarOverflowButtonForegroundNormalBrushKey
		{
			get
			{
				if (toolBarOverflowButtonForegroundNormalBrushKey == null)
					toolBarOverflowButtonForegroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarOverflowButtonForegroundNormalBrushKey");
				return toolBarOverflowButtonForegroundNormalBrushKey;
			}
		}

        /// <summary>
        /// Gets the <see cref="ToolBar"/> overflow button horizontal background brush for normal state.
        /// </summary>
        public static ResourceKey ToolBarOverflowButtonHorizontalBackgroundNormalBrushKey
		{
			get
			{
				// The overflow button has separate horizontal and vertical background keys but
				// only one foreground key, which is shared by both orientations.
				if (toolBarOverflowButtonHorizontalBackgroundNormalBrushKey == null)
					toolBarOverflowButtonHorizontalBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarOverflowButtonHorizontalBackgroundNormalBrushKey");
				return toolBarOverflowButtonHorizontalBackgroundNormalBrushKey;
			}
		}

        /// <summary>
        /// Gets the <see cref="ToolBar"/> overflow button vertical background brush for normal state.
        /// </summary>
        public static ResourceKey ToolBarOverflowButtonVerticalBackgroundNormalBrushKey
		{
			get
			{
				if (toolBarOverflowButtonVerticalBackgroundNormalBrushKey == null)
					toolBarOverflowButtonVerticalBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarOverflowButtonVerticalBackgroundNormalBrushKey");
				return toolBarOverflowButtonVerticalBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> separator background brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarSeparatorBackgroundNormalBrushKey
		{
			get
			{
				if (toolBarSeparatorBackgroundNormalBrushKey == null)
					toolBarSeparatorBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarSeparatorBackgroundNormalBrushKey");
				return toolBarSeparatorBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> tray background brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarTrayBackgroundNormalBrushKey
		{
			get
			{
				// The tray background is a separate key from the toolbar background, so the two
				// surfaces can differ.
				if (toolBarTrayBackgroundNormalBrushKey == null)
					toolBarTrayBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarTrayBackgroundNormalBrushKey");
				return toolBarTrayBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> vertical background brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarVerticalBackgroundNormalBrushKey
		{
			get
			{
				if (toolBarVerticalBackgroundNormalBrushKey == null)
					toolBarVerticalBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarVerticalBackgroundNormalBrushKey");
				return toolBarVerticalBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> vertical border brush for normal state.
		/// </summary>
		public static ResourceKey ToolBarVerticalBorderNormalBrushKey
		{
			get
			{
				if (toolBarVerticalBorderNormalBrushKey == null)
					toolBarVerticalBorderNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarVerticalBorderNormalBrushKey");
				return toolBarVerticalBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> vertical margin thickness for normal state.
		/// </summary>
		public static ResourceKey ToolBarVerticalMarginNormalThicknessKey
		{
			get
			{
				if (toolBarVerticalMarginNormalThicknessKey == null)
					toolBarVerticalMarginNormalThicknessKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarVerticalMarginNormalThicknessKey");
				return toolBarVerticalMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolBar"/> vertical padding thickness for normal state.
		/// </summary>
		public static ResourceKey ToolBarVerticalPaddingNormalThicknessKey
		{
			get
			{
				if (toolBarVerticalPaddingNormalThicknessKey == null)
					toolBarVerticalPaddingNormalThicknessKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarVerticalPaddingNormalThicknessKey");
				return toolBarVerticalPaddingNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolTip"/> background brush for normal state.
		/// </summary>
		public static ResourceKey ToolTipBackgroundNormalBrushKey
		{
			get
			{
				if (toolTipBackgroundNormalBrushKey == null)
					toolTipBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolTipBackgroundNormalBrushKey");
				return toolTipBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolTip"/> border brush for normal state.
		/// </summary>
		public static ResourceKey ToolTipBorderNormalBrushKey
		{
			get
			{
				if (toolTipBorderNormalBrushKey == null)
					toolTipBorderNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolTipBorderNormalBrushKey");
				return toolTipBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolTip"/> border corner radius for normal state.
		/// </summary>
		public static ResourceKey ToolTipBorderNormalCornerRadiusKey
		{
			get
			{
				// The tooltip border corner radius key resolves to a CornerRadius.
				if (toolTipBorderNormalCornerRadiusKey == null)
					toolTipBorderNormalCornerRadiusKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolTipBorderNormalCornerRadiusKey");
				return toolTipBorderNormalCornerRadiusKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolTip"/> border thickness for normal state.
		/// </summary>
		public static ResourceKey ToolTipBorderNormalThicknessKey
		{
			get
			{
				if (toolTipBorderNormalThicknessKey == null)
					toolTipBorderNormalThicknessKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolTipBorderNormalThicknessKey");
				return toolTipBorderNormalThicknessKey;
			}
		}
		
		/// <summary>
		/// Gets the <see cref="ToolTip"/> foreground brush for normal state.
		/// </summary>
		public static ResourceKey ToolTipForegroundNormalBrushKey
		{
			get
			{
				if (toolTipForegroundNormalBrushKey == null)
					toolTipForegroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolTipForegroundNormalBrushKey");
				return toolTipForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolTip"/> padding thickness for normal state.
		/// </summary>
		public static ResourceKey ToolTipPaddingNormalThicknessKey
		{
			get
			{
				if (toolTipPaddingNormalThicknessKey == null)
					toolTipPaddingNormalThicknessKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolTipPaddingNormalThicknessKey");
				return toolTipPaddingNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolTip"/> shadow elevation for normal state.
		/// </summary>
		public static ResourceKey ToolTipShadowElevationInt32Key
		{
			get
			{
				// The Int32 in the name states the value type. A theme must store a System.Int32
				// under this ID, not a double, or the lookup result will not convert where an
				// integer is expected.
				if (toolTipShadowElevationInt32Key == null)
					toolTipShadowElevationInt32Key = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolTipShadowElevationInt32Key");
				return toolTipShadowElevationInt32Key;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> background brush for normal state.
		/// </summary>
		public static ResourceKey ToolWindowContainerBackgroundNormalBrushKey
        {
            get
            {
                // This region switches from ToolBar and ToolTip keys to ToolWindowContainer keys.
                // The naming pattern is the same: control, part, state, then value type.
                if (toolWindowContainerBackgroundNormalBrushKey == null)
					toolWindowContainerBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerBackgroundNormalBrushKey");
				return toolWindowContainerBackgroundNormalBrushKey;
            }
        }

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab control border thickness for normal state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabControlBorderNormalThicknessKey
		{
			get
			{
				if (toolWindowContainerTabControlBorderNormalThicknessKey == null)
					toolWindowContainerTabControlBorderNormalThicknessKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabControlBorderNormalThicknessKey");
				return toolWindowContainerTabControlBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab control header bottom margin for normal state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabControlHeaderBottomMarginNormalThicknessKey
		{
			get
			{
				// The header top and bottom margins are separate Thickness keys, so the margin
				// above and below the tab strip can be set on their own.
				if (toolWindowContainerTabControlHeaderBottomMarginNormalThicknessKey == null)
					toolWindowContainerTabControlHeaderBottomMarginNormalThicknessKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabControlHeaderBottomMarginNormalThicknessKey");
				return toolWindowContainerTabControlHeaderBottomMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab control header top margin for normal state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabControlHeaderTopMarginNormalThicknessKey
		{
			get
			{
				if (toolWindowContainerTabControlHeaderTopMarginNormalThicknessKey == null)
					toolWindowContainerTabControlHeaderTopMarginNormalThicknessKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabControlHeaderTopMarginNormalThicknessKey");
				return toolWindowContainerTabControlHeaderTopMarginNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab item background brush for hover state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabItemBackgroundHoverBrushKey
		{
			get
			{
				if (toolWindowContainerTabItemBackgroundHoverBrushKey == null)
					toolWindowContainerTabItemBackgroundHoverBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemBackgroundHoverBrushKey");
				return toolWindowContainerTabItemBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab item background brush for normal state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabItemBackgroundNormalBrushKey
		{
			get
			{
				if (toolWindowContainerTabItemBackgroundNormalBrushKey == null)
					toolWindowContainerTabItemBackgroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemBackgroundNormalBrushKey");
				return toolWindowContainerTabItemBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab item background brush for selected state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabItemBackgroundSelectedBrushKey
		{
			get
			{
				if (toolWindowContainerTabItemBackgroundSelectedBrushKey == null)
					toolWindowContainerTabItemBackgroundSelectedBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemBackgroundSelectedBrushKey");
				return toolWindowContainerTabItemBackgroundSelectedBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab item border brush for hover state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabItemBorderHoverBrushKey
		{
			get
			{
				if (toolWindowContainerTabItemBorderHoverBrushKey == null)
					toolWindowContainerTabItemBorderHoverBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemBorderHoverBrushKey");
				return toolWindowContainerTabItemBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab item border brush for normal state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabItemBorderNormalBrushKey
		{
			get
			{
				if (toolWindowContainerTabItemBorderNormalBrushKey == null)
					toolWindowContainerTabItemBorderNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemBorderNormalBrushKey");
				return toolWindowContainerTabItemBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab item border corner radius for normal state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabItemBorderNormalCornerRadiusKey
		{
			get
			{
				// The corner radius and thickness of the tab item border apply to every state.
				// Only the brushes change between Hover, Normal and Selected.
				if (toolWindowContainerTabItemBorderNormalCornerRadiusKey == null)
					toolWindowContainerTabItemBorderNormalCornerRadiusKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemBorderNormalCornerRadiusKey");
				return toolWindowContainerTabItemBorderNormalCornerRadiusKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab item border thickness for normal state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabItemBorderNormalThicknessKey
		{
			get
			{
				if (toolWindowContainerTabItemBorderNormalThicknessKey == null)
					toolWindowContainerTabItemBorderNormalThicknessKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemBorderNormalThicknessKey");
				return toolWindowContainerTabItemBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab item border brush for selected state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabItemBorderSelectedBrushKey
		{
			get
			{
				if (toolWindowContainerTabItemBorderSelectedBrushKey == null)
					toolWindowContainerTabItemBorderSelectedBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemBorderSelectedBrushKey");
				return toolWindowContainerTabItemBorderSelectedBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab item bottom margin for normal state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabItemBottomMarginNormalThicknessKey
		{
			get
			{
				// The tab item bottom margin is a Thickness key whose bottom side sets the space
				// under each tab. The key name is all that ties it to that side.
				if (toolWindowContainerTabItemBottomMarginNormalThicknessKey == null)
					toolWindowContainerTabItemBottomMarginNormalThicknessKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemBottomMarginNormalThicknessKey");
				return toolWindowContainerTabItemBottomMarginNormalThicknessKey;
			}
		}
		
		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab item foreground brush for hover state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabItemForegroundHoverBrushKey
		{
			get
			{
				// The tab item foreground has only Hover and Normal keys. A selected tab uses
				// whichever of these the template applies.
				if (toolWindowContainerTabItemForegroundHoverBrushKey == null)
					toolWindowContainerTabItemForegroundHoverBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemForegroundHoverBrushKey");
				return toolWindowContainerTabItemForegroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolWindowContainer"/> tab item foreground brush for normal state.
		/// </summary>
		public static ResourceKey ToolWindowContainerTabItemForegroundNormalBrushKey
		{
			get
			{
				if (toolWindowContainerTabItemForegroundNormalBrushKey == null)
					toolWindowContainerTabItemForegroundNormalBrushKey = new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemForegroundNormalBrushKey");
				return toolWindowContainerTabItemForegroundNormalBrushKey;
			}
		}
	}
}

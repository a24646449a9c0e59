using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Themes
{
	/// <summary>
	/// Defines all resource keys exposed by the Workspace.
	/// </summary>
	public static partial class AssetResourceKeys
	{
		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the border of a scroll bar button in the highlighted or hover state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonBorderHoverBrushKey 
		{ 
			get 
			{
				// The key is built on first read and cached, so every later read returns the same
				// instance. Its id string must match the x:Key used for this brush in the theme
				// dictionaries, or lookups find nothing.
				if (workspaceScrollBarButtonBorderHoverBrushKey == null)
					workspaceScrollBarButtonBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonBorderHoverBrushKey");
				// ComponentResourceKey equality compares the type and the id. Two instances built
				// by racing first reads still find the same resource.
				return workspaceScrollBarButtonBorderHoverBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the border of a scroll bar button in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonBorderNormalBrushKey 
		{ 
			get 
			{
				// The key is created lazily on first access. Renaming the id string breaks every
				// XAML or code reference that resolves this brush by key.
				if (workspaceScrollBarButtonBorderNormalBrushKey == null)
					workspaceScrollBarButtonBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonBorderNormalBrushKey");
				return workspaceScrollBarButtonBorderNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the border of a scroll bar button in the pressed state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonBorderPressedBrushKey 
		{ 
			get 
			{
				// The type passed here picks the assembly whose generic theme is searched, so it
				// must stay typeof(AssetResourceKeys) for all keys in this class.
				if (workspaceScrollBarButtonBorderPressedBrushKey == null)
					workspaceScrollBarButtonBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonBorderPressedBrushKey");
				return workspaceScrollBarButtonBorderPressedBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer glyph of a scroll bar button in the disabled state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonGlyphBackgroundDisabledBrushKey 
		{ 
			get 
			{
				// The cache field stays null until this getter first runs. After that it is never
				// reassigned, so the key is stable for the process lifetime.
				if (workspaceScrollBarButtonGlyphBackgroundDisabledBrushKey == null)
					workspaceScrollBarButtonGlyphBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonGlyphBackgroundDisabledBrushKey");
				return workspaceScrollBarButtonGlyphBackgroundDisabledBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer glyph of a scroll bar button in the highlighted or hover state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonGlyphBackgroundHoverBrushKey 
		{ 
			get 
			{
				// The id repeats the property name exactly. Keeping that pairing lets the XAML key
				// and the property be found from each other.
				if (workspaceScrollBarButtonGlyphBackgroundHoverBrushKey == null)
					workspaceScrollBarButtonGlyphBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonGlyphBackgroundHoverBrushKey");
				return workspaceScrollBarButtonGlyphBackgroundHoverBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer glyph of a scroll bar button in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonGlyphBackgroundNormalBrushKey 
		{ 
			get 
			{
				// Lazily created. Any equal ComponentResourceKey with the same type and id would
				// resolve the same brush, so caching saves allocation and does not change lookup
				// identity.
				if (workspaceScrollBarButtonGlyphBackgroundNormalBrushKey == null)
					workspaceScrollBarButtonGlyphBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonGlyphBackgroundNormalBrushKey");
				return workspaceScrollBarButtonGlyphBackgroundNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer glyph of a scroll bar button in the pressed state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonGlyphBackgroundPressedBrushKey 
		{ 
			get 
			{
				// The pressed-state glyph key follows the same pattern. The type and the string id
				// together form the lookup identity.
				if (workspaceScrollBarButtonGlyphBackgroundPressedBrushKey == null)
					workspaceScrollBarButtonGlyphBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonGlyphBackgroundPressedBrushKey");
				return workspaceScrollBarButtonGlyphBackgroundPressedBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer horizontal portion of a scroll bar button in the disabled state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonHorizontalBackgroundDisabledBrushKey 
		{ 
			get 
			{
				// The disabled horizontal background key is created once. Its id must match the
				// dictionary entry exactly, including case.
				if (workspaceScrollBarButtonHorizontalBackgroundDisabledBrushKey == null)
					workspaceScrollBarButtonHorizontalBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonHorizontalBackgroundDisabledBrushKey");
				return workspaceScrollBarButtonHorizontalBackgroundDisabledBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer horizontal portion of a scroll bar button in the highlighted or hover state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonHorizontalBackgroundHoverBrushKey 
		{ 
			get 
			{
				// Hover variant of the horizontal background. The same lazy creation applies, and
				// equality depends only on the type and the id.
				if (workspaceScrollBarButtonHorizontalBackgroundHoverBrushKey == null)
					workspaceScrollBarButtonHorizontalBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonHorizontalBackgroundHoverBrushKey");
				return workspaceScrollBarButtonHorizontalBackgroundHoverBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer horizontal portion of a scroll bar button in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonHorizontalBackgroundNormalBrushKey 
		{ 
			get 
			{
				// Normal-state horizontal background key. It is built on demand and then reused on
				// every later read.
				if (workspaceScrollBarButtonHorizontalBackgroundNormalBrushKey == null)
					workspaceScrollBarButtonHorizontalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonHorizontalBackgroundNormalBrushKey");
				return workspaceScrollBarButtonHorizontalBackgroundNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer horizontal portion of a scroll bar button in the pressed state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonHorizontalBackgroundPressedBrushKey 
		{ 
			get 
			{
				// Pressed horizontal background key. If the id string changes, any dictionary
				// entry still keyed by the old name becomes unreachable through this property.
				if (workspaceScrollBarButtonHorizontalBackgroundPressedBrushKey == null)
					workspaceScrollBarButtonHorizontalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonHorizontalBackgroundPressedBrushKey");
				return workspaceScrollBarButtonHorizontalBackgroundPressedBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the inner border of a scroll bar button in the disabled state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonInnerBorderDisabledBrushKey 
		{ 
			get 
			{
				// Inner border, disabled state. This key is created once and cached in its own
				// field, which no other property shares.
				if (workspaceScrollBarButtonInnerBorderDisabledBrushKey == null)
					workspaceScrollBarButtonInnerBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonInnerBorderDisabledBrushKey");
				return workspaceScrollBarButtonInnerBorderDisabledBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the inner border of a scroll bar button in the highlighted or hover state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonInnerBorderHoverBrushKey 
		{ 
			get 
			{
				// Inner border, hover state. Each property owns a separate cache field, so
				// copy-pasting a getter must also rename the field.
				if (workspaceScrollBarButtonInnerBorderHoverBrushKey == null)
					workspaceScrollBarButtonInnerBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonInnerBorderHoverBrushKey");
				return workspaceScrollBarButtonInnerBorderHoverBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the inner border of a scroll bar button in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonInnerBorderNormalBrushKey 
		{ 
			get 
			{
				// Inner border, normal state. If the wrong field name is used, this property would
				// return another property's key.
				if (workspaceScrollBarButtonInnerBorderNormalBrushKey == null)
					workspaceScrollBarButtonInnerBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonInnerBorderNormalBrushKey");
				return workspaceScrollBarButtonInnerBorderNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the inner border of a scroll bar button in the pressed state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonInnerBorderPressedBrushKey 
		{ 
			get 
			{
				// Inner border, pressed state. The key is built on first read with the matching id
				// string.
				if (workspaceScrollBarButtonInnerBorderPressedBrushKey == null)
					workspaceScrollBarButtonInnerBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonInnerBorderPressedBrushKey");
				return workspaceScrollBarButtonInnerBorderPressedBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer vertical portion of a scroll bar button in the disabled state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonVerticalBackgroundDisabledBrushKey 
		{ 
			get 
			{
				// Disabled vertical background key. It is created lazily, and equality depends
				// only on the owning type and the id.
				if (workspaceScrollBarButtonVerticalBackgroundDisabledBrushKey == null)
					workspaceScrollBarButtonVerticalBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonVerticalBackgroundDisabledBrushKey");
				return workspaceScrollBarButtonVerticalBackgroundDisabledBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer vertical portion of a scroll bar button in the highlighted or hover state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonVerticalBackgroundHoverBrushKey 
		{ 
			get 
			{
				// Hover vertical background key. The id string and the property name must stay
				// identical for consistency with the XAML keys.
				if (workspaceScrollBarButtonVerticalBackgroundHoverBrushKey == null)
					workspaceScrollBarButtonVerticalBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonVerticalBackgroundHoverBrushKey");
				return workspaceScrollBarButtonVerticalBackgroundHoverBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer vertical portion of a scroll bar button in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonVerticalBackgroundNormalBrushKey 
		{ 
			get 
			{
				// Normal vertical background key. It is cached after the first call.
				if (workspaceScrollBarButtonVerticalBackgroundNormalBrushKey == null)
					workspaceScrollBarButtonVerticalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonVerticalBackgroundNormalBrushKey");
				return workspaceScrollBarButtonVerticalBackgroundNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer vertical portion of a scroll bar button in the pressed state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarButtonVerticalBackgroundPressedBrushKey 
		{ 
			get 
			{
				// Pressed vertical background key. This property has its own cache field and its
				// own id.
				if (workspaceScrollBarButtonVerticalBackgroundPressedBrushKey == null)
					workspaceScrollBarButtonVerticalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonVerticalBackgroundPressedBrushKey");
				return workspaceScrollBarButtonVerticalBackgroundPressedBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the background of a horizontal scroll bar in the disabled state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarHorizontalBackgroundDisabledBrushKey 
		{ 
			get 
			{
				// Horizontal scroll bar background, disabled. This key is built once and reused
				// afterward.
				if (workspaceScrollBarHorizontalBackgroundDisabledBrushKey == null)
					workspaceScrollBarHorizontalBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarHorizontalBackgroundDisabledBrushKey");
				return workspaceScrollBarHorizontalBackgroundDisabledBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the background of a horizontal scroll bar in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarHorizontalBackgroundNormalBrushKey 
		{ 
			get 
			{
				// Horizontal scroll bar background, normal. Lookups only succeed if a theme
				// dictionary defines an entry with this exact key.
				if (workspaceScrollBarHorizontalBackgroundNormalBrushKey == null)
					workspaceScrollBarHorizontalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarHorizontalBackgroundNormalBrushKey");
				return workspaceScrollBarHorizontalBackgroundNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the background of a horizontal scroll bar in the pressed state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarHorizontalBackgroundPressedBrushKey 
		{ 
			get 
			{
				// Horizontal scroll bar background, pressed. The key is created lazily on first
				// access.
				if (workspaceScrollBarHorizontalBackgroundPressedBrushKey == null)
					workspaceScrollBarHorizontalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarHorizontalBackgroundPressedBrushKey");
				return workspaceScrollBarHorizontalBackgroundPressedBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the border of a scroll bar thumb in the highlighted or hover state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbBorderHoverBrushKey 
		{ 
			get 
			{
				// Thumb border, hover. The cache field is checked for null so the key is allocated
				// only once.
				if (workspaceScrollBarThumbBorderHoverBrushKey == null)
					workspaceScrollBarThumbBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbBorderHoverBrushKey");
				return workspaceScrollBarThumbBorderHoverBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the border of a scroll bar thumb in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbBorderNormalBrushKey 
		{ 
			get 
			{
				// Thumb border, normal. This key has the same type and id structure as all the
				// others in the class.
				if (workspaceScrollBarThumbBorderNormalBrushKey == null)
					workspaceScrollBarThumbBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbBorderNormalBrushKey");
				return workspaceScrollBarThumbBorderNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the border of a scroll bar thumb in the pressed state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbBorderPressedBrushKey 
		{ 
			get 
			{
				// Thumb border, pressed. The id must match the theme entry exactly.
				if (workspaceScrollBarThumbBorderPressedBrushKey == null)
					workspaceScrollBarThumbBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbBorderPressedBrushKey");
				return workspaceScrollBarThumbBorderPressedBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer glyph of a scroll bar thumb in the highlighted or hover state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbGlyphBackgroundHoverBrushKey 
		{ 
			get 
			{
				// Thumb glyph background, hover. This key is created on first read.
				if (workspaceScrollBarThumbGlyphBackgroundHoverBrushKey == null)
					workspaceScrollBarThumbGlyphBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbGlyphBackgroundHoverBrushKey");
				return workspaceScrollBarThumbGlyphBackgroundHoverBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer glyph of a scroll bar thumb in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbGlyphBackgroundNormalBrushKey 
		{ 
			get 
			{
				// Thumb glyph background, normal. It is cached in its own field after the first
				// read.
				if (workspaceScrollBarThumbGlyphBackgroundNormalBrushKey == null)
					workspaceScrollBarThumbGlyphBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbGlyphBackgroundNormalBrushKey");
				return workspaceScrollBarThumbGlyphBackgroundNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer glyph of a scroll bar thumb in the pressed state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbGlyphBackgroundPressedBrushKey 
		{ 
			get 
			{
				// Thumb glyph background, pressed. Lookup identity comes from the type and the id
				// string.
				if (workspaceScrollBarThumbGlyphBackgroundPressedBrushKey == null)
					workspaceScrollBarThumbGlyphBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbGlyphBackgroundPressedBrushKey");
				return workspaceScrollBarThumbGlyphBackgroundPressedBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the highlight of a glyph of a scroll bar thumb in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbGlyphHighlightNormalBrushKey 
		{ 
			get 
			{
				// Thumb glyph highlight has only a normal-state key here. It is created lazily
				// like the rest.
				if (workspaceScrollBarThumbGlyphHighlightNormalBrushKey == null)
					workspaceScrollBarThumbGlyphHighlightNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbGlyphHighlightNormalBrushKey");
				return workspaceScrollBarThumbGlyphHighlightNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer horizontal portion of a scroll bar thumb in the highlighted or hover state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbHorizontalBackgroundHoverBrushKey 
		{ 
			get 
			{
				// Thumb horizontal background, hover. This key is built once.
				if (workspaceScrollBarThumbHorizontalBackgroundHoverBrushKey == null)
					workspaceScrollBarThumbHorizontalBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbHorizontalBackgroundHoverBrushKey");
				return workspaceScrollBarThumbHorizontalBackgroundHoverBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer horizontal portion of a scroll bar thumb in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbHorizontalBackgroundNormalBrushKey 
		{ 
			get 
			{
				// Thumb horizontal background, normal. The id string must stay in step with the
				// XAML key.
				if (workspaceScrollBarThumbHorizontalBackgroundNormalBrushKey == null)
					workspaceScrollBarThumbHorizontalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbHorizontalBackgroundNormalBrushKey");
				return workspaceScrollBarThumbHorizontalBackgroundNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer horizontal portion of a scroll bar thumb in the pressed state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbHorizontalBackgroundPressedBrushKey 
		{ 
			get 
			{
				// Thumb horizontal background, pressed. The key is cached after first use.
				if (workspaceScrollBarThumbHorizontalBackgroundPressedBrushKey == null)
					workspaceScrollBarThumbHorizontalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbHorizontalBackgroundPressedBrushKey");
				return workspaceScrollBarThumbHorizontalBackgroundPressedBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer vertical portion of a scroll bar thumb in the highlighted or hover state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbVerticalBackgroundHoverBrushKey 
		{ 
			get 
			{
				// Thumb vertical background, hover. It is created on demand.
				if (workspaceScrollBarThumbVerticalBackgroundHoverBrushKey == null)
					workspaceScrollBarThumbVerticalBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbVerticalBackgroundHoverBrushKey");
				return workspaceScrollBarThumbVerticalBackgroundHoverBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer vertical portion of a scroll bar thumb in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbVerticalBackgroundNormalBrushKey 
		{ 
			get 
			{
				// Thumb vertical background, normal. This property has its own field and its own
				// id.
				if (workspaceScrollBarThumbVerticalBackgroundNormalBrushKey == null)
					workspaceScrollBarThumbVerticalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbVerticalBackgroundNormalBrushKey");
				return workspaceScrollBarThumbVerticalBackgroundNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the outer vertical portion of a scroll bar thumb in the pressed state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarThumbVerticalBackgroundPressedBrushKey 
		{ 
			get 
			{
				// Thumb vertical background, pressed. This key is built lazily.
				if (workspaceScrollBarThumbVerticalBackgroundPressedBrushKey == null)
					workspaceScrollBarThumbVerticalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarThumbVerticalBackgroundPressedBrushKey");
				return workspaceScrollBarThumbVerticalBackgroundPressedBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the background of a vertical scroll bar in the disabled state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarVerticalBackgroundDisabledBrushKey 
		{ 
			get 
			{
				// Vertical scroll bar background, disabled. It is created once and reused.
				if (workspaceScrollBarVerticalBackgroundDisabledBrushKey == null)
					workspaceScrollBarVerticalBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarVerticalBackgroundDisabledBrushKey");
				return workspaceScrollBarVerticalBackgroundDisabledBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the background of a vertical scroll bar in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarVerticalBackgroundNormalBrushKey 
		{ 
			get 
			{
				// Vertical scroll bar background, normal. The id must match the dictionary entry.
				if (workspaceScrollBarVerticalBackgroundNormalBrushKey == null)
					workspaceScrollBarVerticalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarVerticalBackgroundNormalBrushKey");
				return workspaceScrollBarVerticalBackgroundNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the background of a vertical scroll bar in the pressed state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollBarVerticalBackgroundPressedBrushKey 
		{ 
			get 
			{
				// Vertical scroll bar background, pressed. The key is cached after the first read.
				if (workspaceScrollBarVerticalBackgroundPressedBrushKey == null)
					workspaceScrollBarVerticalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarVerticalBackgroundPressedBrushKey");
				return workspaceScrollBarVerticalBackgroundPressedBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the background of a scroll viewer spacer in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceScrollViewerSpacerBackgroundNormalBrushKey 
		{ 
			get 
			{
				// Scroll viewer spacer background. Only a normal-state key exists for it here.
				if (workspaceScrollViewerSpacerBackgroundNormalBrushKey == null)
					workspaceScrollViewerSpacerBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollViewerSpacerBackgroundNormalBrushKey");
				return workspaceScrollViewerSpacerBackgroundNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the background of a horizontal tool bar tray in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceToolBarTrayHorizontalBackgroundNormalBrushKey 
		{ 
			get 
			{
				// Horizontal tool bar tray background. It is lazily created and cached.
				if (workspaceToolBarTrayHorizontalBackgroundNormalBrushKey == null)
					workspaceToolBarTrayHorizontalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceToolBarTrayHorizontalBackgroundNormalBrushKey");
				return workspaceToolBarTrayHorizontalBackgroundNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the border of a horizontal tool bar tray in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceToolBarTrayHorizontalBorderNormalBrushKey 
		{ 
			get 
			{
				// Horizontal tool bar tray border. The id string must stay identical to the
				// property name.
				if (workspaceToolBarTrayHorizontalBorderNormalBrushKey == null)
					workspaceToolBarTrayHorizontalBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceToolBarTrayHorizontalBorderNormalBrushKey");
				return workspaceToolBarTrayHorizontalBorderNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the background of a round tool bar tray in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceToolBarTrayRoundBackgroundNormalBrushKey 
		{ 
			get 
			{
				// Round tool bar tray background. This key is built on first access.
				if (workspaceToolBarTrayRoundBackgroundNormalBrushKey == null)
					workspaceToolBarTrayRoundBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceToolBarTrayRoundBackgroundNormalBrushKey");
				return workspaceToolBarTrayRoundBackgroundNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the border of a round tool bar tray in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceToolBarTrayRoundBorderNormalBrushKey 
		{ 
			get 
			{
				// Round tool bar tray border. The type and the id form its identity.
				if (workspaceToolBarTrayRoundBorderNormalBrushKey == null)
					workspaceToolBarTrayRoundBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceToolBarTrayRoundBorderNormalBrushKey");
				return workspaceToolBarTrayRoundBorderNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to fill the background of a vertical tool bar tray in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceToolBarTrayVerticalBackgroundNormalBrushKey 
		{ 
			get 
			{
				// Vertical tool bar tray background. It is cached after creation.
				if (workspaceToolBarTrayVerticalBackgroundNormalBrushKey == null)
					workspaceToolBarTrayVerticalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceToolBarTrayVerticalBackgroundNormalBrushKey");
				return workspaceToolBarTrayVerticalBackgroundNormalBrushKey; 
			} 
		}

		/// <summary>
		/// Gets a resource key for a <see cref="Brush"/> used to draw the border of a vertical tool bar tray in the normal state.
		/// </summary>
		/// <value>The resource key, which can be used as a static resource reference in XAML or via <see cref="FrameworkElement.FindResource"/>.</value>
		public static ResourceKey WorkspaceToolBarTrayVerticalBorderNormalBrushKey 
		{ 
			get 
			{
				// Vertical tool bar tray border. This key is created lazily like every other key
				// in this class.
				if (workspaceToolBarTrayVerticalBorderNormalBrushKey == null)
					workspaceToolBarTrayVerticalBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceToolBarTrayVerticalBorderNormalBrushKey");
				return workspaceToolBarTrayVerticalBorderNormalBrushKey; 
			} 
		}
	}
}

using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace QuaneniaSoftware.Windows.Themes
{
	/// <summary>
	/// Provides resource keys for resources defined in the library.
	/// </summary>
	public static partial class AssetResourceKeys
	{
		/// <summary>
		/// Gets a resource key used to reference a Boolean value that indicates whether to use the alternate style for a backstage window title bar.
		/// </summary>
		/// <value>The resource key used to reference a Boolean value that indicates whether to use the alternate style for a backstage window title bar.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Boolean"/> (default is <see langword="false"/>)</description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BackstageWindowTitleBarUseAlternateStyleBooleanKey
		{
			// The key is built on first read and cached in the backing field, so every later read
			// returns the same instance. Theme dictionaries and styles can compare against a
			// single object for the life of the process.
			get
			{
				// Null is the only "not yet built" marker. Nothing in this class assigns the field
				// back to null, so the key is built at most once per field, apart from concurrent
				// first reads.
				if (backstageWindowTitleBarUseAlternateStyleBooleanKey == null)
					backstageWindowTitleBarUseAlternateStyleBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageWindowTitleBarUseAlternateStyleBooleanKey");
				// ComponentResourceKey compares by owner type plus id string. Even if two first
				// reads race and each build a key, both keys resolve the same resource. The id
				// string must match the x:Key used in the theme XAML character for character, or
				// lookups silently fall back to no value.
				return backstageWindowTitleBarUseAlternateStyleBooleanKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a normal corner radius for that badge border.
		/// </summary>
		/// <value>The resource key used to reference a normal corner radius for that badge border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.CornerRadius"/> (default is <c>NormalCornerRadiusDefault</c>)</description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BadgeBorderNormalCornerRadiusKey
		{
			// The id string repeats the property name exactly. Renaming the property without
			// renaming the string keeps old XAML working, while renaming the string breaks every
			// dictionary that defines this key.
			get
			{
				// The value stored under this key must be a CornerRadius. A Thickness or a double
				// put here would fail when a template binds it to Border.CornerRadius.
				if (badgeBorderNormalCornerRadiusKey == null)
					badgeBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BadgeBorderNormalCornerRadiusKey");
				// Returns the cached key. Callers may use it with DynamicResource, so a theme swap
				// that redefines the value updates badges already on screen.
				return badgeBorderNormalCornerRadiusKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a checked hover background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a checked hover background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBackgroundCheckedHoverBrushKey
		{
			// Bullet brush keys come in normal, hover, pressed and disabled variants, with checked
			// combinations. A theme must define each one it expects templates to use, because a
			// missing key leaves that state's brush unset rather than falling back to the normal
			// brush.
			get
			{
				// Built on first access only. Reading the property has no other side effect, so
				// calling it from XAML markup extensions at load time is fine.
				if (bulletBackgroundCheckedHoverBrushKey == null)
					bulletBackgroundCheckedHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBackgroundCheckedHoverBrushKey");
				return bulletBackgroundCheckedHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a checked normal background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a checked normal background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBackgroundCheckedNormalBrushKey
		{
			// The checked normal brush is the resting look for a checked bullet. Hover and pressed
			// variants override it only while those interactions are active.
			get
			{
				// The owner type is always typeof(AssetResourceKeys). The key is therefore scoped
				// to this class's assembly, and its resources are found in that assembly's generic
				// theme dictionaries.
				if (bulletBackgroundCheckedNormalBrushKey == null)
					bulletBackgroundCheckedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBackgroundCheckedNormalBrushKey");
				return bulletBackgroundCheckedNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a checked pressed background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a checked pressed background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBackgroundCheckedPressedBrushKey
		{
			// The checked pressed brush applies while the pointer is down on a checked bullet.
			get
			{
				// Same lazy pattern as the other keys. The id string must stay identical to the
				// XAML x:Key.
				if (bulletBackgroundCheckedPressedBrushKey == null)
					bulletBackgroundCheckedPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBackgroundCheckedPressedBrushKey");
				return bulletBackgroundCheckedPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a disabled background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a disabled background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBackgroundDisabledBrushKey
		{
			// The disabled brush has no checked variant here. A disabled checked bullet draws its
			// background from this key as well, unless the glyph keys further down cover it.
			get
			{
				// The id string is the same text as the property name, which keeps code lookups
				// and XAML keys in one-to-one correspondence.
				if (bulletBackgroundDisabledBrushKey == null)
					bulletBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBackgroundDisabledBrushKey");
				return bulletBackgroundDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a hover background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a hover background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBackgroundHoverBrushKey
		{
			// The hover brush for an unchecked bullet. The checked hover case has its own key
			// above.
			get
			{
				// Built once and cached, like the other keys.
				if (bulletBackgroundHoverBrushKey == null)
					bulletBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBackgroundHoverBrushKey");
				return bulletBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a normal background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a normal background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBackgroundNormalBrushKey
		{
			// The resting background for an unchecked, enabled bullet.
			get
			{
				// The id string must match the XAML x:Key exactly, including case.
				if (bulletBackgroundNormalBrushKey == null)
					bulletBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBackgroundNormalBrushKey");
				return bulletBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a pressed background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a pressed background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBackgroundPressedBrushKey
		{
			// The pressed brush for an unchecked bullet.
			get
			{
				// Built once and cached, like the other keys.
				if (bulletBackgroundPressedBrushKey == null)
					bulletBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBackgroundPressedBrushKey");
				return bulletBackgroundPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a checked hover border brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a checked hover border brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBorderCheckedHoverBrushKey
		{
			// Border brush counterpart to the checked hover background. Border and background keys
			// are separate, so a theme can change one without the other.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletBorderCheckedHoverBrushKey == null)
					bulletBorderCheckedHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBorderCheckedHoverBrushKey");
				return bulletBorderCheckedHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a checked normal border brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a checked normal border brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBorderCheckedNormalBrushKey
		{
			// The border for a checked bullet at rest.
			get
			{
				// Built once and cached.
				if (bulletBorderCheckedNormalBrushKey == null)
					bulletBorderCheckedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBorderCheckedNormalBrushKey");
				return bulletBorderCheckedNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a checked pressed border brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a checked pressed border brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBorderCheckedPressedBrushKey
		{
			// The border for a checked bullet while pressed.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletBorderCheckedPressedBrushKey == null)
					bulletBorderCheckedPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBorderCheckedPressedBrushKey");
				return bulletBorderCheckedPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a disabled border brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a disabled border brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBorderDisabledBrushKey
		{
			// The border for a disabled bullet, shared by checked and unchecked states because no
			// checked disabled border key exists at this level.
			get
			{
				// Built once and cached.
				if (bulletBorderDisabledBrushKey == null)
					bulletBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBorderDisabledBrushKey");
				return bulletBorderDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a hover border brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a hover border brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBorderHoverBrushKey
		{
			// The border for an unchecked bullet under the pointer.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletBorderHoverBrushKey == null)
					bulletBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBorderHoverBrushKey");
				return bulletBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a normal border brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a normal border brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBorderNormalBrushKey
		{
			// The border for an unchecked bullet at rest.
			get
			{
				// Built once and cached.
				if (bulletBorderNormalBrushKey == null)
					bulletBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBorderNormalBrushKey");
				return bulletBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a normal border thickness for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a normal border thickness for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Thickness"/> (default is <c>NormalThickness0Point5</c>)</description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBorderNormalThicknessKey
		{
			// The value must be a Thickness, not a double. A uniform 0.5 is written as "0.5" in
			// XAML and becomes 0.5 on all four sides.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletBorderNormalThicknessKey == null)
					bulletBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBorderNormalThicknessKey");
				return bulletBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a pressed border brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a pressed border brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBorderPressedBrushKey
		{
			// The border for an unchecked bullet while pressed.
			get
			{
				// Built once and cached.
				if (bulletBorderPressedBrushKey == null)
					bulletBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBorderPressedBrushKey");
				return bulletBorderPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a double specifying the bullet chrome's relative size for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a double specifying the bullet chrome's relative size for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Double"/> (default is <c>BulletChromeRelativeSizeDefault</c>)</description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletBulletChromeRelativeSizeKey
		{
			// The value is a double, a relative size rather than pixels. For example, 0.5 on a
			// 16-pixel bullet gives an 8-pixel chrome. A string or int stored under this key would
			// not convert when bound to a double property.
			get
			{
				// The doubled "Bullet" in the id is part of the name. Keep it as is, or XAML
				// definitions under the current name stop matching.
				if (bulletBulletChromeRelativeSizeKey == null)
					bulletBulletChromeRelativeSizeKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletBulletChromeRelativeSizeKey");
				return bulletBulletChromeRelativeSizeKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a glyph background indeterminate disabled brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a glyph background indeterminate disabled brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletGlyphBackgroundIndeterminateDisabledBrushKey
		{
			// The indeterminate glyph keys cover the third state of a three-state bullet. They are
			// separate from checked keys, so a theme must define both sets.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletGlyphBackgroundIndeterminateDisabledBrushKey == null)
					bulletGlyphBackgroundIndeterminateDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletGlyphBackgroundIndeterminateDisabledBrushKey");
				return bulletGlyphBackgroundIndeterminateDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a glyph background indeterminate hover brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a glyph background indeterminate hover brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletGlyphBackgroundIndeterminateHoverBrushKey
		{
			// The indeterminate glyph background under the pointer.
			get
			{
				// Built once and cached.
				if (bulletGlyphBackgroundIndeterminateHoverBrushKey == null)
					bulletGlyphBackgroundIndeterminateHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletGlyphBackgroundIndeterminateHoverBrushKey");
				return bulletGlyphBackgroundIndeterminateHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a glyph background indeterminate normal brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a glyph background indeterminate normal brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletGlyphBackgroundIndeterminateNormalBrushKey
		{
			// The indeterminate glyph background at rest.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletGlyphBackgroundIndeterminateNormalBrushKey == null)
					bulletGlyphBackgroundIndeterminateNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletGlyphBackgroundIndeterminateNormalBrushKey");
				return bulletGlyphBackgroundIndeterminateNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a glyph background indeterminate pressed brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a glyph background indeterminate pressed brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletGlyphBackgroundIndeterminatePressedBrushKey
		{
			// The indeterminate glyph background while pressed.
			get
			{
				// Built once and cached.
				if (bulletGlyphBackgroundIndeterminatePressedBrushKey == null)
					bulletGlyphBackgroundIndeterminatePressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletGlyphBackgroundIndeterminatePressedBrushKey");
				return bulletGlyphBackgroundIndeterminatePressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a glyph border indeterminate disabled brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a glyph border indeterminate disabled brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletGlyphBorderIndeterminateDisabledBrushKey
		{
			// The indeterminate glyph border when disabled.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletGlyphBorderIndeterminateDisabledBrushKey == null)
					bulletGlyphBorderIndeterminateDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletGlyphBorderIndeterminateDisabledBrushKey");
				return bulletGlyphBorderIndeterminateDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a glyph border indeterminate hover brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a glyph border indeterminate hover brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletGlyphBorderIndeterminateHoverBrushKey
		{
			// The indeterminate glyph border under the pointer.
			get
			{
				// Built once and cached.
				if (bulletGlyphBorderIndeterminateHoverBrushKey == null)
					bulletGlyphBorderIndeterminateHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletGlyphBorderIndeterminateHoverBrushKey");
				return bulletGlyphBorderIndeterminateHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a glyph border indeterminate normal brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a glyph border indeterminate normal brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletGlyphBorderIndeterminateNormalBrushKey
		{
			// The indeterminate glyph border at rest.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletGlyphBorderIndeterminateNormalBrushKey == null)
					bulletGlyphBorderIndeterminateNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletGlyphBorderIndeterminateNormalBrushKey");
				return bulletGlyphBorderIndeterminateNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a glyph border indeterminate pressed brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a glyph border indeterminate pressed brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletGlyphBorderIndeterminatePressedBrushKey
		{
			// The indeterminate glyph border while pressed.
			get
			{
				// Built once and cached.
				if (bulletGlyphBorderIndeterminatePressedBrushKey == null)
					bulletGlyphBorderIndeterminatePressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletGlyphBorderIndeterminatePressedBrushKey");
				return bulletGlyphBorderIndeterminatePressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a Boolean value specifying whether the glyph uses alternate bullet geometry for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a Boolean value specifying whether the glyph uses alternate bullet geometry for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Boolean"/> (default is <c>UseAlternateGeometryBooleanDefault</c>)</description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletGlyphUseAlternateGeometryBooleanKey
		{
			// The value must be a Boolean, so in XAML use a sys:Boolean resource, not the string
			// "True". A string stored here would not convert when used as a trigger value.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletGlyphUseAlternateGeometryBooleanKey == null)
					bulletGlyphUseAlternateGeometryBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletGlyphUseAlternateGeometryBooleanKey");
				return bulletGlyphUseAlternateGeometryBooleanKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a disabled background brush for that bullet's inner border.
		/// </summary>
		/// <value>The resource key used to reference a disabled background brush for that bullet's inner border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletInnerBackgroundDisabledBrushKey
		{
			// Inner border keys style a second border drawn inside the outer one. Their brushes
			// are independent of the outer Bullet Background and Border keys.
			get
			{
				// Built once and cached.
				if (bulletInnerBackgroundDisabledBrushKey == null)
					bulletInnerBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletInnerBackgroundDisabledBrushKey");
				return bulletInnerBackgroundDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a hover background brush for that bullet's inner border.
		/// </summary>
		/// <value>The resource key used to reference a hover background brush for that bullet's inner border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletInnerBackgroundHoverBrushKey
		{
			// The inner background under the pointer.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletInnerBackgroundHoverBrushKey == null)
					bulletInnerBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletInnerBackgroundHoverBrushKey");
				return bulletInnerBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a normal background brush for that bullet's inner border.
		/// </summary>
		/// <value>The resource key used to reference a normal background brush for that bullet's inner border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletInnerBackgroundNormalBrushKey
		{
			// The inner background at rest.
			get
			{
				// Built once and cached.
				if (bulletInnerBackgroundNormalBrushKey == null)
					bulletInnerBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletInnerBackgroundNormalBrushKey");
				return bulletInnerBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a pressed background brush for that bullet's inner border.
		/// </summary>
		/// <value>The resource key used to reference a pressed background brush for that bullet's inner border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletInnerBackgroundPressedBrushKey
		{
			// The inner background while pressed.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletInnerBackgroundPressedBrushKey == null)
					bulletInnerBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletInnerBackgroundPressedBrushKey");
				return bulletInnerBackgroundPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a disabled border brush for that bullet's inner border.
		/// </summary>
		/// <value>The resource key used to reference a disabled border brush for that bullet's inner border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletInnerBorderDisabledBrushKey
		{
			// The inner border brush when disabled.
			get
			{
				// Built once and cached.
				if (bulletInnerBorderDisabledBrushKey == null)
					bulletInnerBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletInnerBorderDisabledBrushKey");
				return bulletInnerBorderDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a hover border brush for that bullet's inner border.
		/// </summary>
		/// <value>The resource key used to reference a hover border brush for that bullet's inner border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletInnerBorderHoverBrushKey
		{
			// The inner border brush under the pointer.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletInnerBorderHoverBrushKey == null)
					bulletInnerBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletInnerBorderHoverBrushKey");
				return bulletInnerBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a normal border brush for that bullet's inner border.
		/// </summary>
		/// <value>The resource key used to reference a normal border brush for that bullet's inner border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletInnerBorderNormalBrushKey
		{
			// The inner border brush at rest.
			get
			{
				// Built once and cached.
				if (bulletInnerBorderNormalBrushKey == null)
					bulletInnerBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletInnerBorderNormalBrushKey");
				return bulletInnerBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a pressed border brush for that bullet's inner border.
		/// </summary>
		/// <value>The resource key used to reference a pressed border brush for that bullet's inner border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletInnerBorderPressedBrushKey
		{
			// The inner border brush while pressed.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletInnerBorderPressedBrushKey == null)
					bulletInnerBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletInnerBorderPressedBrushKey");
				return bulletInnerBorderPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a Boolean value specifying whether that bullet's animations are enabled.
		/// </summary>
		/// <value>The resource key used to reference a Boolean value specifying whether that bullet's animations are enabled.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Boolean"/> (default is <c>IsAnimationEnabledBooleanDefault</c>)</description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletIsAnimationEnabledBooleanKey
		{
			// The value must be a Boolean. A theme can set it to false to turn off bullet state
			// animations without touching the templates.
			get
			{
				// Built once and cached.
				if (bulletIsAnimationEnabledBooleanKey == null)
					bulletIsAnimationEnabledBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletIsAnimationEnabledBooleanKey");
				return bulletIsAnimationEnabledBooleanKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a round glyph checked disabled background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a round glyph checked disabled background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletRoundGlyphBackgroundCheckedDisabledBrushKey
		{
			// Round and square glyph keys are separate sets. A theme styling only one shape leaves
			// the other shape's keys without values.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletRoundGlyphBackgroundCheckedDisabledBrushKey == null)
					bulletRoundGlyphBackgroundCheckedDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletRoundGlyphBackgroundCheckedDisabledBrushKey");
				return bulletRoundGlyphBackgroundCheckedDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a round glyph checked hover background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a round glyph checked hover background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletRoundGlyphBackgroundCheckedHoverBrushKey
		{
			// The round glyph background when checked and under the pointer.
			get
			{
				// Built once and cached.
				if (bulletRoundGlyphBackgroundCheckedHoverBrushKey == null)
					bulletRoundGlyphBackgroundCheckedHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletRoundGlyphBackgroundCheckedHoverBrushKey");
				return bulletRoundGlyphBackgroundCheckedHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a round glyph checked normal background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a round glyph checked normal background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletRoundGlyphBackgroundCheckedNormalBrushKey
		{
			// The round glyph background when checked and at rest.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletRoundGlyphBackgroundCheckedNormalBrushKey == null)
					bulletRoundGlyphBackgroundCheckedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletRoundGlyphBackgroundCheckedNormalBrushKey");
				return bulletRoundGlyphBackgroundCheckedNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a round glyph checked pressed background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a round glyph checked pressed background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletRoundGlyphBackgroundCheckedPressedBrushKey
		{
			// The round glyph background when checked and pressed.
			get
			{
				// Built once and cached.
				if (bulletRoundGlyphBackgroundCheckedPressedBrushKey == null)
					bulletRoundGlyphBackgroundCheckedPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletRoundGlyphBackgroundCheckedPressedBrushKey");
				return bulletRoundGlyphBackgroundCheckedPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a round glyph checked disabled border brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a round glyph checked disabled border brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletRoundGlyphBorderCheckedDisabledBrushKey
		{
			// The round glyph border has only disabled and normal checked keys, so hover and
			// pressed states have no border key of their own.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletRoundGlyphBorderCheckedDisabledBrushKey == null)
					bulletRoundGlyphBorderCheckedDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletRoundGlyphBorderCheckedDisabledBrushKey");
				return bulletRoundGlyphBorderCheckedDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a round glyph checked normal border brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a round glyph checked normal border brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletRoundGlyphBorderCheckedNormalBrushKey
		{
			// The round glyph border when checked and at rest.
			get
			{
				// Built once and cached.
				if (bulletRoundGlyphBorderCheckedNormalBrushKey == null)
					bulletRoundGlyphBorderCheckedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletRoundGlyphBorderCheckedNormalBrushKey");
				return bulletRoundGlyphBorderCheckedNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a square glyph checked disabled background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a square glyph checked disabled background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletSquareGlyphBackgroundCheckedDisabledBrushKey
		{
			// The square glyph counterpart to the round checked disabled background key.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletSquareGlyphBackgroundCheckedDisabledBrushKey == null)
					bulletSquareGlyphBackgroundCheckedDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletSquareGlyphBackgroundCheckedDisabledBrushKey");
				return bulletSquareGlyphBackgroundCheckedDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a square glyph checked hover background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a square glyph checked hover background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletSquareGlyphBackgroundCheckedHoverBrushKey
		{
			// The square glyph background when checked and under the pointer.
			get
			{
				// Built once and cached.
				if (bulletSquareGlyphBackgroundCheckedHoverBrushKey == null)
					bulletSquareGlyphBackgroundCheckedHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletSquareGlyphBackgroundCheckedHoverBrushKey");
				return bulletSquareGlyphBackgroundCheckedHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a square glyph checked normal background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a square glyph checked normal background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletSquareGlyphBackgroundCheckedNormalBrushKey
		{
			// The square glyph background when checked and at rest.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletSquareGlyphBackgroundCheckedNormalBrushKey == null)
					bulletSquareGlyphBackgroundCheckedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletSquareGlyphBackgroundCheckedNormalBrushKey");
				return bulletSquareGlyphBackgroundCheckedNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a square glyph checked pressed background brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a square glyph checked pressed background brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletSquareGlyphBackgroundCheckedPressedBrushKey
		{
			// The square glyph background when checked and pressed.
			get
			{
				// Built once and cached.
				if (bulletSquareGlyphBackgroundCheckedPressedBrushKey == null)
					bulletSquareGlyphBackgroundCheckedPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletSquareGlyphBackgroundCheckedPressedBrushKey");
				return bulletSquareGlyphBackgroundCheckedPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a square glyph checked disabled border brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a square glyph checked disabled border brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletSquareGlyphBorderCheckedDisabledBrushKey
		{
			// Like the round glyph, the square glyph border defines only disabled and normal
			// checked keys.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (bulletSquareGlyphBorderCheckedDisabledBrushKey == null)
					bulletSquareGlyphBorderCheckedDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletSquareGlyphBorderCheckedDisabledBrushKey");
				return bulletSquareGlyphBorderCheckedDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a square glyph checked normal border brush for that bullet.
		/// </summary>
		/// <value>The resource key used to reference a square glyph checked normal border brush for that bullet.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey BulletSquareGlyphBorderCheckedNormalBrushKey
		{
			// The square glyph border when checked and at rest.
			get
			{
				// Built once and cached.
				if (bulletSquareGlyphBorderCheckedNormalBrushKey == null)
					bulletSquareGlyphBorderCheckedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BulletSquareGlyphBorderCheckedNormalBrushKey");
				return bulletSquareGlyphBorderCheckedNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a checked background brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a checked background brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBackgroundCheckedBrushKey
		{
			// Button keys add checked and defaulted states beyond the normal, hover, pressed and
			// disabled states. A toggle-style button reads the checked key, and the dialog's
			// default button reads the defaulted key.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (buttonBackgroundCheckedBrushKey == null)
					buttonBackgroundCheckedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBackgroundCheckedBrushKey");
				return buttonBackgroundCheckedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a defaulted background brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a defaulted background brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBackgroundDefaultedBrushKey
		{
			// The defaulted background marks the button that Enter activates.
			get
			{
				// Built once and cached.
				if (buttonBackgroundDefaultedBrushKey == null)
					buttonBackgroundDefaultedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBackgroundDefaultedBrushKey");
				return buttonBackgroundDefaultedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a disabled background brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a disabled background brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBackgroundDisabledBrushKey
		{
			// The button background when disabled.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (buttonBackgroundDisabledBrushKey == null)
					buttonBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBackgroundDisabledBrushKey");
				return buttonBackgroundDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a hover background brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a hover background brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBackgroundHoverBrushKey
		{
			// The button background under the pointer.
			get
			{
				// Built once and cached.
				if (buttonBackgroundHoverBrushKey == null)
					buttonBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBackgroundHoverBrushKey");
				return buttonBackgroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a normal background brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a normal background brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBackgroundNormalBrushKey
		{
			// The button background at rest. The dark-theme key further down is a separate
			// resource and does not replace this one.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (buttonBackgroundNormalBrushKey == null)
					buttonBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBackgroundNormalBrushKey");
				return buttonBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a pressed background brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a pressed background brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBackgroundPressedBrushKey
		{
			// The button background while pressed.
			get
			{
				// Built once and cached.
				if (buttonBackgroundPressedBrushKey == null)
					buttonBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBackgroundPressedBrushKey");
				return buttonBackgroundPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a checked border brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a checked border brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBorderCheckedBrushKey
		{
			// The button border when checked.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (buttonBorderCheckedBrushKey == null)
					buttonBorderCheckedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBorderCheckedBrushKey");
				return buttonBorderCheckedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a defaulted border brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a defaulted border brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBorderDefaultedBrushKey
		{
			// The border of the default button.
			get
			{
				// Built once and cached.
				if (buttonBorderDefaultedBrushKey == null)
					buttonBorderDefaultedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBorderDefaultedBrushKey");
				return buttonBorderDefaultedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a disabled border brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a disabled border brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBorderDisabledBrushKey
		{
			// The button border when disabled.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (buttonBorderDisabledBrushKey == null)
					buttonBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBorderDisabledBrushKey");
				return buttonBorderDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a hover border brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a hover border brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBorderHoverBrushKey
		{
			// The button border under the pointer.
			get
			{
				// Built once and cached.
				if (buttonBorderHoverBrushKey == null)
					buttonBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBorderHoverBrushKey");
				return buttonBorderHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a normal border brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a normal border brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBorderNormalBrushKey
		{
			// The button border at rest.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (buttonBorderNormalBrushKey == null)
					buttonBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBorderNormalBrushKey");
				return buttonBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a normal corner radius for that button border.
		/// </summary>
		/// <value>The resource key used to reference a normal corner radius for that button border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.CornerRadius"/> (default is <c>NormalCornerRadiusDefault</c>)</description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBorderNormalCornerRadiusKey
		{
			// The value must be a CornerRadius. "2" in XAML rounds all four corners by 2 pixels.
			get
			{
				// Built once and cached.
				if (buttonBorderNormalCornerRadiusKey == null)
					buttonBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBorderNormalCornerRadiusKey");
				return buttonBorderNormalCornerRadiusKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a normal border thickness for that button.
		/// </summary>
		/// <value>The resource key used to reference a normal border thickness for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Thickness"/> (default is <c>NormalThickness0Point5</c>)</description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBorderNormalThicknessKey
		{
			// The value must be a Thickness. A uniform "0.5" applies half a pixel to each side.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (buttonBorderNormalThicknessKey == null)
					buttonBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBorderNormalThicknessKey");
				return buttonBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a pressed border brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a pressed border brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonBorderPressedBrushKey
		{
			// The button border while pressed.
			get
			{
				// Built once and cached.
				if (buttonBorderPressedBrushKey == null)
					buttonBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonBorderPressedBrushKey");
				return buttonBorderPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a background brush for that button for many states, like normal, only for dark themes. Previous variants of the dark themes just used ControlGrayBackgroundDarkModeBrush for the background, so that was the equivalent.
		/// </summary>
		/// <value>The resource key used to reference a background brush for that button for many states, like normal, only for dark themes. Previous variants of the dark themes just used ControlGrayBackgroundDarkModeBrush for the background, so that was the equivalent.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonDarkBackgroundNormalBrushKey
		{
			// This key is read only by dark themes. A light theme does not need to define it.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (buttonDarkBackgroundNormalBrushKey == null)
					buttonDarkBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonDarkBackgroundNormalBrushKey");
				return buttonDarkBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a checked foreground brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a checked foreground brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonForegroundCheckedBrushKey
		{
			// Foreground keys style the text and glyph colour. There is no disabled foreground key
			// in this set.
			get
			{
				// Built once and cached.
				if (buttonForegroundCheckedBrushKey == null)
					buttonForegroundCheckedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonForegroundCheckedBrushKey");
				return buttonForegroundCheckedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a defaulted foreground brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a defaulted foreground brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonForegroundDefaultedBrushKey
		{
			// The text colour for the default button.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (buttonForegroundDefaultedBrushKey == null)
					buttonForegroundDefaultedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonForegroundDefaultedBrushKey");
				return buttonForegroundDefaultedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a hover foreground brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a hover foreground brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonForegroundHoverBrushKey
		{
			// The text colour under the pointer.
			get
			{
				// Built once and cached.
				if (buttonForegroundHoverBrushKey == null)
					buttonForegroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonForegroundHoverBrushKey");
				return buttonForegroundHoverBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a normal foreground brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a normal foreground brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonForegroundNormalBrushKey
		{
			// The text colour at rest.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (buttonForegroundNormalBrushKey == null)
					buttonForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonForegroundNormalBrushKey");
				return buttonForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a pressed foreground brush for that button.
		/// </summary>
		/// <value>The resource key used to reference a pressed foreground brush for that button.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonForegroundPressedBrushKey
		{
			// The text colour while pressed.
			get
			{
				// Built once and cached.
				if (buttonForegroundPressedBrushKey == null)
					buttonForegroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonForegroundPressedBrushKey");
				return buttonForegroundPressedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a checked border brush for that button's inner border.
		/// </summary>
		/// <value>The resource key used to reference a checked border brush for that button's inner border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonInnerBorderCheckedBrushKey
		{
			// The button inner border has checked, defaulted, disabled and hover keys, but none
			// for normal or pressed.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (buttonInnerBorderCheckedBrushKey == null)
					buttonInnerBorderCheckedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonInnerBorderCheckedBrushKey");
				return buttonInnerBorderCheckedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a defaulted border brush for that button's inner border.
		/// </summary>
		/// <value>The resource key used to reference a defaulted border brush for that button's inner border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonInnerBorderDefaultedBrushKey
		{
			// The inner border of the default button.
			get
			{
				// Built once and cached.
				if (buttonInnerBorderDefaultedBrushKey == null)
					buttonInnerBorderDefaultedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonInnerBorderDefaultedBrushKey");
				return buttonInnerBorderDefaultedBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a disabled border brush for that button's inner border.
		/// </summary>
		/// <value>The resource key used to reference a disabled border brush for that button's inner border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonInnerBorderDisabledBrushKey
		{
			// The inner border when disabled.
			get
			{
				// The id string must match the XAML x:Key exactly.
				if (buttonInnerBorderDisabledBrushKey == null)
					buttonInnerBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonInnerBorderDisabledBrushKey");
				return buttonInnerBorderDisabledBrushKey;
			}
		}

		/// <summary>
		/// Gets a resource key used to reference a hover border brush for that button's inner border.
		/// </summary>
		/// <value>The resource key used to reference a hover border brush for that button's inner border.</value>
		/// <remarks>
		/// This key references a value of the following type(s):
		/// <list type="bullet">
		/// <item><description><see cref="System.Windows.Media.Brush"/></description></item>
		/// </list>
		/// </remarks>
		public static ResourceKey ButtonInnerBorderHoverBrushKey
		{
			// The inner border under the pointer.
			get
			{
				// Built once and cached.
				if (buttonInnerBorderHoverBrushKey == null)
					buttonInnerBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ButtonInnerBorderHoverBrushKey");
				return buttonInnerBorderHoverBrushKey;
			}
		}
	}
}

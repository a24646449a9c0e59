using System;
using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Themes.Generation
{
	/// <summary>
	/// The settings from which <see cref="ThemeGenerator"/> builds a theme: its intent, its color
	/// families, and the shapes and sizes of the controls.
	/// </summary>
	public class ThemeDefinition
	{
		/// <summary>
		/// Initializes a new instance whose intent is read from the theme name: a name ending in
		/// "White", "Dark" or "Black", or holding "HighContrast", gets that intent; any other is Light.
		/// </summary>
		/// <param name="name">The name of the theme.</param>
		public ThemeDefinition(string name) : this(name, GetIntentFromName(name)) { }

		/// <summary>Initializes a new instance.</summary>
		/// <param name="name">The name of the theme.</param>
		/// <param name="intent">The intent of the theme.</param>
		public ThemeDefinition(string name, ThemeIntent intent)
		{
			this.Name = name ?? throw new ArgumentNullException(nameof(name));
			this.Intent = intent;
			this.ResetScrollBarHasButtons();
		}

		/// <summary>Gets the name of the theme.</summary>
		public string Name { get; }

		/// <summary>Gets the intent of the theme.</summary>
		public ThemeIntent Intent { get; }

		/// <summary>Gets whether the theme has a dark background.</summary>
		public bool IsDarkTheme => this.Intent.IsDarkTheme();

		/// <summary>Gets or sets whether dark themes use borders darker than their backgrounds.</summary>
		public bool RequireDarkerBorders { get; set; } = true;

		/// <summary>Gets or sets the arrow glyph of the theme.</summary>
		public ArrowKind ArrowKind { get; set; } = ArrowKind.Chevron;

		/// <summary>Gets or sets the base font size; <c>null</c> uses the system message font size.</summary>
		public double? BaseFontSize { get; set; }

		/// <summary>Gets or sets the default font family; <c>null</c> uses the system font.</summary>
		public FontFamily DefaultFontFamily { get; set; }

		/// <summary>Gets or sets the base red color.</summary>
		public Color BaseColorRed { get; set; } = Color.FromRgb(0xD1, 0x34, 0x38);

		/// <summary>Gets or sets the base orange color.</summary>
		public Color BaseColorOrange { get; set; } = Color.FromRgb(0xF7, 0x63, 0x0C);

		/// <summary>Gets or sets the base yellow color.</summary>
		public Color BaseColorYellow { get; set; } = Color.FromRgb(0xFF, 0xB9, 0x00);

		/// <summary>Gets or sets the base green color.</summary>
		public Color BaseColorGreen { get; set; } = Color.FromRgb(0x10, 0x7C, 0x10);

		/// <summary>Gets or sets the base teal color.</summary>
		public Color BaseColorTeal { get; set; } = Color.FromRgb(0x00, 0x83, 0x8F);

		/// <summary>Gets or sets the base blue color.</summary>
		public Color BaseColorBlue { get; set; } = Color.FromRgb(0x00, 0x78, 0xD4);

		/// <summary>Gets or sets the base indigo color.</summary>
		public Color BaseColorIndigo { get; set; } = Color.FromRgb(0x4F, 0x6B, 0xED);

		/// <summary>Gets or sets the base purple color.</summary>
		public Color BaseColorPurple { get; set; } = Color.FromRgb(0x88, 0x17, 0x98);

		/// <summary>Gets or sets the base pink color.</summary>
		public Color BaseColorPink { get; set; } = Color.FromRgb(0xE3, 0x00, 0x8C);

		/// <summary>Gets or sets the hue of the grayscale families, in degrees.</summary>
		public double BaseGrayscaleHue { get; set; } = 220;

		/// <summary>Gets or sets the saturation of the grayscale families, in percent.</summary>
		public double BaseGrayscaleSaturation { get; set; } = 4;

		/// <summary>Gets or sets the lowest channel value (0 to 255) of the gray family's darkest shade.</summary>
		public double GrayMin { get; set; } = 30;

		/// <summary>Gets or sets how far (0 to 1) the silver family is moved from gray toward white.</summary>
		public double GraySilverRatio { get; set; } = 0.45;

		/// <summary>Gets or sets the highest channel value (0 to 255) of the grayscale families' lightest shade.</summary>
		public double SilverMax { get; set; } = 250;

		/// <summary>Gets or sets the color family of the primary accent.</summary>
		public ColorFamilyName PrimaryAccentColorFamilyName { get; set; } = ColorFamilyName.Blue;

		/// <summary>Gets or sets the color family of window backgrounds.</summary>
		public ColorFamilyName WindowColorFamilyName { get; set; } = ColorFamilyName.Gray;

		/// <summary>Gets or sets the color family of progress indicators.</summary>
		public ColorFamilyName ProgressColorFamilyName { get; set; } = ColorFamilyName.Green;

		/// <summary>Gets or sets the color family of preview tabs.</summary>
		public ColorFamilyName PreviewTabColorFamilyName { get; set; } = ColorFamilyName.Purple;

		/// <summary>Gets or sets the color family of docking guides.</summary>
		public ColorFamilyName DockGuideColorFamilyName { get; set; } = ColorFamilyName.Blue;

		/// <summary>Gets or sets the gradient of bar item backgrounds.</summary>
		public GradientKind BarItemBackgroundGradientKind { get; set; } = GradientKind.None;

		/// <summary>Gets or sets the gradient of button backgrounds.</summary>
		public GradientKind ButtonBackgroundGradientKind { get; set; } = GradientKind.None;

		/// <summary>Gets or sets the gradient of list item backgrounds.</summary>
		public GradientKind ListItemBackgroundGradientKind { get; set; } = GradientKind.None;

		/// <summary>Gets or sets the background states of bar items; <c>null</c> picks one from the intent.</summary>
		public BackgroundStateKind? BarItemBackgroundStateKind { get; set; }

		/// <summary>Gets or sets the background states of menu items; <c>null</c> picks one from the intent.</summary>
		public BackgroundStateKind? MenuItemBackgroundStateKind { get; set; }

		/// <summary>Gets or sets the background states of list items; <c>null</c> picks one from the intent.</summary>
		public BackgroundStateKind? ListItemBackgroundStateKind { get; set; }

		/// <summary>Gets the background states of bar items, picked from the intent when not set.</summary>
		public BackgroundStateKind BarItemBackgroundStateKindResolved => this.BarItemBackgroundStateKind ?? this.DefaultBackgroundStateKind;

		/// <summary>Gets the background states of menu items, picked from the intent when not set.</summary>
		public BackgroundStateKind MenuItemBackgroundStateKindResolved => this.MenuItemBackgroundStateKind ?? this.DefaultBackgroundStateKind;

		/// <summary>Gets the background states of list items, picked from the intent when not set.</summary>
		public BackgroundStateKind ListItemBackgroundStateKindResolved => this.ListItemBackgroundStateKind ?? this.DefaultBackgroundStateKind;

		// High contrast shows every state in the accent color; other intents use normal shades.
		private BackgroundStateKind DefaultBackgroundStateKind => (this.Intent == ThemeIntent.HighContrast) ? BackgroundStateKind.Accent : BackgroundStateKind.Normal;

		/// <summary>Gets or sets the border contrast of bar items.</summary>
		public BorderContrastKind BarItemBorderContrastKind { get; set; } = BorderContrastKind.Low;

		/// <summary>Gets or sets the border contrast of buttons.</summary>
		public BorderContrastKind ButtonBorderContrastKind { get; set; } = BorderContrastKind.Mid;

		/// <summary>Gets or sets the border contrast of containers.</summary>
		public BorderContrastKind ContainerBorderContrastKind { get; set; } = BorderContrastKind.Low;

		/// <summary>Gets or sets the border contrast of list items.</summary>
		public BorderContrastKind ListItemBorderContrastKind { get; set; } = BorderContrastKind.Low;

		/// <summary>Gets or sets the border contrast of menu items.</summary>
		public BorderContrastKind MenuItemBorderContrastKind { get; set; } = BorderContrastKind.Low;

		/// <summary>Gets or sets the border contrast of popups.</summary>
		public BorderContrastKind PopupBorderContrastKind { get; set; } = BorderContrastKind.Mid;

		/// <summary>Gets or sets the relative size of bullet glyphs.</summary>
		public BulletChromeRelativeSize BulletRelativeSize { get; set; } = BulletChromeRelativeSize.Medium;

		/// <summary>Gets or sets the kind of bullet glyphs.</summary>
		public BulletGlyphKind BulletGlyphKind { get; set; } = BulletGlyphKind.Normal;

		/// <summary>Gets or sets the border width of bullets.</summary>
		public double BulletBorderWidth { get; set; } = 1;

		/// <summary>Gets or sets the corner radius of buttons.</summary>
		public double ButtonCornerRadius { get; set; } = 3;

		/// <summary>Gets or sets the padding of buttons.</summary>
		public Thickness ButtonPadding { get; set; } = new Thickness(7, 3, 7, 3);

		/// <summary>Gets or sets the corner radius of check boxes.</summary>
		public double CheckBoxCornerRadius { get; set; } = 2;

		/// <summary>Gets or sets the corner radius of menu popups.</summary>
		public double MenuPopupCornerRadius { get; set; } = 4;

		/// <summary>Gets or sets the width of the icon column of menu items.</summary>
		public double MenuItemIconColumnWidth { get; set; } = 28;

		/// <summary>Gets or sets the width of the large icon column of menu items.</summary>
		public double MenuItemLargeIconColumnWidth { get; set; } = 38;

		/// <summary>Gets or sets the padding of menu items.</summary>
		public Thickness MenuItemPadding { get; set; } = new Thickness(0, 3, 0, 3);

		/// <summary>Gets or sets the width of the popup arrow column of menu items.</summary>
		public double MenuItemPopupColumnWidth { get; set; } = 24;

		/// <summary>Gets or sets the corner radius of popups.</summary>
		public double PopupCornerRadius { get; set; } = 4;

		/// <summary>Gets or sets the direction of popup shadows, in degrees.</summary>
		public double PopupShadowDirection { get; set; } = 270;

		/// <summary>Gets or sets whether scroll bars show line buttons.</summary>
		public bool ScrollBarHasButtons { get; set; }

		/// <summary>Gets or sets the corner radius of scroll bar thumbs.</summary>
		public double ScrollBarThumbCornerRadius { get; set; } = 3;

		/// <summary>Gets or sets the margin around scroll bar thumbs.</summary>
		public double ScrollBarThumbMargin { get; set; } = 2;

		/// <summary>Gets or sets the background of the status bar.</summary>
		public StatusBarBackgroundKind StatusBarBackgroundKind { get; set; } = StatusBarBackgroundKind.Accent;

		/// <summary>Gets or sets the corner radius of tabs.</summary>
		public double TabCornerRadius { get; set; } = 3;

		/// <summary>Gets or sets the corner radius of title bars.</summary>
		public double TitleBarCornerRadius { get; set; } = 3;

		/// <summary>Gets or sets the corner radius of tool bar buttons.</summary>
		public double ToolBarButtonCornerRadius { get; set; } = 3;

		/// <summary>Gets or sets the font size of tool window container titles.</summary>
		public FontSizeKind ToolWindowContainerTitleFontSizeKind { get; set; } = FontSizeKind.Small;

		/// <summary>Gets or sets the border of windows.</summary>
		public WindowBorderKind WindowBorderKind { get; set; } = WindowBorderKind.MidContrast;

		/// <summary>Gets or sets the background of window title bars.</summary>
		public WindowTitleBarBackgroundKind WindowTitleBarBackgroundKind { get; set; } = WindowTitleBarBackgroundKind.Window;

		/// <summary>Gets or sets the font size of window titles.</summary>
		public FontSizeKind WindowTitleFontSizeKind { get; set; } = FontSizeKind.Medium;

		/// <summary>
		/// Sets <see cref="ScrollBarHasButtons"/> back to its default: high contrast themes show line
		/// buttons, others don't.
		/// </summary>
		public void ResetScrollBarHasButtons()
		{
			this.ScrollBarHasButtons = (this.Intent == ThemeIntent.HighContrast);
		}

		/// <summary>Returns the intent that a theme name implies.</summary>
		internal static ThemeIntent GetIntentFromName(string name)
		{
			if (name == null)
				return ThemeIntent.Light;
			if (name.IndexOf("HighContrast", StringComparison.OrdinalIgnoreCase) >= 0)
				return ThemeIntent.HighContrast;
			if (name.EndsWith("Black", StringComparison.OrdinalIgnoreCase))
				return ThemeIntent.Black;
			if (name.EndsWith("Dark", StringComparison.OrdinalIgnoreCase))
				return ThemeIntent.Dark;
			if (name.EndsWith("White", StringComparison.OrdinalIgnoreCase))
				return ThemeIntent.White;
			return ThemeIntent.Light;
		}
	}

	/// <summary>
	/// A theme definition whose controls have square corners.
	/// </summary>
	public class RectangularThemeDefinitionBase : ThemeDefinition
	{
		/// <summary>Initializes a new instance with every corner radius zero.</summary>
		public RectangularThemeDefinitionBase(string name, ThemeIntent intent) : base(name, intent)
		{
			this.ButtonCornerRadius = 0;
			this.CheckBoxCornerRadius = 0;
			this.MenuPopupCornerRadius = 0;
			this.PopupCornerRadius = 0;
			this.ScrollBarThumbCornerRadius = 0;
			this.TabCornerRadius = 0;
			this.TitleBarCornerRadius = 0;
			this.ToolBarButtonCornerRadius = 0;
		}
	}

	/// <summary>The size of a bullet glyph relative to its bullet.</summary>
	public enum BulletChromeRelativeSize
	{
		/// <summary>A small glyph.</summary>
		Small,
		/// <summary>A medium glyph.</summary>
		Medium,
		/// <summary>A large glyph.</summary>
		Large,
	}
}

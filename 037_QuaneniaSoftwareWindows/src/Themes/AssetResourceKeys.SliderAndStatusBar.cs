using System.Windows;

namespace QuaneniaSoftware.Windows.Themes
{
	/// <summary>
	/// Serves as the collection of resource keys for base styles.
	/// </summary>
	public static partial class AssetResourceKeys
	{
		/// <summary>
		/// Identifies the SeparatorBackgroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SeparatorBackgroundNormalBrushKey
		{
			// Every getter in this class follows the same rule: create the key on the first read,
			// then reuse it. The typeof argument tells WPF which assembly's theme dictionaries to
			// search when it resolves the key at theme level. Changing it to a type in another
			// assembly would send the lookup to that assembly's themes.
			get
			{
				// The backing field starts out null and is filled on the first read. After that,
				// every later read returns the same instance, so nothing is allocated again. There
				// is no lock. If two threads read this at the same moment, each may build its own
				// key and one of them overwrites the other. Lookups still work, because
				// ComponentResourceKey compares equal when both its type and its identifier match,
				// not by reference. A key built by one thread therefore finds a resource stored
				// under a key built by another.
				if (AssetResourceKeys.separatorBackgroundNormalBrushKey == null)
					AssetResourceKeys.separatorBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SeparatorBackgroundNormalBrushKey");
				return AssetResourceKeys.separatorBackgroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SettingsCardActionIconLengthDouble resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SettingsCardActionIconLengthDoubleKey
		{
			get
			{
				// The "Double" suffix marks the stored value as a double, such as an icon edge
				// length in device-independent units. A theme that stores a string or an int under
				// this key will not convert it when the value is applied to a double property.
				if (AssetResourceKeys.settingsCardActionIconLengthDoubleKey == null)
					AssetResourceKeys.settingsCardActionIconLengthDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SettingsCardActionIconLengthDoubleKey");
				return AssetResourceKeys.settingsCardActionIconLengthDoubleKey;
			}
		}
		
		/// <summary>
		/// Identifies the SettingsCardBorderNormalCornerRadius resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SettingsCardBorderNormalCornerRadiusKey
		{
			get
			{
				// A CornerRadius value is expected under this key. Setting it on a Border's
				// CornerRadius needs that type. A plain double would not be converted when it
				// arrives through a dynamic resource reference.
				if (AssetResourceKeys.settingsCardBorderNormalCornerRadiusKey == null)
					AssetResourceKeys.settingsCardBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SettingsCardBorderNormalCornerRadiusKey");
				return AssetResourceKeys.settingsCardBorderNormalCornerRadiusKey;
			}
		}
		
		/// <summary>
		/// Identifies the SettingsCardBorderNormalThickness resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SettingsCardBorderNormalThicknessKey
		{
			get
			{
				// "Thickness" keys expect a System.Windows.Thickness. For example, "1" in XAML
				// becomes 1,1,1,1 on all four sides, and "0,1,0,0" draws only a top edge.
				if (AssetResourceKeys.settingsCardBorderNormalThicknessKey == null)
					AssetResourceKeys.settingsCardBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SettingsCardBorderNormalThicknessKey");
				return AssetResourceKeys.settingsCardBorderNormalThicknessKey;
			}
		}
		
		/// <summary>
		/// Identifies the SettingsCardHeaderIconLengthDouble resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SettingsCardHeaderIconLengthDoubleKey
		{
			get
			{
				// This is the same pattern as the action icon length. The two are separate keys,
				// so a theme can size header icons and action icons independently.
				if (AssetResourceKeys.settingsCardHeaderIconLengthDoubleKey == null)
					AssetResourceKeys.settingsCardHeaderIconLengthDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SettingsCardHeaderIconLengthDoubleKey");
				return AssetResourceKeys.settingsCardHeaderIconLengthDoubleKey;
			}
		}
		
		/// <summary>
		/// Identifies the SettingsCardPaddingNormalThickness resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SettingsCardPaddingNormalThicknessKey
		{
			get
			{
				// A Thickness is expected here. It is kept apart from the border thickness so that
				// padding changes do not move the border.
				if (AssetResourceKeys.settingsCardPaddingNormalThicknessKey == null)
					AssetResourceKeys.settingsCardPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SettingsCardPaddingNormalThicknessKey");
				return AssetResourceKeys.settingsCardPaddingNormalThicknessKey;
			}
		}
		
		/// <summary>
		/// Identifies the SettingsCardWrapThreshold resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SettingsCardWrapThresholdDoubleKey
		{
			// The identifier built below ends in "Double", as the property name does. Themes must
			// store the value under that full text, because a key without the suffix is a
			// different key and would not match. The stored value is expected to be a double.
			get
			{
				// The null check is the only guard here. The field is never reset, so after this
				// branch has run once it is not entered again for the life of the process.
				if (AssetResourceKeys.settingsCardWrapThresholdDoubleKey == null)
					AssetResourceKeys.settingsCardWrapThresholdDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SettingsCardWrapThresholdDoubleKey");
				return AssetResourceKeys.settingsCardWrapThresholdDoubleKey;
			}
		}
		
		/// <summary>
		/// Identifies the SettingsGroupMarginNormalThickness resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SettingsGroupMarginNormalThicknessKey
		{
			get
			{
				// Margin and padding for a settings group are separate Thickness keys. Outer
				// spacing and inner spacing can therefore be tuned without affecting each other.
				if (AssetResourceKeys.settingsGroupMarginNormalThicknessKey == null)
					AssetResourceKeys.settingsGroupMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SettingsGroupMarginNormalThicknessKey");
				return AssetResourceKeys.settingsGroupMarginNormalThicknessKey;
			}
		}
		
		/// <summary>
		/// Identifies the SettingsGroupPaddingNormalThickness resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SettingsGroupPaddingNormalThicknessKey
		{
			get
			{
				// A Thickness value is expected. It is the inner spacing of a group, as distinct
				// from the margin key above.
				if (AssetResourceKeys.settingsGroupPaddingNormalThicknessKey == null)
					AssetResourceKeys.settingsGroupPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SettingsGroupPaddingNormalThicknessKey");
				return AssetResourceKeys.settingsGroupPaddingNormalThicknessKey;
			}
		}
		
		/// <summary>
		/// Identifies the SettingsGroupSpacing resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SettingsGroupSpacingDoubleKey
		{
			get
			{
				// The identifier ends in "Double", as the property name does. Themes must use that
				// exact text, and the stored value is a double.
				if (AssetResourceKeys.settingsGroupSpacingDoubleKey == null)
					AssetResourceKeys.settingsGroupSpacingDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SettingsGroupSpacingDoubleKey");
				return AssetResourceKeys.settingsGroupSpacingDoubleKey;
			}
		}
		
		/// <summary>
		/// Identifies the ShadowOpacityNormal resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey ShadowOpacityNormalDoubleKey
		{
			get
			{
				// An opacity is expected as a double, where 0 is fully transparent and 1 is fully
				// opaque. WPF clamps values outside that range when rendering.
				if (AssetResourceKeys.shadowOpacityNormalDoubleKey == null)
					AssetResourceKeys.shadowOpacityNormalDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ShadowOpacityNormalDoubleKey");
				return AssetResourceKeys.shadowOpacityNormalDoubleKey;
			}
		}
		
		/// <summary>
		/// Identifies the ShadowOpacitySoft resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey ShadowOpacitySoftDoubleKey
		{
			get
			{
				// This is the softer of the two shadow opacities. It has its own key, so the
				// normal and soft values can differ per theme.
				if (AssetResourceKeys.shadowOpacitySoftDoubleKey == null)
					AssetResourceKeys.shadowOpacitySoftDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ShadowOpacitySoftDoubleKey");
				return AssetResourceKeys.shadowOpacitySoftDoubleKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderBorderNormalThickness resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderBorderNormalThicknessKey
		{
			get
			{
				// This Thickness applies to the slider border, separate from the track and thumb
				// brushes that follow.
				if (AssetResourceKeys.sliderBorderNormalThicknessKey == null)
					AssetResourceKeys.sliderBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderBorderNormalThicknessKey");
				return AssetResourceKeys.sliderBorderNormalThicknessKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderForegroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderForegroundNormalBrushKey
		{
			get
			{
				// This is a brush key. The theme must store a Brush, such as a SolidColorBrush,
				// not a bare Color. A Color would not be applied to a Brush-typed property.
				if (AssetResourceKeys.sliderForegroundNormalBrushKey == null)
					AssetResourceKeys.sliderForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderForegroundNormalBrushKey");
				return AssetResourceKeys.sliderForegroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderSelectionBackgroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderSelectionBackgroundNormalBrushKey
		{
			get
			{
				// The selection range of the slider has its own background key and border key, so
				// each can be themed separately.
				if (AssetResourceKeys.sliderSelectionBackgroundNormalBrushKey == null)
					AssetResourceKeys.sliderSelectionBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderSelectionBackgroundNormalBrushKey");
				return AssetResourceKeys.sliderSelectionBackgroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderSelectionBorderNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderSelectionBorderNormalBrushKey
		{
			get
			{
				// This border brush is paired with the selection background key above.
				if (AssetResourceKeys.sliderSelectionBorderNormalBrushKey == null)
					AssetResourceKeys.sliderSelectionBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderSelectionBorderNormalBrushKey");
				return AssetResourceKeys.sliderSelectionBorderNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalBackgroundDisabledBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalBackgroundDisabledBrushKey
		{
			get
			{
				// The slider thumb keys vary along three axes: orientation (Horizontal or
				// Vertical), part (Background, Border or InnerBorder) and state (Normal, Hover,
				// Pressed, Focused or Disabled). That gives 2 × 3 × 5 = 30 keys. A theme that
				// leaves one out gets no value for that combination.
				if (AssetResourceKeys.sliderThumbHorizontalBackgroundDisabledBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalBackgroundDisabledBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalBackgroundDisabledBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalBackgroundFocusedBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalBackgroundFocusedBrushKey
		{
			get
			{
				// The focused state has its own key, separate from hover and pressed, so keyboard
				// focus can be shown without a pointer.
				if (AssetResourceKeys.sliderThumbHorizontalBackgroundFocusedBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalBackgroundFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalBackgroundFocusedBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalBackgroundFocusedBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalBackgroundHoverBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalBackgroundHoverBrushKey
		{
			get
			{
				// This is the hover state of the horizontal thumb background.
				if (AssetResourceKeys.sliderThumbHorizontalBackgroundHoverBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalBackgroundHoverBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalBackgroundHoverBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalBackgroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalBackgroundNormalBrushKey
		{
			get
			{
				// This is the normal, resting state. The other states of the horizontal background
				// sit beside it.
				if (AssetResourceKeys.sliderThumbHorizontalBackgroundNormalBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalBackgroundNormalBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalBackgroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalBackgroundPressedBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalBackgroundPressedBrushKey
		{
			get
			{
				// This is the pressed state, while the thumb is being dragged or held down.
				if (AssetResourceKeys.sliderThumbHorizontalBackgroundPressedBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalBackgroundPressedBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalBackgroundPressedBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalBorderDisabledBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalBorderDisabledBrushKey
		{
			get
			{
				// Border brushes repeat the same five states as the background brushes.
				if (AssetResourceKeys.sliderThumbHorizontalBorderDisabledBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalBorderDisabledBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalBorderDisabledBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalBorderFocusedBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalBorderFocusedBrushKey
		{
			get
			{
				// This is the focused border of the horizontal thumb.
				if (AssetResourceKeys.sliderThumbHorizontalBorderFocusedBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalBorderFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalBorderFocusedBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalBorderFocusedBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalBorderHoverBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalBorderHoverBrushKey
		{
			get
			{
				// This is the hover border of the horizontal thumb.
				if (AssetResourceKeys.sliderThumbHorizontalBorderHoverBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalBorderHoverBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalBorderHoverBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalBorderNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalBorderNormalBrushKey
		{
			get
			{
				// This is the resting border of the horizontal thumb.
				if (AssetResourceKeys.sliderThumbHorizontalBorderNormalBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalBorderNormalBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalBorderNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalBorderPressedBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalBorderPressedBrushKey
		{
			get
			{
				// This is the pressed border of the horizontal thumb.
				if (AssetResourceKeys.sliderThumbHorizontalBorderPressedBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalBorderPressedBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalBorderPressedBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalInnerBorderDisabledBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalInnerBorderDisabledBrushKey
		{
			get
			{
				// The inner border is a third layer inside the outer border, and it has its own
				// five states.
				if (AssetResourceKeys.sliderThumbHorizontalInnerBorderDisabledBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalInnerBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalInnerBorderDisabledBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalInnerBorderDisabledBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalInnerBorderFocusedBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalInnerBorderFocusedBrushKey
		{
			get
			{
				// This is the focused inner border of the horizontal thumb.
				if (AssetResourceKeys.sliderThumbHorizontalInnerBorderFocusedBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalInnerBorderFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalInnerBorderFocusedBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalInnerBorderFocusedBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalInnerBorderHoverBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalInnerBorderHoverBrushKey
		{
			get
			{
				// This is the hover inner border of the horizontal thumb.
				if (AssetResourceKeys.sliderThumbHorizontalInnerBorderHoverBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalInnerBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalInnerBorderHoverBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalInnerBorderHoverBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalInnerBorderNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalInnerBorderNormalBrushKey
		{
			get
			{
				// This is the resting inner border of the horizontal thumb.
				if (AssetResourceKeys.sliderThumbHorizontalInnerBorderNormalBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalInnerBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalInnerBorderNormalBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalInnerBorderNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbHorizontalInnerBorderPressedBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbHorizontalInnerBorderPressedBrushKey
		{
			get
			{
				// This is the pressed inner border of the horizontal thumb.
				if (AssetResourceKeys.sliderThumbHorizontalInnerBorderPressedBrushKey == null)
					AssetResourceKeys.sliderThumbHorizontalInnerBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbHorizontalInnerBorderPressedBrushKey");
				return AssetResourceKeys.sliderThumbHorizontalInnerBorderPressedBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalBackgroundDisabledBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalBackgroundDisabledBrushKey
		{
			get
			{
				// The vertical thumb keys mirror the horizontal set one for one. They are distinct
				// keys, so a theme has to define both orientations.
				if (AssetResourceKeys.sliderThumbVerticalBackgroundDisabledBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalBackgroundDisabledBrushKey");
				return AssetResourceKeys.sliderThumbVerticalBackgroundDisabledBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalBackgroundFocusedBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalBackgroundFocusedBrushKey
		{
			get
			{
				// This is the focused background of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalBackgroundFocusedBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalBackgroundFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalBackgroundFocusedBrushKey");
				return AssetResourceKeys.sliderThumbVerticalBackgroundFocusedBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalBackgroundHoverBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalBackgroundHoverBrushKey
		{
			get
			{
				// This is the hover background of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalBackgroundHoverBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalBackgroundHoverBrushKey");
				return AssetResourceKeys.sliderThumbVerticalBackgroundHoverBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalBackgroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalBackgroundNormalBrushKey
		{
			get
			{
				// This is the resting background of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalBackgroundNormalBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalBackgroundNormalBrushKey");
				return AssetResourceKeys.sliderThumbVerticalBackgroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalBackgroundPressedBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalBackgroundPressedBrushKey
		{
			get
			{
				// This is the pressed background of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalBackgroundPressedBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalBackgroundPressedBrushKey");
				return AssetResourceKeys.sliderThumbVerticalBackgroundPressedBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalBorderDisabledBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalBorderDisabledBrushKey
		{
			get
			{
				// This is the disabled border of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalBorderDisabledBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalBorderDisabledBrushKey");
				return AssetResourceKeys.sliderThumbVerticalBorderDisabledBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalBorderFocusedBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalBorderFocusedBrushKey
		{
			get
			{
				// This is the focused border of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalBorderFocusedBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalBorderFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalBorderFocusedBrushKey");
				return AssetResourceKeys.sliderThumbVerticalBorderFocusedBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalBorderHoverBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalBorderHoverBrushKey
		{
			get
			{
				// This is the hover border of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalBorderHoverBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalBorderHoverBrushKey");
				return AssetResourceKeys.sliderThumbVerticalBorderHoverBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalBorderNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalBorderNormalBrushKey
		{
			get
			{
				// This is the resting border of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalBorderNormalBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalBorderNormalBrushKey");
				return AssetResourceKeys.sliderThumbVerticalBorderNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalBorderPressedBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalBorderPressedBrushKey
		{
			get
			{
				// This is the pressed border of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalBorderPressedBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalBorderPressedBrushKey");
				return AssetResourceKeys.sliderThumbVerticalBorderPressedBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalInnerBorderDisabledBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalInnerBorderDisabledBrushKey
		{
			get
			{
				// This is the disabled inner border of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalInnerBorderDisabledBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalInnerBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalInnerBorderDisabledBrushKey");
				return AssetResourceKeys.sliderThumbVerticalInnerBorderDisabledBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalInnerBorderFocusedBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalInnerBorderFocusedBrushKey
		{
			get
			{
				// This is the focused inner border of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalInnerBorderFocusedBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalInnerBorderFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalInnerBorderFocusedBrushKey");
				return AssetResourceKeys.sliderThumbVerticalInnerBorderFocusedBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalInnerBorderHoverBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalInnerBorderHoverBrushKey
		{
			get
			{
				// This is the hover inner border of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalInnerBorderHoverBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalInnerBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalInnerBorderHoverBrushKey");
				return AssetResourceKeys.sliderThumbVerticalInnerBorderHoverBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalInnerBorderNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalInnerBorderNormalBrushKey
		{
			get
			{
				// This is the resting inner border of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalInnerBorderNormalBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalInnerBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalInnerBorderNormalBrushKey");
				return AssetResourceKeys.sliderThumbVerticalInnerBorderNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderThumbVerticalInnerBorderPressedBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderThumbVerticalInnerBorderPressedBrushKey
		{
			get
			{
				// This is the pressed inner border of the vertical thumb.
				if (AssetResourceKeys.sliderThumbVerticalInnerBorderPressedBrushKey == null)
					AssetResourceKeys.sliderThumbVerticalInnerBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderThumbVerticalInnerBorderPressedBrushKey");
				return AssetResourceKeys.sliderThumbVerticalInnerBorderPressedBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderTrackHorizontalBackgroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderTrackHorizontalBackgroundNormalBrushKey
		{
			get
			{
				// Track keys exist only for the Normal state. A track uses the same brush whether
				// it is hovered, pressed or disabled.
				if (AssetResourceKeys.sliderTrackHorizontalBackgroundNormalBrushKey == null)
					AssetResourceKeys.sliderTrackHorizontalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderTrackHorizontalBackgroundNormalBrushKey");
				return AssetResourceKeys.sliderTrackHorizontalBackgroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderTrackHorizontalBorderNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderTrackHorizontalBorderNormalBrushKey
		{
			get
			{
				// This is the horizontal track border, paired with the background key above.
				if (AssetResourceKeys.sliderTrackHorizontalBorderNormalBrushKey == null)
					AssetResourceKeys.sliderTrackHorizontalBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderTrackHorizontalBorderNormalBrushKey");
				return AssetResourceKeys.sliderTrackHorizontalBorderNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderTrackVerticalBackgroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderTrackVerticalBackgroundNormalBrushKey
		{
			get
			{
				// This is the vertical track background, separate from the horizontal one.
				if (AssetResourceKeys.sliderTrackVerticalBackgroundNormalBrushKey == null)
					AssetResourceKeys.sliderTrackVerticalBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderTrackVerticalBackgroundNormalBrushKey");
				return AssetResourceKeys.sliderTrackVerticalBackgroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SliderTrackVerticalBorderNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SliderTrackVerticalBorderNormalBrushKey
		{
			get
			{
				// This is the vertical track border.
				if (AssetResourceKeys.sliderTrackVerticalBorderNormalBrushKey == null)
					AssetResourceKeys.sliderTrackVerticalBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SliderTrackVerticalBorderNormalBrushKey");
				return AssetResourceKeys.sliderTrackVerticalBorderNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the SmallFontSizeDouble resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey SmallFontSizeDoubleKey
		{
			get
			{
				// A font size is expected as a double in device-independent units. For example, 11
				// means 11/96 inch, not 11 points.
				if (AssetResourceKeys.smallFontSizeDoubleKey == null)
					AssetResourceKeys.smallFontSizeDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), "SmallFontSizeDoubleKey");
				return AssetResourceKeys.smallFontSizeDoubleKey;
			}
		}
		
		/// <summary>
		/// Identifies the StandardMdiBackgroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StandardMdiBackgroundNormalBrushKey
		{
			get
			{
				// This is the background of the standard document area. It is the area's own
				// brush, kept apart from the border brush and thickness that follow.
				if (AssetResourceKeys.standardMdiBackgroundNormalBrushKey == null)
					AssetResourceKeys.standardMdiBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StandardMdiBackgroundNormalBrushKey");
				return AssetResourceKeys.standardMdiBackgroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StandardMdiBorderNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StandardMdiBorderNormalBrushKey
		{
			get
			{
				// This brush pairs with the thickness key below. A thickness of 0 hides the border
				// whatever brush is set.
				if (AssetResourceKeys.standardMdiBorderNormalBrushKey == null)
					AssetResourceKeys.standardMdiBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StandardMdiBorderNormalBrushKey");
				return AssetResourceKeys.standardMdiBorderNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StandardMdiBorderNormalThickness resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StandardMdiBorderNormalThicknessKey
		{
			get
			{
				// A Thickness is expected for the document area border.
				if (AssetResourceKeys.standardMdiBorderNormalThicknessKey == null)
					AssetResourceKeys.standardMdiBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StandardMdiBorderNormalThicknessKey");
				return AssetResourceKeys.standardMdiBorderNormalThicknessKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarBackgroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarBackgroundNormalBrushKey
		{
			get
			{
				// Status bar keys cover the bar itself, its button groups, gripper, hyperlinks,
				// items and separators. Each part gets its own brush so that themes can set each
				// one independently.
				if (AssetResourceKeys.statusBarBackgroundNormalBrushKey == null)
					AssetResourceKeys.statusBarBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarBackgroundNormalBrushKey");
				return AssetResourceKeys.statusBarBackgroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarBorderNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarBorderNormalBrushKey
		{
			get
			{
				// This pairs with the status bar thickness key below.
				if (AssetResourceKeys.statusBarBorderNormalBrushKey == null)
					AssetResourceKeys.statusBarBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarBorderNormalBrushKey");
				return AssetResourceKeys.statusBarBorderNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarBorderNormalThickness resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarBorderNormalThicknessKey
		{
			get
			{
				// A Thickness is expected. For example, "0,1,0,0" draws only a top edge.
				if (AssetResourceKeys.statusBarBorderNormalThicknessKey == null)
					AssetResourceKeys.statusBarBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarBorderNormalThicknessKey");
				return AssetResourceKeys.statusBarBorderNormalThicknessKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarButtonGroupBackgroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarButtonGroupBackgroundNormalBrushKey
		{
			get
			{
				// This is the button group background inside the status bar.
				if (AssetResourceKeys.statusBarButtonGroupBackgroundNormalBrushKey == null)
					AssetResourceKeys.statusBarButtonGroupBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarButtonGroupBackgroundNormalBrushKey");
				return AssetResourceKeys.statusBarButtonGroupBackgroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarButtonGroupBorderNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarButtonGroupBorderNormalBrushKey
		{
			get
			{
				// This is the button group border inside the status bar.
				if (AssetResourceKeys.statusBarButtonGroupBorderNormalBrushKey == null)
					AssetResourceKeys.statusBarButtonGroupBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarButtonGroupBorderNormalBrushKey");
				return AssetResourceKeys.statusBarButtonGroupBorderNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarForegroundDisabledBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarForegroundDisabledBrushKey
		{
			get
			{
				// This is the disabled text brush. It is separate from the normal one below, so
				// disabled items can be dimmed.
				if (AssetResourceKeys.statusBarForegroundDisabledBrushKey == null)
					AssetResourceKeys.statusBarForegroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarForegroundDisabledBrushKey");
				return AssetResourceKeys.statusBarForegroundDisabledBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarForegroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarForegroundNormalBrushKey
		{
			get
			{
				// This is the normal text brush for the status bar.
				if (AssetResourceKeys.statusBarForegroundNormalBrushKey == null)
					AssetResourceKeys.statusBarForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarForegroundNormalBrushKey");
				return AssetResourceKeys.statusBarForegroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarGripperForegroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarGripperForegroundNormalBrushKey
		{
			get
			{
				// The gripper has a foreground key and a highlight key, so a theme can draw it in
				// two tones.
				if (AssetResourceKeys.statusBarGripperForegroundNormalBrushKey == null)
					AssetResourceKeys.statusBarGripperForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarGripperForegroundNormalBrushKey");
				return AssetResourceKeys.statusBarGripperForegroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarGripperHighlightNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarGripperHighlightNormalBrushKey
		{
			get
			{
				// This is the highlight tone of the gripper, paired with the foreground key above.
				if (AssetResourceKeys.statusBarGripperHighlightNormalBrushKey == null)
					AssetResourceKeys.statusBarGripperHighlightNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarGripperHighlightNormalBrushKey");
				return AssetResourceKeys.statusBarGripperHighlightNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarHyperlinkForegroundHoverBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarHyperlinkForegroundHoverBrushKey
		{
			get
			{
				// This is the hover brush for hyperlink text. The normal state is covered by the
				// next key.
				if (AssetResourceKeys.statusBarHyperlinkForegroundHoverBrushKey == null)
					AssetResourceKeys.statusBarHyperlinkForegroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarHyperlinkForegroundHoverBrushKey");
				return AssetResourceKeys.statusBarHyperlinkForegroundHoverBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarHyperlinkForegroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarHyperlinkForegroundNormalBrushKey
		{
			get
			{
				// This is the resting brush for hyperlink text in the status bar.
				if (AssetResourceKeys.statusBarHyperlinkForegroundNormalBrushKey == null)
					AssetResourceKeys.statusBarHyperlinkForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarHyperlinkForegroundNormalBrushKey");
				return AssetResourceKeys.statusBarHyperlinkForegroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarInnerBorderNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarInnerBorderNormalBrushKey
		{
			get
			{
				// This is the inner border of the status bar, distinct from its outer border
				// brush.
				if (AssetResourceKeys.statusBarInnerBorderNormalBrushKey == null)
					AssetResourceKeys.statusBarInnerBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarInnerBorderNormalBrushKey");
				return AssetResourceKeys.statusBarInnerBorderNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarItemBackgroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarItemBackgroundNormalBrushKey
		{
			get
			{
				// This is the background of status bar items, as opposed to the bar itself.
				if (AssetResourceKeys.statusBarItemBackgroundNormalBrushKey == null)
					AssetResourceKeys.statusBarItemBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarItemBackgroundNormalBrushKey");
				return AssetResourceKeys.statusBarItemBackgroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarItemPaddingNormalThickness resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarItemPaddingNormalThicknessKey
		{
			get
			{
				// A Thickness is expected for padding around each status bar item.
				if (AssetResourceKeys.statusBarItemPaddingNormalThicknessKey == null)
					AssetResourceKeys.statusBarItemPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarItemPaddingNormalThicknessKey");
				return AssetResourceKeys.statusBarItemPaddingNormalThicknessKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarSeparatorBackgroundNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarSeparatorBackgroundNormalBrushKey
		{
			get
			{
				// Status bar separators have their own background and border keys, apart from the
				// general separator key.
				if (AssetResourceKeys.statusBarSeparatorBackgroundNormalBrushKey == null)
					AssetResourceKeys.statusBarSeparatorBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarSeparatorBackgroundNormalBrushKey");
				return AssetResourceKeys.statusBarSeparatorBackgroundNormalBrushKey;
			}
		}
		
		/// <summary>
		/// Identifies the StatusBarSeparatorBorderNormalBrush resource key.  This field is read-only.
		/// </summary>
		public static ResourceKey StatusBarSeparatorBorderNormalBrushKey
		{
			get
			{
				// This is the border brush of status bar separators.
				if (AssetResourceKeys.statusBarSeparatorBorderNormalBrushKey == null)
					AssetResourceKeys.statusBarSeparatorBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "StatusBarSeparatorBorderNormalBrushKey");
				return AssetResourceKeys.statusBarSeparatorBorderNormalBrushKey;
			}
		}
	}
}

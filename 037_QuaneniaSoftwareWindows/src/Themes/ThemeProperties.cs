using System.Windows;

namespace QuaneniaSoftware.Windows.Themes
{
	/// <summary>
	/// Attached properties that control templates of the themes read.
	/// </summary>
	public static class ThemeProperties
	{
		/// <summary>Identifies the CornerRadius attached property.</summary>
		public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(ThemeProperties),
			new FrameworkPropertyMetadata(new CornerRadius(), FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>Identifies the IsActive attached property.</summary>
		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.RegisterAttached("IsActive", typeof(bool), typeof(ThemeProperties),
			new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the inherited IsAnimationEnabled attached property; it is the same property as the theme manager's.</summary>
		public static readonly DependencyProperty IsAnimationEnabledProperty = ThemeManager.IsAnimationEnabledProperty;

		/// <summary>Identifies the IsOverflowed attached property.</summary>
		public static readonly DependencyProperty IsOverflowedProperty = DependencyProperty.RegisterAttached("IsOverflowed", typeof(bool), typeof(ThemeProperties),
			new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the UseAlternateStyle attached property.</summary>
		public static readonly DependencyProperty UseAlternateStyleProperty = DependencyProperty.RegisterAttached("UseAlternateStyle", typeof(bool), typeof(ThemeProperties),
			new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the UseBackgroundStates attached property.</summary>
		public static readonly DependencyProperty UseBackgroundStatesProperty = DependencyProperty.RegisterAttached("UseBackgroundStates", typeof(bool), typeof(ThemeProperties),
			new FrameworkPropertyMetadata(true));

		/// <summary>Identifies the inherited UserInterfaceDensity attached property.</summary>
		public static readonly DependencyProperty UserInterfaceDensityProperty = DependencyProperty.RegisterAttached("UserInterfaceDensity", typeof(UserInterfaceDensity), typeof(ThemeProperties),
			new FrameworkPropertyMetadata(default(UserInterfaceDensity), FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Gets whether animation is enabled on the element.</summary>
		public static bool GetIsAnimationEnabled(DependencyObject obj) => (bool)obj.GetValue(IsAnimationEnabledProperty);

		/// <summary>Sets whether animation is enabled on the element and its descendants.</summary>
		public static void SetIsAnimationEnabled(DependencyObject obj, bool value) => obj.SetValue(IsAnimationEnabledProperty, value);

		/// <summary>Sets whether the element shows as active.</summary>
		public static void SetIsActive(DependencyObject obj, bool value) => obj.SetValue(IsActiveProperty, value);

		/// <summary>Sets whether the element is overflowed.</summary>
		public static void SetIsOverflowed(DependencyObject obj, bool value) => obj.SetValue(IsOverflowedProperty, value);

		/// <summary>Gets whether the element uses its alternate style.</summary>
		public static bool GetUseAlternateStyle(DependencyObject obj) => (bool)obj.GetValue(UseAlternateStyleProperty);

		/// <summary>Sets whether the element uses its alternate style.</summary>
		public static void SetUseAlternateStyle(DependencyObject obj, bool value) => obj.SetValue(UseAlternateStyleProperty, value);

		/// <summary>Sets whether the element shows hover and pressed backgrounds.</summary>
		public static void SetUseBackgroundStates(DependencyObject obj, bool value) => obj.SetValue(UseBackgroundStatesProperty, value);
	}
}

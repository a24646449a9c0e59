using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuaneniaSoftware.Windows.Themes.Generation;

namespace QuaneniaSoftware.Windows.Themes
{
	/// <summary>
	/// Keeps the current theme of the application: the registered theme catalogs and definitions,
	/// and the resource dictionaries of the current theme in the application's resources.
	/// </summary>
	public static class ThemeManager
	{
		private static readonly List<ThemeCatalogBase> catalogs = new List<ThemeCatalogBase>();
		private static readonly Dictionary<string, ThemeDefinition> definitions = new Dictionary<string, ThemeDefinition>(StringComparer.OrdinalIgnoreCase);
		private static readonly List<ResourceDictionary> appliedDictionaries = new List<ResourceDictionary>();
		private static string currentTheme;
		private static bool areNativeThemesEnabled;
		private static int updateLevel;
		private static bool isApplyPending;

		/// <summary>Identifies the inherited IsAnimationEnabled attached property.</summary>
		public static readonly DependencyProperty IsAnimationEnabledProperty = DependencyProperty.RegisterAttached("IsAnimationEnabled", typeof(bool), typeof(ThemeManager),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>
		/// Gets or sets whether the theme also styles the native WPF controls; when off, only the
		/// catalogs' own dictionaries are applied and no generated theme.
		/// </summary>
		public static bool AreNativeThemesEnabled
		{
			get => areNativeThemesEnabled;
			set
			{
				if (areNativeThemesEnabled == value)
					return;
				areNativeThemesEnabled = value;
				ApplyTheme();
			}
		}

		/// <summary>Gets or sets the name of the current theme; setting it applies the theme.</summary>
		public static string CurrentTheme
		{
			get => currentTheme ?? ThemeNames.Default;
			set
			{
				if (string.Equals(currentTheme, value, StringComparison.Ordinal))
					return;
				currentTheme = value;
				ApplyTheme();
			}
		}

		/// <summary>Gets whether the system allows client area animation.</summary>
		public static bool IsAnimationSupported => SystemParameters.ClientAreaAnimation;

		/// <summary>Starts a batch of theme changes; the theme is applied once, at the matching <see cref="EndUpdate"/>.</summary>
		public static void BeginUpdate()
		{
			updateLevel++;
		}

		/// <summary>Ends a batch of theme changes and applies the theme if anything changed.</summary>
		public static void EndUpdate()
		{
			if (updateLevel == 0)
				return;
			updateLevel--;
			if (updateLevel == 0 && isApplyPending)
				ApplyTheme();
		}

		/// <summary>Returns whether animation is enabled for the element: the system must allow it, and the element must not turn it off.</summary>
		public static bool GetIsAnimationEnabled(DependencyObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));
			return IsAnimationSupported && (bool)obj.GetValue(IsAnimationEnabledProperty);
		}

		/// <summary>Returns whether the named theme has a dark background.</summary>
		public static bool IsDarkTheme(string themeName)
		{
			if (themeName == null)
				return false;
			if (definitions.TryGetValue(themeName, out var definition))
				return definition.IsDarkTheme;
			return ThemeDefinition.GetIntentFromName(themeName).IsDarkTheme();
		}

		/// <summary>Registers a theme definition under its name; a current theme of that name is applied again.</summary>
		public static void RegisterThemeDefinition(ThemeDefinition definition)
		{
			if (definition == null)
				throw new ArgumentNullException(nameof(definition));
			definitions[definition.Name] = definition;
			if (string.Equals(definition.Name, CurrentTheme, StringComparison.OrdinalIgnoreCase))
				ApplyTheme();
		}

		/// <summary>Registers a theme catalog whose dictionaries are applied with each theme.</summary>
		internal static void RegisterThemeCatalog(ThemeCatalogBase catalog)
		{
			if (catalog == null || catalogs.Any(c => c.GetType() == catalog.GetType()))
				return;
			catalogs.Add(catalog);
			if (currentTheme != null)
				ApplyTheme();
		}

		/// <summary>Returns the dictionaries of the theme: the generated one first, then the catalogs' by priority.</summary>
		internal static IEnumerable<ResourceDictionary> GetThemeDictionaries(string theme)
		{
			if (areNativeThemesEnabled)
			{
				if (!definitions.TryGetValue(theme, out var definition))
					definition = new ThemeDefinition(theme);
				var generated = new ThemeGenerator().Generate(definition);
				if (generated != null)
					yield return generated;
			}

			foreach (var catalog in catalogs.OrderBy(c => c.Priority))
			{
				foreach (var reference in catalog.GetDictionaryReferencesForTheme(theme))
				{
					var dictionary = reference.GetResourceDictionary();
					if (dictionary != null)
						yield return dictionary;
				}
			}
		}

		private static void ApplyTheme()
		{
			if (updateLevel > 0)
			{
				isApplyPending = true;
				return;
			}
			isApplyPending = false;

			var application = Application.Current;
			if (application == null)
				return;

			var merged = application.Resources.MergedDictionaries;
			foreach (var dictionary in appliedDictionaries)
				merged.Remove(dictionary);
			appliedDictionaries.Clear();

			foreach (var dictionary in GetThemeDictionaries(CurrentTheme))
			{
				merged.Add(dictionary);
				appliedDictionaries.Add(dictionary);
			}
		}
	}
}

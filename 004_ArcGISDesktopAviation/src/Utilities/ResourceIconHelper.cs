using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Windows.Media;


namespace ArcGIS.Desktop.Aviation.Utilities
{
	/// <summary>
	/// Utility class to manage icons for resources.
	/// </summary>
	internal static class ResourceIconHelper
	{
		/// <summary>
		/// Pack URI into the shared resources assembly; the icon file name is appended directly, so
		/// it must end with a slash.
		/// </summary>
		private const string ArcGISResourceFolder = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/";

		private const string Images = nameof(Images);
		private const string DarkImages = nameof(DarkImages);
		/// <summary>
		/// Read on each call, so a theme change takes effect for the next icon lookup.
		/// </summary>
		private static bool IsDarkTheme => FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark;

		private static string GetThemeAppropriateFolder(string resourceFolder)
		{
			if (IsDarkTheme)
			{
				// Guards against a second replacement, which would turn "DarkImages" into
				// "DarkDarkImages".
				if (!resourceFolder.Contains(DarkImages))
				{
					// Case-insensitive, every match is replaced: ".../Images/" becomes
					// ".../DarkImages/". The "$" escaping stops the replacement text being read as
					// a group reference.
					resourceFolder = System.Text.RegularExpressions.Regex.Replace(resourceFolder, System.Text.RegularExpressions.Regex.Escape(Images),
									DarkImages.Replace("$", "$$"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				}
			}

			return resourceFolder;
		}
		private static string GetFolder()
		{
			string resourceFolder = ArcGISResourceFolder;
			return GetThemeAppropriateFolder(resourceFolder);
		}

		/// <summary>
		/// Gets the icon's ImageSource, formats the icon path based on the
		/// current application theme (light/dark).
		/// </summary>
		/// <param name="name">The icon's filename without extension.</param>
		/// <returns> The icon's ImageSource. </returns>
		internal static ImageSource GetResourceIconAppropriateTheme(string name)
		{
			// The name is appended as given, so it must carry any extension the resource file has.
			return GetResourceIcon(GetFolder() + name);
		}

		/// <summary>
		/// Takes a full pack URI and applies no theme change.
		/// </summary>
		internal static ImageSource GetResourceIcon(string resourceIconURI)
		{
			return LoadFromFramework(resourceIconURI);
		}

		private static ImageSource LoadFromFramework(string name)
		{
			return BitmapUtil.GetImageSource(name);
		}
	}
}

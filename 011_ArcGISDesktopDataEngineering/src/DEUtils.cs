using System.IO;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataEngineering
{
	/// <summary>
	/// Helpers that the data engineering tools share.
	/// </summary>
	internal static class DEUtils
	{
		/// <summary>
		/// The path of a geoprocessing tool's image in the installation's ArcToolBox\Images folder; in the dark
		/// theme, _dark comes before the extension.
		/// </summary>
		internal static string GetGPIconPath(string icon, string extension)
		{
			string imageName = icon;
			if (FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark)
				imageName += "_dark";
			return Path.Combine(ArcGIS.Desktop.Internal.Framework.FrameworkApplication.InstallPath, "Resources", "ArcToolBox", "Images", imageName + extension);
		}
	}
}

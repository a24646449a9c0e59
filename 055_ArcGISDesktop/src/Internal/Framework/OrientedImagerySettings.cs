using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
	/// <summary>
	/// Administration settings for the Oriented Imagery
	/// </summary>
	public static class OrientedImagerySettings
	{
		/// <summary>
		/// Administration setting for location of JavaScript source files for the Oriented Imagery Viewer symbology
		/// </summary>
		public static AdministratorSetting<string> JavaScriptSourcePath
		{
			get
			{
				// A path read as a plain string. This accessor does not check that the location
				// exists.
				return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"OrientedImagery/JavaScriptSourcePath");
			}
		}
	}
}

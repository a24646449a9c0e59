using ArcGIS.Desktop.Framework.Events;

namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
	/// <summary>
	/// Specify the type of change for the <see cref="ProjectSettingsEvent"/>.
	/// </summary>
	public enum ProjectSettingsEventType
	{
		/// <summary>
		/// The settings have changed.
		/// </summary>
		Change = 1
	}
}

// ReSharper disable once CheckNamespace
namespace ArcGIS.Desktop.Intelligence.Events
{
    /// <summary>
    /// Which kind of project setting a <see cref="ProjectSettingsEvent"/> tells of.
    /// </summary>
    internal enum ProjectSettingsEventType
    {
        /// <summary>The project's settings were loaded.</summary>
        Load,
        /// <summary>A project setting was changed.</summary>
        Change
    }
}

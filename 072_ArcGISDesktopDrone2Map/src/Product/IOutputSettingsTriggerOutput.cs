using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Interface for projects with products that contain settings that modify one of the other product settings
    /// </summary>
    internal interface IOutputSettingsTriggerOutput : IProjectOutput
    {
        /// <summary>
        /// Performs an action when this product's setting is enabled that would affect other product's settings
        /// </summary>
        void ApplySettingsOnProductEnabled(IDroneProject project);

        /// <summary>
        /// Performs an action when this product's setting is disabled that would affect other product's settings
        /// </summary>
        void ApplySettingsOnProductDisabled(IDroneProject project);
    }
}

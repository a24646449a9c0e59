namespace ArcGIS.Desktop.Drone2Map.Image.Model
{
    /// <summary>
    /// A project image whose use in processing can be switched; only enabled images are processed.
    /// </summary>
    internal interface IEnableDisableProjectImage : IImageInfo
    {
        ImageStatusEnum Status { get; set; }

        bool IsEnabled { get; }
    }
}

namespace ArcGIS.Desktop.Drone2Map.Image.Model
{
    /// <summary>
    /// An image known by its file.
    /// </summary>
    internal interface IImageInfo
    {
        string Path { get; }

        string Name { get; }
    }
}

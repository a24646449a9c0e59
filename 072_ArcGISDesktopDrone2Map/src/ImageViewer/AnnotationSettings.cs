namespace ArcGIS.Desktop.Drone2Map.ImageViewer
{
    /// <summary>
    /// What a text annotation drawn over an image keeps in its Tag, saved with the annotations'
    /// markup: the point it was placed at in the image, from which it is laid out again at any size.
    /// Public with a parameterless constructor, as the markup writer and reader need.
    /// </summary>
    public class AnnotationSettings
    {
        public System.Windows.Point OriginalLocation { get; set; }
    }
}

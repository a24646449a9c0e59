namespace ArcGIS.Desktop.Presentations
{
  public partial class Presentation
  {
    /// <summary>While set, the pages' thumbnails are not saved (the presentation is being built or changed in bulk).</summary>
    internal bool IsThumbnailUpdateDisabled { get; set; }
  }
}

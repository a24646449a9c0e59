using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
  /// <summary>
  /// An item of the measure tools gallery (MensurationManager.ToolsGallery): a measure tool by its id, caption and icon.
  /// The three height tools are the ones MensurationManager gives a height operation; the 3D tools are those whose id
  /// says 3D.
  /// </summary>
  internal class MeasureToolViewModel : GalleryItem
  {
    internal MeasureToolViewModel(string id, string caption, string iconPath, string tooltip = null)
      : base(caption, iconPath, tooltip)
    {
      ID = id;
      IconPath = iconPath;
    }

    public string ID { get; }

    public string IconPath { get; }

    public bool IsHeightMeasureTool => MensurationManager.GetHeightMeasureOperation(ID) != null;

    public bool Is3D => ID?.EndsWith("3DTool") == true;
  }
}

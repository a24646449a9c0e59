using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Symbology.Pages;
using System.Windows.Controls;
using PointCloudRendererType = ArcGIS.Desktop.Mapping.PointCloudRendererType;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  // Core.CIM below is the core's CIM, not ArcGIS.Desktop.Internal.Core (which this namespace's lookup meets first).
  using Core = global::ArcGIS.Core;
  /// <summary>
  /// Interaction logic for PointCloudLayerSymbologyView.xaml
  /// </summary>
  internal partial class PointCloudLayerSymbologyView : UserControl
  {
    public PointCloudLayerSymbologyView()
    {
      InitializeComponent();
    }
  }

  /// <summary>
  /// Gallery entry that carries the renderer type, field and field transform used to build a point
  /// cloud renderer.
  /// </summary>
  internal class PointCloudRendererGalleryItem : ArcGIS.Desktop.Internal.Mapping.Symbology.RendererGalleryItem
  {
    #region Constructor
    /// <summary>
    /// The field transform defaults to Linear when the caller gives none. The field is stored as
    /// given, including null.
    /// </summary>
    public PointCloudRendererGalleryItem(string description, string imagePath, string category, string heading,
      PointCloudRendererType rendererType, string defaultRenderingField, 
      Core.CIM.PointCloudFieldTransformType defaultFieldTranformType = Core.CIM.PointCloudFieldTransformType.Linear)
      : base(description, imagePath, category, heading)
    {
      RendererType = rendererType;
      Field = defaultRenderingField;
      FieldTransformType = defaultFieldTranformType;
    }
    #endregion Constructor

    #region public Properties

    /// <summary>
    /// PointCloud Renderer Typ
    /// </summary>
    public PointCloudRendererType RendererType { get; set; }

    /// <summary>
    /// Whether the item is the gallery's selected one
    /// </summary>
    public bool IsSelected { get; set; }

    /// <summary>
    /// Field to use when creating renderer
    /// </summary>
    public string Field { get; set; }

    /// <summary>
    /// Field transform type
    /// </summary>
    public Core.CIM.PointCloudFieldTransformType FieldTransformType { get; set; }
    #endregion
  }
}

using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>Takes the color that the eyedropper tool sampled in the view.</summary>
  internal interface IToolUpdateColorCallback
  {
    void SetSelectedColor(CIMColor color);
  }
}

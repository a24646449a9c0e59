/*
 * Framework Page view model exposing a Properties object of any type.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery.RasterType
{
  internal partial class ProcessingPropertiesPageViewModel : ArcGIS.Desktop.Framework.Contracts.Page
  {    
    /// <summary>
    /// Settable only from within this class, including its other partial parts.
    /// </summary>
    public object Properties { get; private set; }    
  }
}

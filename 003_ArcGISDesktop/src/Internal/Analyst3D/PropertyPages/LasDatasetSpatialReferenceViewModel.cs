using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  /// <summary>
  /// The coordinate system page of the LAS dataset property sheet: the dataset's spatial reference (XML) as the
  /// engine reads it, read again when the files page changes the dataset's files.
  /// </summary>
  internal class LasDatasetSpatialReferenceViewModel : LasDatasetItemPropertyPage
  {
    private string _spatialReferenceXml;

    /// <summary>The dataset's spatial reference XML; null when the dataset has none or it can't be read.</summary>
    public string SpatialReferenceXml
    {
      get => _spatialReferenceXml;
      private set => SetProperty(ref _spatialReferenceXml, value, () => SpatialReferenceXml);
    }

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      await TryInitSpatialReference();
      ShowView = true;
    }

    /// <summary>Reads the dataset's spatial reference through the sheet's dataset interop (none: null).</summary>
    internal async Task TryInitSpatialReference()
    {
      SpatialReferenceXml = await Analyst3DDatasetHelper.GetLasDatasetSpatialReferenceAsync(DatasetInterop, Progressor.None);
    }
  }
}

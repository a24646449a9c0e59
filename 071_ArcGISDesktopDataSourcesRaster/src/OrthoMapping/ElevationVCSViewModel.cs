using System;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using LocalizableResources = ArcGIS.Desktop.DataSourcesRaster.LocalResources.OrthoMappingResources;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The dialog that sets the vertical coordinate system of the control points' elevations: it takes
  /// the table's properties and the elevation source's spatial reference, and gives back the
  /// properties and the datum transformation chosen.
  /// </summary>
  internal class ElevationVCSViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    private object _props;
    private string _datumTransform;

    public ElevationVCSViewModel(Type ownerType, bool isSatellite, SpatialReference demSR, object props)
    {
      IsSatellite = isSatellite;
      DEMSpatialReference = demSR;
      _props = props;
    }

    public string OkButtonTitle { get; private set; } = LocalizableResources.OK;

    public bool IsSatellite { get; private set; }
    public SpatialReference DEMSpatialReference { get; private set; }

    public object Props
    {
      get => _props;
      set => SetProperty(ref _props, value, () => Props);
    }

    /// <summary>The datum transformation (XML) between the points' and the elevation source's systems.</summary>
    public string DatumTransform
    {
      get => _datumTransform;
      set => SetProperty(ref _datumTransform, value, () => DatumTransform);
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    public void OnOK()
    {
      DialogResult = true;
    }

    public void OnCancel()
    {
      DialogResult = false;
    }
  }
}

/*
 * Splits each chosen multipart centerline into singlepart centerlines. Init picks the layer,
 * CenterlineOids holds the chosen centerlines, and ExecuteAsync sends them all in one call.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Models;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>Splits the chosen multipart centerlines into one centerline a part.</summary>
  internal class SplitCenterlineIntoSinglepartsViewModel : BaseRouteEditViewModel
  {
    private int _centerlineLayerId = -1;

    public ObservableCollection<long> CenterlineOids { get; } = new ObservableCollection<long>();

    public override void Init()
    {
      // The first centerline layer of the active map that allows editing is used; with none, the
      // id stays -1 and ValidateRunnable fails.
      var centerlineLayer = LocationReferencingModule.LocationReferencing.LRExtension.ActiveMapLrsLayerInfos
        .FirstOrDefault(info => info.LrsEntityType == LrsEntityType.centerline && info.AllowEditing);
      _centerlineLayerId = centerlineLayer?.LayerId ?? -1;
    }

    public override bool ValidateRunnable()
    {
      return _centerlineLayerId >= 0 && CenterlineOids.Count > 0;
    }

    public override async Task<bool> ExecuteAsync()
    {
      long[] newCenterlines = await ServiceMethods.SplitCenterlinesIntoSinglepartFeaturesAsync(_centerlineLayerId, CenterlineOids.ToArray());
      // A null or empty result is shown as the chosen centerline being singlepart, and the edit
      // returns false without being reported.
      if (newCenterlines == null || newCenterlines.Length == 0)
      {
        Parent?.ShowValidationMessage(ValidationMessageType.Info, SplitCenterlineToolRes.ChosenCenterlineWasSinglepart);
        return false;
      }
      return RouteEditNetworks.Report(this, true);
    }
  }
}

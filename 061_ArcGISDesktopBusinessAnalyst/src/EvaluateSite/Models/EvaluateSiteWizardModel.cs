using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.EvaluateSite.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Exceptions;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.EvaluateSite.Models
{
  /// <summary>
  /// The choices of the evaluate site wizard that its pages share: the trade area (the sorted
  /// distances and their description) and the travel modes that the drive-time areas offer.
  /// </summary>
  internal partial class EvaluateSiteWizardModel : BaseWizardModel
  {
    /// <summary>The trade area distances, ascending, without zeros.</summary>
    public double[] Distances { get; set; }

    /// <summary>The largest distance with its unit, e.g. "15 Miles".</summary>
    public string Area_Desc { get; set; }

    public List<TravelModeViewModel> DistanceTypesCollection { get; private set; } = new List<TravelModeViewModel>();

    public List<TravelUnitViewModel> SearchToleranceUnits { get; private set; } = new List<TravelUnitViewModel>();

    /// <summary>
    /// Reads the travel modes and search tolerance units of the data source's network; throws
    /// <see cref="NetworkDatasetIsUnlicensedException"/> when the network is not licensed.
    /// </summary>
    public async Task LoadTravelModesInfo()
    {
      var (modes, units) = await QueuedTask.Run(() =>
      {
        IDataSourceService service = BAServicesManager.Instance.DataSourceService;
        NetworkDataSourceInfo network = service.GetNetworkDataSource();
        if (!network.IsLicensed)
          throw new NetworkDatasetIsUnlicensedException();

        ITravelModes travelModes = service.GetTravelModes(network);
        var modeList = new List<TravelModeViewModel>();
        for (long i = 0; i < travelModes.Count; i++)
        {
          var mode = travelModes.GetTravelMode(i);
          modeList.Add(new TravelModeViewModel(new TravelModeInfo
          {
            ID = mode.ID,
            Name = mode.Name,
            AltName = mode.AltName,
            ImpedanceAttributeName = mode.ImpedanceAttributeName,
            DistanceAttributeName = mode.DistanceAttributeName,
            TimeAttributeName = mode.TimeAttributeName,
            JsonDescription = mode.JsonDescription,
            DistanceType = mode.DistanceType
          }));
        }

        var unitList = new List<TravelUnitViewModel>();
        ITravelUnits toleranceUnits = travelModes.GetSearchToleranceUnits;
        for (long i = 0; i < (toleranceUnits?.Count ?? 0); i++)
        {
          var unit = toleranceUnits.GetTravelUnits(i);
          unitList.Add(new TravelUnitViewModel(new TravelUnit { DistanceType = unit.DistanceType, Measure = unit.Measure, Text = unit.Text }));
        }
        return (modeList, unitList);
      });

      DistanceTypesCollection = modes;
      SearchToleranceUnits = units;
    }
  }
}

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.EvaluateSite.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Exceptions;
using ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.ReportPlayer;
using ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.ViewModels;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;
using ReportTemplate = ArcGIS.Desktop.BusinessAnalyst.DataCollection.ReportTemplates.ReportTemplate;

namespace ArcGIS.Desktop.BusinessAnalyst.EvaluateSite.Models
{
  /// <summary>
  /// The choices of the evaluate site wizard that its pages share: the trade area (the sorted
  /// distances and their description), the travel modes that the drive-time areas offer, and the
  /// analysis chosen (infographic, reports, enrichment with variables).
  /// </summary>
  internal partial class EvaluateSiteWizardModel : BaseWizardModel
  {
    /// <summary>The trade area distances, ascending, without zeros.</summary>
    public double[] Distances { get; set; }

    /// <summary>The largest distance with its unit, e.g. "15 Miles".</summary>
    public string Area_Desc { get; set; }

    public List<TravelModeViewModel> DistanceTypesCollection { get; private set; } = new List<TravelModeViewModel>();

    public List<TravelUnitViewModel> SearchToleranceUnits { get; private set; } = new List<TravelUnitViewModel>();

    public bool IsInfographicsChecked { get; set; }

    public bool IsReportsChecked { get; set; }

    public bool IsEnrichChecked { get; set; }

    /// <summary>The infographic templates of the data source, in groups.</summary>
    public ReportTemplatesViewModel InfoReportTemplates { get; private set; } =
      new ReportTemplatesViewModel(() => Task.FromResult<IReadOnlyList<ReportTemplatesGroup>>(Array.Empty<ReportTemplatesGroup>()));

    public ReportTemplate SelectedReportTemplate { get; set; }

    /// <summary>The variables to enrich the trade areas with.</summary>
    public BulkObservableCollection<ValueRow> SelectedVariables { get; set; } = new BulkObservableCollection<ValueRow>();

    /// <summary>The ids of the report templates chosen.</summary>
    public List<string> SelectedTemplates { get; set; } = new List<string>();

    /// <summary>
    /// Offers the infographic templates of the data source that the project names now: for an online
    /// source the country's standard ones, the analyst's own and the shared ones (read when first
    /// awaited); none for other sources.
    /// </summary>
    public async Task UpdateReportTemplates()
    {
      IDataSourceSettings settings = await DataSourceSettingsTools.GetDatasourceSettings();
      DataSourceInfo? info = DataSourceSettingsTools.GetInfoFromSettings(settings);
      InfoReportTemplates = new ReportTemplatesViewModel(() => QueuedTask.Run(() =>
      {
        if (settings?.SourceType != DataSourceType.Online)
          return (IReadOnlyList<ReportTemplatesGroup>)Array.Empty<ReportTemplatesGroup>();
        IReportTemplates templates = BAServicesManager.Instance.DataCollectionService.GetReportTemplates();
        string country = info?.countryID;
        string hierarchy = info?.countryHierarchy;
        return new[]
        {
          new ReportTemplatesGroup(ReportPlayerRes.EsriTemplates,
            ReportTemplatesViewModel.ReadTemplates(templates.GetGeOnlineInfographicsTemplates(country, hierarchy))),
          new ReportTemplatesGroup(ReportPlayerRes.MyTemplates,
            ReportTemplatesViewModel.ReadTemplates(templates.GetCustomOnlineInfographicsTemplates(country, hierarchy, OnlineCustomReportsType.My))),
          new ReportTemplatesGroup(ReportPlayerRes.SharedTemplates,
            ReportTemplatesViewModel.ReadTemplates(templates.GetCustomOnlineInfographicsTemplates(country, hierarchy, OnlineCustomReportsType.Shared)))
        };
      }));
    }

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

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.GPControls.QuickReports.ReportSelection;
using ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.ViewModels;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;
using ReportTemplate = ArcGIS.Desktop.BusinessAnalyst.DataCollection.ReportTemplates.ReportTemplate;

namespace ArcGIS.Desktop.BusinessAnalyst.EvaluateSite.Models
{
  /// <summary>
  /// The analysis page's own model: the data source that the project names, the variables picked
  /// for enrichment and the source's report templates to choose reports from.
  /// </summary>
  internal class AnalysisPageModel
  {
    public BulkObservableCollection<ValueRow> Items { get; set; } = new BulkObservableCollection<ValueRow>();

    public IDataSourceSettings DataSourceSettings { get; private set; }

    public bool IsOnlineDataSource => DataSourceSettings?.SourceType == DataSourceType.Online;

    /// <summary>The report templates of the data source, the chosen ones selected.</summary>
    public List<GPValueChoice> Values { get; private set; } = new List<GPValueChoice>();

    public async Task UpdateDataSourceSettings()
    {
      DataSourceSettings = await DataSourceSettingsTools.GetDatasourceSettings();
    }

    /// <summary>
    /// Reads the report templates of the data source (the dataset's standard ones for a local source,
    /// the country's for an online one; none for other sources); those with the given ids are chosen.
    /// </summary>
    public async Task UpdateValuesAsync(IEnumerable<string> selectedTemplates)
    {
      var selected = new HashSet<string>(selectedTemplates ?? Enumerable.Empty<string>());
      IDataSourceSettings settings = DataSourceSettings;
      DataSourceInfo? info = DataSourceSettingsTools.GetInfoFromSettings(settings);
      List<ReportTemplate> templates = await QueuedTask.Run(() =>
      {
        switch (settings?.SourceType)
        {
          case DataSourceType.Local:
            return ReportTemplatesViewModel.ReadTemplates(BAServicesManager.Instance.DataCollectionService.GetReportTemplates()
              .GetLocalReportTemplates(info?.datasetID, LocalReportsType.Standard));
          case DataSourceType.Online:
            return ReportTemplatesViewModel.ReadTemplates(BAServicesManager.Instance.DataCollectionService.GetReportTemplates()
              .GetGeOnlineReportTemplates(info?.countryID, info?.countryHierarchy));
          default:
            return new List<ReportTemplate>();
        }
      });
      Values = templates.Select(template => new GPValueChoice(template.Id, template.Name, selected.Contains(template.Id))).ToList();
    }

    /// <summary>The ids of the chosen report templates.</summary>
    public List<string> GetSelectedTemplates()
    {
      return Values.Where(value => value.IsSelected).Select(value => value.Value).ToList();
    }

    /// <summary>Lists the variables the wizard keeps (none when it keeps none yet).</summary>
    public Task UpdateVariables(BulkObservableCollection<ValueRow> variables)
    {
      Items = variables ?? new BulkObservableCollection<ValueRow>();
      return Task.CompletedTask;
    }

    /// <summary>
    /// Opens the data browser on the data source with the listed variables picked; what is picked
    /// there replaces the list (a cancelled browser leaves it).
    /// </summary>
    public async Task OnRunDataBrowserAsync()
    {
      var picked = await DataBrowserCommonTools.RunMultiValueDataBrowser(DataSourceSettings, Items.Select(row => row.ResultItem).ToList());
      if (picked == null)
        return;
      Items.Clear();
      Items.Add(picked.Select(item => new ValueRow(item)).ToList());
    }

    /// <summary>Saves the listed variables as the named variable list of the project.</summary>
    public Task SaveItems(string name)
    {
      return DataBrowserApi.SaveVariableList(name, Items.Select(row => row.ResultItem).ToList());
    }

    public void DeleteItems(IEnumerable<ValueRow> rows)
    {
      Items.Remove(rows.ToList());
    }
  }
}

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.Framework.Contracts;
using ServiceContracts;
using ReportTemplate = ArcGIS.Desktop.BusinessAnalyst.DataCollection.ReportTemplates.ReportTemplate;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.ViewModels
{
  /// <summary>
  /// The report templates to choose from, in groups (loaded when first awaited), and the chosen one.
  /// </summary>
  internal class ReportTemplatesViewModel : PropertyChangedBase
  {
    private ReportTemplate _selectedReportTemplate;

    public ReportTemplatesViewModel(Func<Task<IReadOnlyList<ReportTemplatesGroup>>> load)
    {
      ReportTemplates = new AsyncLazy<IReadOnlyList<ReportTemplatesGroup>>(load);
    }

    public AsyncLazy<IReadOnlyList<ReportTemplatesGroup>> ReportTemplates { get; }

    public ReportTemplate SelectedReportTemplate
    {
      get => _selectedReportTemplate;
      set => SetProperty(ref _selectedReportTemplate, value, nameof(SelectedReportTemplate));
    }

    /// <summary>The templates of an engine collection, in its order; none for no collection.</summary>
    internal static List<ReportTemplate> ReadTemplates(IReportTemplateCollection collection)
    {
      var templates = new List<ReportTemplate>();
      for (long i = 0; i < (collection?.Count ?? 0); i++)
        templates.Add(new ReportTemplate(collection.GetReportTemplate(i)));
      return templates;
    }
  }

  /// <summary>
  /// A named group of report templates (the analyst's own, the organization's shared ones...).
  /// </summary>
  internal class ReportTemplatesGroup
  {
    public ReportTemplatesGroup(string name, IReadOnlyList<ReportTemplate> reports)
    {
      Name = name;
      Reports = reports;
    }

    public string Name { get; }

    public IReadOnlyList<ReportTemplate> Reports { get; }
  }
}

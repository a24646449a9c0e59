using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>A chart editor's general page: which of the title, subtitle, footnote and description it offers.</summary>
  internal class ChartGenericGeneralViewModel : ChartViewModelBase
  {
    public ChartGenericGeneralViewModel(MapMember mapMember, Chart chart, bool showTitle, bool showSubtitle, bool showFootnote, bool showDescription)
    {
      SelectedMapMember = mapMember;
      SelectedChart = chart;
      ShowTitle = showTitle;
      ShowSubtitle = showSubtitle;
      ShowFootnote = showFootnote;
      ShowDescription = showDescription;
    }

    public bool ShowTitle { get; }
    public bool ShowSubtitle { get; }
    public bool ShowFootnote { get; }
    public bool ShowDescription { get; }

    /// <summary>Asks the editor for a default it knows ("ChartTitle", "XAxisTitle", "YAxisTitle").</summary>
    public event Func<string, string> OnQueryProperty;

    /// <summary>The editor's default for the property; "" where it has none.</summary>
    public string QueryProperty(string propertyName) => OnQueryProperty?.Invoke(propertyName) ?? "";

    public override Task InitializeAsync()
    {
      ViewModelInitialized = true;
      return Task.CompletedTask;
    }
  }
}

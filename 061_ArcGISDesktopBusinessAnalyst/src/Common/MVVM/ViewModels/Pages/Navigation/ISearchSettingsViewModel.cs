/*
 * Whether semantic search is supported, and a settable flag to use it.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels.Pages.Navigation
{
  internal interface ISearchSettingsViewModel
  {
    bool IsSemanticSearchSupported { get; }
    bool UseSemanticSearch { get; set; }
  }
}

/*
 * Provides a framework button whose click opens the results pane, the same action as the
 * contents-tree nodes' properties command. It also exposes the mapping module found by its ID,
 * cast to the internal mapping interface, or null when the cast fails.
 */
using ArcGIS.Desktop.Framework; 
using ArcGIS.Desktop.Framework.Contracts; 
using ArcGIS.Desktop.Framework.Dialogs; 
using ArcGIS.Desktop.Framework.Events; 
using ArcGIS.Desktop.Internal.Framework; 
using ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons
{
  internal class OpenButton : ArcGIS.Desktop.Framework.Contracts.Button
  {
    protected override void OnClick()
    {
      ResultsPaneViewModel.ViewResultsPane(true);
    }

    internal static ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule MappingInternal => ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_mapping") as ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule;
  }
}

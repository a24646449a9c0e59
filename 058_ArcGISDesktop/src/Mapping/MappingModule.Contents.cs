using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>
    /// Points a map member (and, with <paramref name="updateDefinitions"/>, the members sharing its
    /// source) at a new data source in the engine, on the worker thread; the callback shows the
    /// member being repaired. Returns whether the repair was cancelled.
    /// </summary>
    internal static Task<bool> RepairMap(int projectID, string mapURI, string mapMemberURI, string dataConnectionXml, bool updateDefinitions, IRepairMapStatusCallback statusCallback, Progressor progressor)
    {
      return QueuedTask.Run(() => Current.MapAuthoringService.RepairMap(projectID, mapURI, mapMemberURI, dataConnectionXml, updateDefinitions, statusCallback), progressor);
    }

    /// <summary>Opens the properties of the standalone tables selected in the active contents.</summary>
    internal void ShowSelectedStandaloneTableProperties()
    {
      var tables = ActiveTOC?.SelectedStandaloneTables.ToList();
      if (tables?.Count > 0)
        PropertySheet.ShowDialog("esri_mapping_standaloneTablePropertySheet", string.Empty, tables);
    }
  }
}

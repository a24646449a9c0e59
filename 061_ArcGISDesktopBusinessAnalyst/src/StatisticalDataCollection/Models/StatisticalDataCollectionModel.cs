using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Models
{
  /// <summary>
  /// The statistical data collection that the collection's window edits.
  /// </summary>
  internal class StatisticalDataCollectionModel
  {
    public SDCX SDCX { get; private set; }

    /// <summary>
    /// Reads the collection on the CIM thread; a missing or unreadable file throws to the caller.
    /// </summary>
    public async Task LoadAsync(string sdcxPath)
    {
      SDCX = await QueuedTask.Run(() => new SDCX(sdcxPath));
    }

    public void Save()
    {
      SDCX?.Save();
    }
  }
}

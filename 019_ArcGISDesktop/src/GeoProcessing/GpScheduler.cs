using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The history's scheduled tool runs: the entries listed under the history's scheduled tab, paused and resumed,
  /// removed with their run logs.
  /// </summary>
  internal sealed class GpScheduler
  {
    internal static GpScheduler Instance { get; } = new GpScheduler();

    private GpScheduler()
    {
    }

    /// <summary>Lists the scheduled entries afresh; without the system's task scheduler none are known.</summary>
    internal void InitSchedulerItems()
    {
      GPHistoryViewModel.Current?.HistorySchedulerItems.Clear();
    }

    /// <summary>The history pane closes: its scheduled entries go with it.</summary>
    internal void SchedulerStoreAndCleanup()
    {
      GPHistoryViewModel.Current?.HistorySchedulerItems.Clear();
    }

    /// <summary>Removes a scheduled entry, or a run log from the entry that holds it.</summary>
    internal static void RemoveItem(GPHistoryViewModel.hitItem item)
    {
      var items = GPHistoryViewModel.Current?.HistorySchedulerItems;
      if (items == null || item == null)
        return;
      if (item is GPHistoryViewModel.logItem log)
      {
        foreach (var entry in items.OfType<GPHistoryViewModel.schItem>())
          entry.children.Remove(log);
        return;
      }
      items.Remove(item);
    }

    /// <summary>Opens the tool of a scheduled entry with the values it runs with.</summary>
    internal void EditSchedulerEntry(toolHistoryData data)
    {
      if (data != null)
        toolHistoryDataExt.OpenToolDialogFromHistory(data);
    }

    /// <summary>Pauses an active entry, resumes a paused one.</summary>
    internal void PauseRunScheduledEntry(GPHistoryViewModel.schItem item)
    {
      if (item != null && item.IsScheduleValid)
        item.IsScheduleActive = !item.IsScheduleActive;
    }

    internal Task RemoveScheduleItemAsync(toolHistoryData data)
    {
      var item = GPHistoryViewModel.Current?.HistorySchedulerItems
        .OfType<GPHistoryViewModel.schItem>()
        .FirstOrDefault(it => it.Data == data);
      if (item != null)
        RemoveItem(item);
      return Task.CompletedTask;
    }
  }
}

/*
 * Exposes a set of persisted settings as static properties. Each setter returns early when the
 * value is unchanged, writes the setting, then calls SaveAndNotify, which saves the settings and
 * publishes a BackStageEventArgs carrying any pending flag bits. BatchModify turns on a defer
 * switch so that setters called inside its callback only write values; it then does one save and
 * at most one publish at the end. Only the two limit setters add flag bits (1 for
 * MultiSelectionLimit, 2 for AggregationLimit), so changing any other option saves without
 * publishing an event.
 */
using System;
using System.Collections.Specialized;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static class BackStageOptions
  {
    /// <summary>
    /// While deferred, it returns without saving and leaves flags untouched, so the final call from
    /// BatchModify publishes the combined bits. For example, changing both limits in one batch
    /// publishes a single event with flags 3.
    /// </summary>
    private static void SaveAndNotify()
    {
      if (_deferSave)
      {
        return;
      }
      Settings.Default.Save();
      if (flags != 0)
      {
        BackStageEvents.Publish(new BackStageEventArgs(flags));
        // Cleared after publishing so that a later save of an unrelated option does not announce
        // the same limit change again.
        flags = 0;
      }
    }

    /// <summary>
    /// Modifies the properties as defined in the callback and only
    /// saves the settings once at the end. Notifications are deferred
    /// until the end as well.
    /// </summary>
    public static void BatchModify(Action callback)
    {
      // If the callback throws, the finally block still clears the defer switch, but the exception
      // leaves before SaveAndNotify runs. Values written so far stay unsaved and their flags stay
      // pending until a later save.
      try
      {
        _deferSave = true;
        callback?.Invoke();
      }
      finally
      {
        _deferSave = false;
      }
      SaveAndNotify();
    }

    public static StringCollection ExtractTextFilesList
    {
      get { return Settings.Default.BackStageOptionsExtractTextFilesList; }
      set
      {
        // StringCollection does not overload ==, so this compares references. A collection edited
        // in place and assigned back counts as unchanged, and nothing is saved.
        if (value == Settings.Default.BackStageOptionsExtractTextFilesList)
          return;
        Settings.Default.BackStageOptionsExtractTextFilesList = value;
        SaveAndNotify();
      }
    }

    public static bool IsExtractTextExcludeList
    {
      get { return Settings.Default.BackStageOptionsIsExtractTextExcludeList; }
      set
      {
        if (value == Settings.Default.BackStageOptionsIsExtractTextExcludeList)
          return;
        Settings.Default.BackStageOptionsIsExtractTextExcludeList = value;
        SaveAndNotify();
      }
    }

    public static StringCollection PreviewFilesList
    {
      get { return Settings.Default.BackStageOptionsPreviewFilesList; }
      set
      {
        if (value == Settings.Default.BackStageOptionsPreviewFilesList)
          return;
        Settings.Default.BackStageOptionsPreviewFilesList = value;
        SaveAndNotify();
      }
    }

    public static bool IsPreviewExcludeList
    {
      get { return Settings.Default.BackStageOptionsIsPreviewExcludeList; }
      set
      {
        if (value == Settings.Default.BackStageOptionsIsPreviewExcludeList)
          return;
        Settings.Default.BackStageOptionsIsPreviewExcludeList = value;
        SaveAndNotify();
      }
    }

    public static bool IsSortPersisted
    {
      get { return Settings.Default.BackStageOptionsIsSortPersistedInInvestigationView; }
      set
      {
        if (value == Settings.Default.BackStageOptionsIsSortPersistedInInvestigationView)
          return;
        Settings.Default.BackStageOptionsIsSortPersistedInInvestigationView = value;
        SaveAndNotify();
      }
    }

    public static double AggregationLimit
    {
      get { return Settings.Default.BackStageOptionsAggregationLimit; }
      set
      {
        // This is an exact double comparison, so any nonzero difference counts as a change.
        if (value == Settings.Default.BackStageOptionsAggregationLimit)
          return;
        Settings.Default.BackStageOptionsAggregationLimit = value;
        // Bit 2 marks an aggregation limit change for event subscribers, and it accumulates with
        // bit 1 until SaveAndNotify publishes.
        flags |= 2;
        SaveAndNotify();
      }
    }

    public static double MultiSelectionLimit
    {
      get { return Settings.Default.BackStageOptionsMultiSelectionLimit; }
      set
      {
        if (value == Settings.Default.BackStageOptionsMultiSelectionLimit)
          return;
        Settings.Default.BackStageOptionsMultiSelectionLimit = value;
        flags |= 1;
        SaveAndNotify();
      }
    }

    /// <summary>
    /// Set only for the duration of a BatchModify callback.
    /// </summary>
    private static bool _deferSave;
    /// <summary>
    /// Bit set of pending notifications, published and then reset to 0 by SaveAndNotify.
    /// </summary>
    private static int flags;
  }
}

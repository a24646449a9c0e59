/*
 * Bundles a source layer's path and validity with its temporal query settings and with whether its
 * calendar date and time of day are locked, and indexes such records by layer path. Values are set
 * only through the constructor, because every setter is private.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{
  internal struct LayerSourcedNetworkQueryTemporalPropsData
  {
    /// <summary>
    ///  Create an instance from its fields, by their names.
    /// </summary>
    public LayerSourcedNetworkQueryTemporalPropsData(string sourceLayerPath, bool isSourceLayerValid, NetworkQueryTemporalPropsData temporalPropsData, bool hasLockedCalendarDate, bool hasLockedTimeOfDay)
    {
      SourceLayerPath = sourceLayerPath;
      IsSourceLayerValid = isSourceLayerValid;
      HasLockedCalendarDate = hasLockedCalendarDate;
      HasLockedTimeOfDay = hasLockedTimeOfDay;
      TemporalPropsData = temporalPropsData;
    }

    /// <summary>
    /// A null array is treated as empty. Records whose SourceLayerPath is null, empty or whitespace
    /// are dropped before keying, so every key in the result is a usable path. The remaining
    /// records are keyed by SourceLayerPath through SafeToDictionary.
    /// </summary>
    internal static Dictionary<string, LayerSourcedNetworkQueryTemporalPropsData> ToDictionary(LayerSourcedNetworkQueryTemporalPropsData[] nqtpdFromLayerArray)
      => (nqtpdFromLayerArray ?? System.Array.Empty<LayerSourcedNetworkQueryTemporalPropsData>())
        .Where(x => !string.IsNullOrWhiteSpace(x.SourceLayerPath))
        .ToArray()
        .SafeToDictionary(x=>x.SourceLayerPath);

    #region Internal Properties
    internal string SourceLayerPath { readonly get; private set; }
    internal bool IsSourceLayerValid { readonly get; private set; }
    internal bool HasLockedCalendarDate { readonly get; private set; }
    internal bool HasLockedTimeOfDay { readonly get; private set;  }
    internal NetworkQueryTemporalPropsData TemporalPropsData { readonly get; private set; }
    #endregion Internal Properties
  }
}

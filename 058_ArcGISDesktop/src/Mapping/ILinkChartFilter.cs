/*
 * Exposes a link chart filter's value set both as an observable read-only collection and through
 * snapshot methods.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
  public interface ILinkChartFilter
  {
    /// <summary>
    /// returns changes for ValueSetCollection used in KnowledgeEventsArgs.
    /// </summary>
    ReadOnlyObservableCollection<string> ValueSetCollection { get; }

    IReadOnlyList<string> GetValueSetSnapshot();

    /// <summary>
    /// Same snapshot as an array, for callers that need string[].
    /// </summary>
    string[] GetValueSetSnapshotAsArray();
  }
}

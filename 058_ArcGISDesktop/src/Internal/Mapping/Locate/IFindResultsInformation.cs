/*
 * One find provider's group of results within a find list. It exposes the provider's identity and
 * type, its expansion state, a processed item count and a start index into a virtual result list.
 * Contains takes a virtual index, ModifyIndeces and ResetVirtualStartIndex update the indexes,
 * AddItem and GetItem store and fetch candidates, and ResultsUpdated signals changes.
 */
using System;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
  public delegate void GroupExpanderEventHandler(object sender, GroupExpanderEventArgs e);

  public interface IFindResultsInformation
  {
    event EventHandler ResultsUpdated;

    FindProvider FindProvider { get; set; }

    string FindProviderName { get; }

    string FindProviderPath { get; }

    MapFindProviderType FindProviderType { get; }

    bool IsExpanded { get; }

    int ProcessedCount { get; }

    int StartIndex { get; }

    bool IsProcessed { get; }

    int ProviderIndex { get; }

    bool Contains(int virtualIndex);

    bool EvaluateByName(string fpName);

    void ModifyIndeces(int startIndex, int processedCountIncrement);

    void ResetVirtualStartIndex(int newVirtualStartIndex);

    void SetExpanded(bool isExpanded);

    bool AddItem(CandidateLocationViewModel clvm);

    CandidateLocationViewModel GetItem(int index);
  }
}

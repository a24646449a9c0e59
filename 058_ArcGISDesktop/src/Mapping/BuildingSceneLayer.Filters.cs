using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The building's 3D object rendering filters (the 3D object filter pane and gallery work on them), kept by the
  /// engine's filter service for the layer: the filters and the active one come as CIM XML, a new or duplicated
  /// filter gets a new GUID as its ID.
  /// </summary>
  public sealed partial class BuildingSceneLayer : IInternalObject3DRenderingFilter
  {
    private static IObject3DRenderingFilterService FilterService => MappingModule.Current.Object3DRenderingFilterService;

    private static CIMObject3DRenderingFilter ReadFilter(string xml) =>
      string.IsNullOrEmpty(xml) ? null : MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMObject3DRenderingFilter>(MappingModule.InternalCoreModule.CIMPayloadUtil.Create(xml));

    public IList<CIMObject3DRenderingFilter> GetFilters()
    {
      var xml = FilterService.GetFilters(ProjectID, Map?.URI, URI);
      return string.IsNullOrEmpty(xml) ? new List<CIMObject3DRenderingFilter>()
        : MappingModule.InternalCoreModule.CIMPayloadUtil.DeserializeArray<CIMObject3DRenderingFilter>(MappingModule.InternalCoreModule.CIMPayloadUtil.Create(xml));
    }

    public string GetActiveFilterID() => FilterService.GetActiveFilter(ProjectID, Map?.URI, URI);

    public CIMObject3DRenderingFilter CreateFilter(bool updateViaGUI = true) =>
      ReadFilter(FilterService.CreateFilter(ProjectID, Map?.URI, URI, Guid.NewGuid().ToString(), true, updateViaGUI));

    public CIMObject3DRenderingFilter DuplicateFilter(string filterID) =>
      ReadFilter(FilterService.DuplicateFilter(ProjectID, Map?.URI, URI, filterID, Guid.NewGuid().ToString()));

    public void DeleteFilter(string filterID) => FilterService.DeleteFilter(ProjectID, Map?.URI, URI, filterID);

    public void DeleteAllFilters() => FilterService.DeleteAllFilters(ProjectID, Map?.URI, URI);

    public void SetActiveFilter(string filterID, bool updateViaGUI = true) => FilterService.SetActiveFilter(ProjectID, Map?.URI, URI, filterID, true, updateViaGUI);

    public void ClearActiveFilter() => FilterService.ClearActiveFilter(ProjectID, Map?.URI, URI);

    public void UpdateFilter(CIMObject3DRenderingFilter updatedFilter, bool refreshView, bool updateViaGUI = true) =>
      FilterService.UpdateFilter(ProjectID, Map?.URI, URI, updatedFilter.ToXml(), refreshView, updateViaGUI);

    public ISummaryStatisticsInterop[] GetSummaryStatistics() => FilterService.GetSummaryStatistics(ProjectID, Map?.URI, URI);

    public bool HasSummaryStatistics() => GetSummaryStatistics()?.Length > 0;

    public Fields GetCommonFields() => Util.DeserializeCIMObject<Fields>(FilterService.GetCommonFields(ProjectID, Map?.URI, URI));

    // The filters and the active filter are read from the service on each call, so the layer keeps nothing to
    // bring up to date when the service reports a change.
    public void LayerObject3DRenderingFiltersChanged(BuildingRenderingFiltersChangedEventsArgs obj)
    {
    }

    public void LayerObject3DRenderingModeActiveFilterChanged(LayerObject3DRenderingModeActiveFilterChangedEventsArgs obj)
    {
    }
  }
}

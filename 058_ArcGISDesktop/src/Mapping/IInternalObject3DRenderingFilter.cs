using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Internal interface for interacting with a layer's filters
  /// </summary>
  public interface IInternalObject3DRenderingFilter
  {

    /// <summary>
    /// Get all the filters for a layer
    /// </summary>
    /// <returns></returns>
    IList<CIMObject3DRenderingFilter> GetFilters();

    /// <summary>
    /// Get the GlobalID for the currently selected filter
    /// </summary>
    /// <returns>
    /// the GlobalID for the currently selected filter, null if no filter is selected.
    /// </returns>
    string GetActiveFilterID();

    /// <summary>
    /// Create the filter
    /// </summary>
    /// <returns>
    /// the new filter
    /// </returns>
    CIMObject3DRenderingFilter CreateFilter(bool updateViaGUI = true);

    /// <summary>
    /// Delete a filter
    /// </summary>
    /// <param name="filterID">
    /// the GlobalID for the filter that will be removed
    /// </param>
    void DeleteFilter(string filterID);

    /// <summary>
    /// Delete all filters
    /// </summary>
    void DeleteAllFilters();

    /// <summary>
    /// Set a filter as the current for the layer
    /// </summary>
    /// <param name="filterID">
    /// the GlobalID for the filter to set
    /// </param>
    void SetActiveFilter(string filterID, bool updateViaGUI = true);

    /// <summary>
    /// Clear the current active filter
    /// </summary>
    void ClearActiveFilter();

    /// <summary>
    /// Update a filter for the layer
    /// </summary>
    /// <param name="updatedFilter"></param>
    /// <param name="refreshView"></param>
    void UpdateFilter(CIMObject3DRenderingFilter updatedFilter, bool refreshView, bool updateViaGUI = true);

    /// <summary>
    /// Get the summary statistics that the building layer supports.
    /// </summary>
    /// <returns></returns>
    ISummaryStatisticsInterop[] GetSummaryStatistics();

    /// <summary>
    /// Via reflection, is it known that there are summary statistics fields available.
    /// </summary>
    /// <returns></returns>
    bool HasSummaryStatistics();

    /// <summary>
    /// A common fields concept for a Building Group Layer.
    /// </summary>
    /// <returns>
    /// Intersection of all fields for all sublayer feature classes where fields exist in both the CIM definition and the underlying geodatabase definition
    /// </returns>
    Fields GetCommonFields();

    /// <summary>
    /// Event handler to notify manager of filter changes
    /// </summary>
    /// <param name="obj"></param>
    void LayerObject3DRenderingFiltersChanged(BuildingRenderingFiltersChangedEventsArgs obj);

    /// <summary>
    /// Event handler to notify manager of filter changes
    /// </summary>
    /// <param name="obj"></param>
    void LayerObject3DRenderingModeActiveFilterChanged(LayerObject3DRenderingModeActiveFilterChangedEventsArgs obj);

    /// <summary>
    /// Duplicate a filter. 
    /// </summary>
    /// <remarks>Duplicating a filter does not make the new filter active</remarks>
    /// <param name="filterID">
    /// the GlobalID for the filter to duplicate
    /// </param>
    /// <returns>
    /// the newly created filter
    /// </returns>
    ArcGIS.Core.CIM.CIMObject3DRenderingFilter DuplicateFilter(string filterID);
  }
}

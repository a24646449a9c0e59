using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Internal interface for a Timeline.
  /// </summary>
  public interface IInternalTimeline : IInternalTimelineSwimLaneExtension, IInternalTimelineLayerExtension, IInternalTimelineLaneDataSourceExtension
  {
    /// <summary>
    /// The start time for a timeline.
    /// </summary>
    /// <param name="startTime">The start time expressed as a <see cref="ArcGIS.Core.CIM.TimeInstant"/></param>
    void SetStartTime(TimeInstant startTime);

    /// <summary>
    /// The end time for a timeline.
    /// </summary>
    /// <param name="endTime">The end time expressed as a <see cref="ArcGIS.Core.CIM.TimeInstant"/></param>
    void SetEndTime(TimeInstant endTime);

    /// <summary>
    /// The time units for a timeline.
    /// </summary>
    /// <param name="units">The <see cref="esriTimeUnits"/> that units should be set to.</param>
    void SetUnits(esriTimeUnits units);

    /// <summary>
    /// Set the honor time slider setting for the timeline.
    /// </summary>
    /// <param name="honorTimeSlider"></param>
    void SetHonorTimeSlider(bool honorTimeSlider);

    /// <summary>
    /// Set the honor selection setting for the timeline.
    /// </summary>
    /// <param name="honorSelection"></param>
    void SetHonorSelection(bool honorSelection);

    /// <summary>
    /// Set the honor extent setting for the timeline.
    /// </summary>
    /// <param name="honorExtent"></param>
    void SetHonorExtent(bool honorExtent);

    /// <summary>
    /// Set the honor range setting for the timeline.
    /// </summary>
    /// <param name="honorRange"></param>
    void SetHonorRange(bool honorRange);


    /// <summary>
    /// Set the view type for the timeline.
    /// </summary>
    /// <param name="viewType"></param>
    void SetViewType(TimelineViewType viewType);

    /// <summary>
    /// Set the binning timespan for the timeline.
    /// </summary>
    /// <param name="binningTimespan"></param>
    void SetBinningTimespan(esriTimeUnits binningTimespan);

    /// <summary>
    /// Set the selection set URI for the timeline.
    /// </summary>
    /// <param name="selectionSetURI"></param>
    void SetSelectionSetURI(string selectionSetURI);

    /// <summary>
    /// Inserts a new timeline swimlane.
    /// </summary>
    /// <param name="cimTimelineSwimlane"></param>
    void InsertTimelineSwimlane(CIMTimelineSwimlane cimTimelineSwimlane);

    /// <inheritdoc cref="InsertTimelineSwimlane(CIMTimelineSwimlane)"/>
    /// <returns></returns>
    Task InsertTimelineSwimlaneAsync(CIMTimelineSwimlane cimTimelineSwimlane);

    /// <summary>
    /// Removes a timeline swimlane.
    /// </summary>
    /// <param name="timelineSwimlane">The timeline lane to be removed.</param>
    void RemoveTimelineSwimlane(TimelineSwimlane timelineSwimlane);

    /// <inheritdoc cref="RemoveTimelineSwimlane(TimelineSwimlane)"/>
    /// <returns></returns>
    Task RemoveTimelineSwimlaneAsync(TimelineSwimlane timelineSwimlane);

    /// <summary>
    /// Updates the properties of the timeline.
    /// </summary>
    /// <param name="timelineProperties">The properties to be updated.</param>
    /// <param name="value">The values to be assigned to the respective properties.</param>
    void UpdateTimelineProperties(TimelineProperty[] timelineProperties, object[] value);

    /// <inheritdoc cref="UpdateTimelineProperties(TimelineProperty[], object[])"/>
    /// <returns></returns>
    Task UpdateTimelinePropertiesAsync(TimelineProperty[] timelineProperties, object[] value);
  }
  /// <summary>
  /// Interface represents the lane data source class of the timeline
  /// </summary>
  public interface IInternalTimelineLaneDataSource
  {
    /// <summary>
    /// Updates the properties of a timeline lane data source.
    /// </summary>
    /// <param name="prop">Lane data source property.</param>
    /// <param name="value">Lane data source property value.</param>
    void UpdateTimelineLaneDataSourceProperty(TimelineLaneDataSourceProperty prop, object value);
    /// <inheritdoc cref="UpdateTimelineLaneDataSourceProperty(TimelineLaneDataSourceProperty, object)"/>
    /// <returns></returns>
    Task UpdateTimelineLaneDataSourcePropertyAsync(TimelineLaneDataSourceProperty prop, object value);

    /// <summary>
    /// Updates the properties of a timeline lane data source.
    /// </summary>
    /// <param name="prop">An array of lane data source properties.</param>
    /// <param name="value">An array of lane data source property values.</param>
    void UpdateTimelineLaneDataSourceProperties(TimelineLaneDataSourceProperty[] prop, object[] value);

    /// <inheritdoc cref="UpdateTimelineLaneDataSourceProperties(TimelineLaneDataSourceProperty[], object[])"/>
    /// <returns></returns>
    Task UpdateTimelineLaneDataSourcePropertiesAsync(TimelineLaneDataSourceProperty[] prop, object[] value);
  }
  /// <summary>
  /// Internal interface that contains properties required for the functioning of the timeline structure. 
  /// </summary>
  public interface IInternalTimelineLaneDataSourceExtension
  {
    /// <summary>
    /// Updates the properties of the timeline lane data source.
    /// </summary>
    /// <param name="timelineLaneDataSource">The respective timeline data source whose property value is to be updated.</param>
    /// <param name="prop">An array of timeline lane data source properties that have to be set.</param>
    /// <param name="value">An array of the given properties values.</param>
    void UpdateTimelineLaneDataSourceProperties(TimelineLaneDataSource[] timelineLaneDataSource, TimelineLaneDataSourceProperty[] prop, object[] value);
    /// <inheritdoc cref="UpdateTimelineLaneDataSourceProperties(TimelineLaneDataSource[], TimelineLaneDataSourceProperty[], object[])"/>
    /// <returns></returns>
    Task UpdateTimelineLaneDataSourcePropertiesAsync(TimelineLaneDataSource[] timelineLaneDataSource, TimelineLaneDataSourceProperty[] prop, object[] value);
  }

  /// <summary>
  /// Interface representing the timeline layer.
  /// </summary>
  public interface IInternalTimelineLayer
  {
    /// <summary>
    /// Updates the properties of a timeline layer.
    /// </summary>
    /// <param name="prop">Layer property.</param>
    /// <param name="value">Layer property value.</param>
    void UpdateTimelineLayerProperty(TimelineLayerProperty prop, object value);
    /// <inheritdoc cref="UpdateTimelineLayerProperty(TimelineLayerProperty, object)"/>
    /// <returns></returns>
    Task UpdateTimelineLayerPropertyAsync(TimelineLayerProperty prop, object value);

    /// <summary>
    /// Updates the properties of a timeline layer.
    /// </summary>
    /// <param name="prop">Array of layer properties.</param>
    /// <param name="value">Array of layer property values.</param>
    void UpdateTimelineLayerProperties(TimelineLayerProperty[] prop, object[] value);
    /// <inheritdoc cref="UpdateTimelineLayerProperties(TimelineLayerProperty[], object[])"/>
    /// <returns></returns>
    Task UpdateTimelineLayerPropertiesAsync(TimelineLayerProperty[] prop, object[] value);
  }
  /// <summary>
  /// Internal interface that contains properties required for the functioning of the timeline structure. 
  /// </summary>
  public interface IInternalTimelineLayerExtension
  {
    /// <summary>
    /// Updates the properties of the timeline layers.
    /// </summary>
    /// <param name="timelineLayers">The respective timeline layer whose property value is to be updated.</param>
    /// <param name="prop">An array of timeline layer properties that have to be set.</param>
    /// <param name="value">An array of the given properties values.</param>
    void UpdateTimelineLayerProperties(TimelineLayer[] timelineLayers, TimelineLayerProperty[] prop, object[] value);
    /// <inheritdoc cref="UpdateTimelineLayerProperties(TimelineLayer[], TimelineLayerProperty[], object[])"/>
    /// <returns></returns>
    Task UpdateTimelineLayerPropertiesAsync(TimelineLayer[] timelineLayers, TimelineLayerProperty[] prop, object[] value);
    /// <summary>
    /// Inserts multiple new timeline lane data sources at once.
    /// </summary>
    /// <param name="timelineSwimlane">The timeline lane in which the timeline lane data source should be inserted.</param>
    /// <param name="timelineLayer">The timeline layer in which the timelineLaneDataSource should be inserted.</param>
    /// <param name="cimTimelineLaneDataSources"></param>
    void InsertTimelineLaneDataSource(TimelineSwimlane timelineSwimlane, TimelineLayer timelineLayer, CIMTimelineLaneDataSource[] cimTimelineLaneDataSources);

    /// <inheritdoc cref="InsertTimelineLaneDataSource(TimelineSwimlane, TimelineLayer, CIMTimelineLaneDataSource[])"/>
    /// <returns></returns>
    Task InsertTimelineLaneDataSourceAsync(TimelineSwimlane timelineSwimlane, TimelineLayer timelineLayer, CIMTimelineLaneDataSource[] cimTimelineLaneDataSources);

    /// <summary>
    /// Removes multiple timeline lane data sources of timeline swimLane.
    /// </summary>
    /// <param name="timelineLaneDataSources">The timeline data source that is to be removed.</param>
    void RemoveTimelineLaneDataSource(TimelineLaneDataSource[] timelineLaneDataSources);

    /// <inheritdoc cref="RemoveTimelineLaneDataSource(TimelineLaneDataSource[])"/>
    /// <returns></returns>
    Task RemoveTimelineLaneDataSourceAsync(TimelineLaneDataSource[] timelineLaneDataSources);
  }
  /// <summary>
  /// Internal interface representing the timeline SwimLanes.
  /// </summary>
  public interface IInternalTimelineSwimLaneExtension
  {
    /// <summary>
    /// Inserts timeline layers to the swimlane.
    /// </summary>
    /// <param name="cimTimelineLayer"></param>
    /// <param name="timelineSwimlane"></param>
    void InsertTimelineLayers(TimelineSwimlane timelineSwimlane, CIMTimelineLayer[] cimTimelineLayer);
    /// <inheritdoc cref="InsertTimelineLayers(TimelineSwimlane, CIMTimelineLayer[])"/>
    /// <returns></returns>
    Task InsertTimelineLayersAsync(TimelineSwimlane timelineSwimlane, CIMTimelineLayer[] cimTimelineLayer);

    /// <summary>
    /// Removes timeline layers from the swimlane.
    /// </summary>
    /// <param name="timelineLayer">The timeline Layers that are to be removed.</param>
    void RemoveTimelineLayers(TimelineLayer[] timelineLayer);
    /// <inheritdoc cref="RemoveTimelineLayers(TimelineLayer[])"/>
    /// <returns></returns>
    Task RemoveTimelineLayersAsync(TimelineLayer[] timelineLayer);
    /// <summary>
    /// Replaces the timeline layers in the swimlane.
    /// </summary>
    /// <param name="swimlane">The timeline swimlane.</param>
    /// <param name="timelineLayers">The timelineLayers that are to be used to replace existing timeline layers.</param>
    void ReplaceTimelineLayers(TimelineSwimlane swimlane, CIMTimelineLayer[]timelineLayers);
    /// <inheritdoc cref="ReplaceTimelineLayers(TimelineSwimlane, CIMTimelineLayer[])"/>
    /// <returns></returns>
    Task ReplaceTimelineLayersAsync(TimelineSwimlane swimlane, CIMTimelineLayer[] timelineLayers);
    /// <summary>
    /// Updates the properties of timeline SwimLanes.
    /// </summary>
    /// <param name="timelineSwimlanes">The respective timeline SwimLanes whose property value is to be updated.</param>
    /// <param name="prop">An array of timeline SwimLanes properties that have to be set.</param>
    /// <param name="value">An array of the given properties values.</param>
    void UpdateTimelineSwimlaneProperties(TimelineSwimlane[] timelineSwimlanes, TimelineSwimlaneProperty[] prop, object[] value);
    /// <inheritdoc cref="UpdateTimelineSwimlaneProperties(TimelineSwimlane[], TimelineSwimlaneProperty[], object[])"/>
    /// <returns></returns>
    Task UpdateTimelineSwimlanePropertiesAsync(TimelineSwimlane[] timelineSwimlanes, TimelineSwimlaneProperty[] prop, object[] value);
  }

}

/*
 * Callback contracts for symbology panes: a 3D-context check, display effect updates including
 * drag and drop, and the chart renderer appearance callback. That callback reads and writes CIM
 * chart markers, pie size options, renderers and size legends. A chart orientation enum is also
 * declared here.
 */
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using System.Windows.Threading;
using ArcGIS.Core.Geometry;
using FieldDescription = ArcGIS.Desktop.Mapping.FieldDescription;
using Geom = ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology;

#region Interfaces

public interface I3DContext
{
    bool IsContext3D();
}

public interface IDisplayEffectUpdated
{
    Task EffectPropertiesUpdated();

    Task EffectEnabledDisabled();

    Task EffectRenamed();

    Task EffectRemoved(DisplayEffectDetailsViewModel removedEffect);

    /// <summary>
    /// DragDrop takes the dragged effect and the effect it was dropped on, and it returns a task.
    /// </summary>
    Task DragDrop(DisplayEffectDetailsViewModel draggedItem, DisplayEffectDetailsViewModel targetItem);

    void DisableDragDrop();

    void EnableDragDrop();
}

internal interface IChartAppearanceUpdatedCallback
{
    ArcGIS.Core.CIM.MapViewingMode ViewingMode { get; }

    string RefreshIdentifier { get; }

    bool UsesRealWorldSymbolSizes { get; }

    string ChartRendererTypeString { get; }

    /// <summary>
    /// Layer and FieldDescription are written fully qualified to pick the ArcGIS.Desktop.Mapping
    /// types.
    /// </summary>
    ArcGIS.Desktop.Mapping.Layer GetSelectedLayer();

    RendererTarget GetCurrentRendererTarget();

    string GetRefreshIdentifier();

    CIMChartMarker GetCIMChartMarker();

    CIMProportionalPieSizeOptions GetCIMProportionalPieSizeOptions();

    CIMChartRenderer GetCIMChartRenderer();

    /// <summary>
    /// Each Update method takes an operationMessage string beside the new value;
    /// resetScaleDependentSizeVariation appears only on the chart marker update.
    /// </summary>
    Task UpdateCIMChartMarker(CIMChartMarker updatedChartMarker, bool resetScaleDependentSizeVariation, string operationMessage);

    Task UpdateCIMProportionalPieSizeOptions(CIMProportionalPieSizeOptions updated, string operationMessage);

    Task UpdateCIMChartRenderer(CIMChartRenderer updated, string operationMessage);

    Task UpdateSizeLegendProperties(bool showSizeLegend, string sizeLegendHeading, CIMColor sizeLegendOutlineColor, CIMColor sizeLegendLeaderlineColor, string operationMessage);

    bool AreThereInvalidChartFields(ArcGIS.Desktop.Mapping.FieldDescription[] fieldDescriptions);

    void RefreshLegendHeading(CIMChartRenderer chartRenderer);
}

#endregion Interfaces

/// <summary>
/// With no access modifier at namespace level, this enum is internal. Its values are explicit, from
/// None 0 to StackedHorizontal 6.
/// </summary>
enum ChartDisplayOrientationType
{
    None = 0,
    PieClockwise = 1,
    PieCounterClockwise = 2,
    BarVertical = 3,
    BarHorizontal = 4,
    StackedVertical = 5,
    StackedHorizontal = 6
};

/*
 * Dot density masking choices and chart item container kinds.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology;

public enum DotDensityMaskingType
{
    ExcludeDotsFromSelectedAreas,
    PlaceDotsInSelectedAreas
}

/// <summary>
/// With no access modifier, this enum is internal; DefaultContainer is 0 and the default.
/// </summary>
enum DotDensityChartItemType
{
    DefaultContainer,
    EmptyContainer,
    ExclusionContainer,
    ThresholdContainer,
    InvalidContainer
}

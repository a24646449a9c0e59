/*
 * Callback contracts that a classification and histogram control uses to read and update the
 * renderer it edits. The base interface covers fields, expressions, normalization, visual
 * variables and histogram bins. A color variant adds ramp and color targets, and a size variant
 * adds default symbol sizes.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Core.Geometry;
using System.Security.AccessControl;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Data.UtilityNetwork;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology;

internal interface IClassificationAndHistogramCallback
{
    IInternalFeatureRendererInfo GetFeatureRendererInfo();

    ArcGIS.Desktop.Mapping.Layer GetLayer();

    RendererTarget GetRendererTarget();

    void SetShowLegend(bool showLegend);

    void SetRefreshValues(bool refreshValues);

    void SetMaxSampleSizeReached(bool maxSampleSizeReached);

    bool SupportsDynamicStatistics();

    bool DoesNormalizationUseField();

    string GetNormalizationField();

    bool ClusteringEnabled();

    bool BinningEnabled();

    /// <summary>
    /// vv is passed by ref, so the implementation can change it or replace the caller's variable
    /// with another object.
    /// </summary>
    void SetProperties(ref CIMVisualVariable vv);

    bool IsFieldSelectedNone();

    bool IsFieldSelectedRandom();

    bool IsVBExpressionSelected();

    bool IsArcadeExpressionSelected();

    string GetExpression();

    string GetField();

    /// <summary>
    /// T is chosen by the caller and has no constraint; GetVisualVariableType gives the type at run
    /// time as a System.Type.
    /// </summary>
    T GetVisualVariable<T>();

    Task UpdateVisualVariable<T>(T v, bool skipFullUpdate);

    System.Type GetVisualVariableType();

    ArcGIS.Desktop.Internal.Mapping.Controls.Histogram.Histogram.GraphTypeEnum GetHistogramGraphType();

    string GetIdentifierToPreventRefresh();

    bool IsClassifyDataAvailable();

    int GetNumberOfHistogramBins();

    /// <summary>
    /// parameter is typed as object, and calledFromOperationStack tells the implementation that the
    /// call comes from the operation stack.
    /// </summary>
    Task UpdateNumberOfHistogramBins(object parameter, bool calledFromOperationStack);
}

/// <summary>
/// Inherits every base member, so a color implementation must also supply all of
/// IClassificationAndHistogramCallback.
/// </summary>
internal interface IColorClassificationAndHistogramCallback : IClassificationAndHistogramCallback
{
    void SetColorRampCategory(string colorRampCategory);

    CIMColorRamp GetCIMColorRamp();

    void SetColorChannelTarget(ColorChannelTarget colorChannelTarget);

    ColorChannelTarget GetColorChannelTarget();

    PolygonSymbolColorTarget GetPolygonSymbolColorTarget();
}

/// <summary>
/// Adds the symbol sizes that size-based classification starts from when none are set.
/// </summary>
internal interface ISizeClassificationAndHistogramCallback : IClassificationAndHistogramCallback
{
    double GetDefaultMinimumSymbolSize();

    double GetDefaultMaximumSymbolSize();
}

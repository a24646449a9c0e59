/*
 * Pairs a CIM-side and a source-side TravelModeQueryContextData and compares them. Its checks
 * delegate to TravelModeQueryContextData.AreMatch and AreIdentical, either within one pair or
 * across two pairs.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;

internal readonly struct TravelModeQueryContextDataAssociatedPair
{
    internal TravelModeQueryContextDataAssociatedPair(TravelModeQueryContextData cimData, TravelModeQueryContextData sourceData)
    {
        CIMData = cimData;
        SourceData = sourceData;
    }

    /// <summary>
    /// Stores the same value on both sides.
    /// </summary>
    internal TravelModeQueryContextDataAssociatedPair(TravelModeQueryContextData data) : this(data, data) { }

    internal bool IsIdentical(TravelModeQueryContextDataAssociatedPair other)
    {
        // Two pairs count as identical only when both the CIM sides and the source sides are
        // identical.
        return TravelModeQueryContextData.AreIdentical(CIMData, other.CIMData) && TravelModeQueryContextData.AreIdentical(SourceData, other.SourceData);
    }

    internal TravelModeQueryContextData CIMData { get; }

    internal TravelModeQueryContextData SourceData { get; }

    internal bool AreMatch => TravelModeQueryContextData.AreMatch(CIMData, SourceData);

    internal bool AreIdentical => TravelModeQueryContextData.AreIdentical(CIMData, SourceData);

    /// <summary>
    /// A Custom or NotFound CIM side never counts as missing its source.
    /// </summary>
    internal bool IsSourceNotFound => SourceData.ContextSourceType == NDTravelModeContextSourceType.NotFound && CIMData.ContextSourceType != NDTravelModeContextSourceType.NotFound && CIMData.ContextSourceType != NDTravelModeContextSourceType.Custom;
}

/*
 * Configures the shared distance drop-down for the service-area polygon trim distance, with a
 * minimum of 0.5 meters, no maximum, a compare tolerance of 1e-6, and meters and feet as candidate
 * units. It reads the encoded values from the service-area properties and shows the distance
 * values only when those properties report support.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;

public sealed class DropDownOfPolygonTrimDistanceViewModel : DropDownOfDistanceViewModelBase
{
    #region Constructor

    public DropDownOfPolygonTrimDistanceViewModel() : base(NAPropertyType.ServiceArea_PolygonTrimDistanceEncodedValues)
    {
        DefaultMinimumSupportedMeters = 0.5;
        DefaultMaximumSupportedMeters = null;
    }

    #endregion

    #region Overrides DropDownOfDistanceViewModelBase

    protected override double CompareTolerance => 1e-6;

    protected override string QueryAnalysisEncodedValues()
    {
        // A null stored value becomes an empty string, so the base class never receives null.
        return NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties.PolygonTrimDistanceEncodedValues ?? string.Empty;
    }

    protected override esriUnits[] QueryDefaultCandidateUnits()
    {
        return new[] { esriUnits.esriMeters, esriUnits.esriFeet };
    }

    public override bool QueryCanShowDistanceValues()
    {
        return NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties.SupportsPolygonTrimDistanceEncodedValues;
    }

    #endregion
}

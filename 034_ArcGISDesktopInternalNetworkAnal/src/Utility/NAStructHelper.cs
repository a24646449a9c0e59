/*
 * Answers questions about the live analysis state held in
 * NetworkAnalysisTransportationModule.AnalysisContext, which every member reads afresh at call
 * time rather than caching. CanEditValue decides whether a numeric property can be edited from the
 * location-allocation settings and the active cost attribute. The two nullable getters first map
 * the property type to a solve type and return null when it belongs to a solve type other than the
 * active one. Otherwise they pick the matching per-solver properties object and read one field
 * from it. Any property type or solve type they do not recognise yields null.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
  using ArcGIS.Desktop.Mapping.NA;
  using ArcGIS.Desktop.NetworkAnalysis.Transportation;
  using System.Numerics;

  internal static class NAStructHelper
  {
    /// <summary>
    /// Checks whether a numeric property value is editable (ex. given the property type and solve type).
    /// </summary>
    /// <param name="domain">The analysis layer property value domain.</param>
    /// <returns><see langword="true"/> if the property value for the input parameters is editable;
    /// otherwise, <see langword="false"/>.</returns>
    internal static bool CanEditValue<T>(NANumericPropertyValueDomain<T> domain) where T: struct, INumber<T>
    {
      // Only location-allocation properties depend on the problem type or transformation function;
      // all other solve types go straight to the cost-cutoff check below.
      if (domain.SolveType == NASolveType.LocationAllocation)
      {
        var context = NetworkAnalysisTransportationModule.AnalysisContext;
        var locAllocContext = context.NALocationAllocationProperties;
        switch (domain.PropertyType)
        {
          case NAPropertyType.LocationAllocation_Facility_CountCutoff:
            // The facility count cutoff is editable for every defined problem type except the two
            // that choose the number of facilities themselves; for example,
            // MaximizeCapacitatedCoverage gives true and Undefined gives false.
            return locAllocContext.ProblemType != NALocationAllocationProblemType.Undefined &&
                   locAllocContext.ProblemType != NALocationAllocationProblemType.MaximizeCoverageMinimizeFacilities &&
                   locAllocContext.ProblemType != NALocationAllocationProblemType.MaximizeTargetMarketShare;
          case NAPropertyType.LocationAllocation_CostTransformationFunction_TransformationFactor:
            // The transformation factor only matters for a defined, non-linear cost transformation
            // function.
            return locAllocContext.CostTransformationFunctionType != NACompositeFunctionType.Undefined &&
                   locAllocContext.CostTransformationFunctionType != NACompositeFunctionType.Linear;
          case NAPropertyType.LocationAllocation_Capacity:
            return locAllocContext.ProblemType == NALocationAllocationProblemType.MaximizeCapacitatedCoverage;
          case NAPropertyType.LocationAllocation_TargetMarketSharePercentage:
            return locAllocContext.ProblemType == NALocationAllocationProblemType.MaximizeTargetMarketShare;
          default:
            // LocationAllocation_CostCutoff and any other location-allocation property fall
            // through to the shared switch below.
            break;
        }
      }

      // Applies to every solve type: a cost cutoff can be edited only while some cost attribute is
      // active.
      switch (domain.PropertyType)
      {
        case NAPropertyType.ClosestFacility_CostCutoff:
        case NAPropertyType.LocationAllocation_CostCutoff:
        case NAPropertyType.OriginDestinationCostMatrix_CostCutoff:
          // Editable when the units are known, or are Unknown on a named attribute; only a
          // nameless attribute with Unknown units gives Undefined and blocks editing.
          return HasActiveCostUnits != NDAttributeUnitsType.Undefined;
        default:
          break;
      }

      return true;
    }

    #region Helper Properties

    /// <summary>
    /// Turns "Unknown units on an attribute with no name" into Undefined, meaning no active cost. A
    /// named attribute with Unknown units stays Unknown, and any other attribute reports its own
    /// units.
    /// </summary>
    private static NDAttributeUnitsType HasActiveCostUnits
    {
      get
      {
        NDXAttribute ndxAttribute = NetworkAnalysisTransportationModule.AnalysisContext.ActiveCost;
        return (ndxAttribute.Units == NDAttributeUnitsType.Unknown) ? (string.IsNullOrEmpty(ndxAttribute.Name) ? NDAttributeUnitsType.Undefined : NDAttributeUnitsType.Unknown) : ndxAttribute.Units;
      }
    }

    #endregion Helper Properties

    #region Nullable Property Getters

    /// <summary>
    /// Reads the current integer value of a property from the active solver's properties, or
    /// returns null when the property does not apply.
    /// </summary>
    internal static int? NullableIntPropertyValue(NAPropertyType naPropertyType)
    {
      int? retVal = null;

      NASolveType analyzeContextSolveType = NetworkAnalysisTransportationModule.AnalysisContext.SolveType;
      // A property type that maps to None is treated as belonging to the active solve type.
      NASolveType propertySolveType = NASolveTypeConverter.PropertyTypeToSolveType(naPropertyType);
      if (propertySolveType == NASolveType.None)
      {
        propertySolveType = analyzeContextSolveType;
      }
      else if (propertySolveType != analyzeContextSolveType)
      {
        return null;
      }

      switch (propertySolveType)
      {
        // Route and ServiceArea have no integer properties here, so they always yield null.
        case NASolveType.Route:
          retVal = null;
          break;
        case NASolveType.ServiceArea:
          retVal = null;
          break;
        case NASolveType.ClosestFacility:
          NAClosestFacilityProperties cfPropContext = NetworkAnalysisTransportationModule.AnalysisContext.NAClosestFacilityProperties;
          switch (naPropertyType)
          {
            case NAPropertyType.ClosestFacility_Facility_CountCutoff:
              retVal = cfPropContext.FacilityCountCutoff;
              break;
            default:
              break;
          }
          break;
        case NASolveType.LocationAllocation:
          NALocationAllocationProperties laPropContext = NetworkAnalysisTransportationModule.AnalysisContext.NALocationAllocationProperties;
          switch (naPropertyType)
          {
            case NAPropertyType.LocationAllocation_Facility_CountCutoff:
              retVal = laPropContext.FacilityCountCutoff;
              break;
            default:
              break;
          }
          break;
        case NASolveType.OriginDestinationCostMatrix:
          NAOriginDestinationCostMatrixProperties codmContext = NetworkAnalysisTransportationModule.AnalysisContext.NAOriginDestinationCostMatrixProperties;
          switch (naPropertyType)
          {
            case NAPropertyType.OriginDestinationCostMatrix_Destination_CountCutoff:
              retVal = codmContext.DestinationCountCutoff;
              break;
            default:
              break;
          }
          break;
        // The VRP properties are read but no integer property is taken from them, so this case
        // yields null.
        case NASolveType.VehicleRoutingProblem:
          NAVehicleRoutingProblemProperties vrpContext = NetworkAnalysisTransportationModule.AnalysisContext.NAVehicleRoutingProblemProperties;
          break;
        case NASolveType.LastMileDelivery:
          NALastMileDeliveryProperties lmdContext = NetworkAnalysisTransportationModule.AnalysisContext.NALastMileDeliveryProperties;
          switch (naPropertyType)
          {
            case NAPropertyType.LastMileDelivery_SequenceGap:
              retVal = lmdContext.SequenceGap;
              break;
            default:
              break;
          }
          break;
        // WasteCollection has no integer properties here.
        case NASolveType.WasteCollection:
          break;
        // Reached only when both the property and the active solve type are None.
        case NASolveType.None:
        default:
          break;
      }
      return retVal;
    }

    /// <summary>
    /// Same solve-type gate and dispatch as the integer getter, but for double-valued properties.
    /// </summary>
    internal static double? NullableDoublePropertyValue(NAPropertyType naPropertyType)
    {
      double? retVal = null;

      NASolveType analyzeContextSolveType = NetworkAnalysisTransportationModule.AnalysisContext.SolveType;
      NASolveType propertySolveType = NASolveTypeConverter.PropertyTypeToSolveType(naPropertyType);
      if (propertySolveType == NASolveType.None)
      {
        propertySolveType = analyzeContextSolveType;
      }
      else if (propertySolveType != analyzeContextSolveType)
      {
        return null;
      }

      switch (propertySolveType)
      {
        case NASolveType.Route:
          retVal = null;
          break;
        case NASolveType.ServiceArea:
          retVal = null;
          break;
        case NASolveType.ClosestFacility:
          NAClosestFacilityProperties cfPropContext = NetworkAnalysisTransportationModule.AnalysisContext.NAClosestFacilityProperties;
          switch (naPropertyType)
          {
            case NAPropertyType.ClosestFacility_CostCutoff:
              retVal = cfPropContext.CostCutoff;
              break;
            default:
              break;
          }
          break;
        case NASolveType.LocationAllocation:
          NALocationAllocationProperties laPropContext = NetworkAnalysisTransportationModule.AnalysisContext.NALocationAllocationProperties;
          switch (naPropertyType)
          {
            // All four properties that CanEditValue checks for location-allocation are read here
            // from the same location-allocation properties object.
            case NAPropertyType.LocationAllocation_CostCutoff:
              retVal = laPropContext.CostCutoff;
              break;
            case NAPropertyType.LocationAllocation_CostTransformationFunction_TransformationFactor:
              retVal = laPropContext.CostTransformationFunctionTransformationFactor;
              break;
            case NAPropertyType.LocationAllocation_Capacity:
              retVal = laPropContext.Capacity;
              break;
            case NAPropertyType.LocationAllocation_TargetMarketSharePercentage:
              retVal = laPropContext.TargetMarketSharePercentage;
              break;
            default:
              break;
          }
          break;
        case NASolveType.OriginDestinationCostMatrix:
          NAOriginDestinationCostMatrixProperties codmContext = NetworkAnalysisTransportationModule.AnalysisContext.NAOriginDestinationCostMatrixProperties;
          switch (naPropertyType)
          {
            case NAPropertyType.OriginDestinationCostMatrix_CostCutoff:
              retVal = codmContext.CostCutoff;
              break;
            default:
              break;
          }
          break;
        case NASolveType.LastMileDelivery:
          NALastMileDeliveryProperties lmdContext = NetworkAnalysisTransportationModule.AnalysisContext.NALastMileDeliveryProperties;
          switch (naPropertyType)
          {
            // The same FleetRouting property type is served by both LastMileDelivery and
            // WasteCollection; the solve type decides which context's MaxRouteTotalTime is
            // returned.
            case NAPropertyType.FleetRouting_MaxRouteTotalTime:
              retVal = lmdContext.MaxRouteTotalTime;
              break;
            default:
              break;
          }
          break;
        case NASolveType.WasteCollection:
          NAWasteCollectionProperties wcContext = NetworkAnalysisTransportationModule.AnalysisContext.NAWasteCollectionProperties;
          switch (naPropertyType)
          {
            case NAPropertyType.FleetRouting_MaxRouteTotalTime:
              retVal = wcContext.MaxRouteTotalTime;
              break;
            default:
              break;
          }
          break;
        // VRP exposes no double property here, so it yields null without reading its context.
        case NASolveType.VehicleRoutingProblem:
          break;
        case NASolveType.None:
        default:
          break;
      }
      return retVal;
    }

    #endregion Nullable Property Getters
  }
}

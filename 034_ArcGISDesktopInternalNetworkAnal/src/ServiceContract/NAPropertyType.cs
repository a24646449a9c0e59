namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  /// <summary>
  /// Values identify properties across the COM boundary, so they must stay stable. Each prefixed
  /// group applies only to that solver type.
  /// </summary>
  internal enum NAPropertyType
  {
    None = 0, TravelMode = 1, Impedance = 2, TimeReferenceUsageFlag = 3, TimeUsageType = 4, TimeSynchronizeUsageType = 5, DaySynchronizeUsageType = 6, FloatingDayType = 7, CalendarDate = 8, TimeOfDay = 9, OutputLinearShapeType = 10, TravelDirectionType = 11, OutputDirectionsToggleItemStateFlag = 12, AccumulateCostAttributeEncodedNames = 13, Route_StopReorderType = 14, ServiceArea_CostCutoffValues = 15, ServiceArea_GeometryType = 16, ServiceArea_QualityType = 17, ServiceArea_BoundaryType = 18, ServiceArea_TopologyType = 19, ServiceArea_PolygonExcludeEdgeSourcesEncodedNames = 20, ServiceArea_PolygonTrimDistanceEncodedValues = 21, ClosestFacility_CostCutoff = 22, ClosestFacility_Facility_CountCutoff = 23, LocationAllocation_CostCutoff = 24, LocationAllocation_Facility_CountCutoff = 25, LocationAllocation_ProblemType = 26, LocationAllocation_CostTransformationFunction_Type = 27, LocationAllocation_CostTransformationFunction_TransformationFactor = 28, LocationAllocation_Capacity = 29, LocationAllocation_TargetMarketSharePercentage = 30, OriginDestinationCostMatrix_CostCutoff = 31, OriginDestinationCostMatrix_Destination_CountCutoff = 32, FleetRouting_TimeUnits = 33, FleetRouting_DistanceUnits = 34, FleetRouting_MaxRouteTotalTime = 35, VehicleRoutingProblem_PenaltyFactor_TimeWindowViolation = 36, VehicleRoutingProblem_PenaltyFactor_ExcessTransitTime = 37, VehicleRoutingProblem_SpatiallyClusterOrdersToggleItemStateFlag = 38, LastMileDelivery_SequenceGap = 39, WasteCollection_CollectionMode = 40
  }
}

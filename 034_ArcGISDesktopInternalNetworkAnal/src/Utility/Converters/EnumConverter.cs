/*
 * Maps NASolveType values to and from the strings the UI and internal lookups use: localized names
 * and descriptions, fixed internal solver names, image resource keys and URIs, composite icons,
 * and property-changed names. It also maps each NAPropertyType to the solve type that owns it.
 * Internal-name lookup uses a forward table and a reverse table built from it on first use. A
 * second class formats TimeOnly values for one-way binding, rounding to the nearest minute when
 * the current culture's short time pattern shows no seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
  internal static class NASolveTypeConverter
  {
    #region Public Methods
    /// <summary>
    /// Solve types without a localized resource, such as None or Mixed, fall through to the default
    /// branch below.
    /// </summary>
    internal static string SolveTypeToLocalizedName(NASolveType solveType)
    {
      switch (solveType)
      {
        case NASolveType.ServiceArea:
          return NASolveRes.SolveTypeServiceArea;
        case NASolveType.Route:
          return NASolveRes.SolveTypeRoute;
        case NASolveType.ClosestFacility:
          return NASolveRes.SolveTypeClosestFacility;
        case NASolveType.LocationAllocation:
          return NASolveRes.SolveTypeLocationAllocation;
        case NASolveType.OriginDestinationCostMatrix:
          return NASolveRes.SolveTypeOriginDestinationCostMatrix;
        case NASolveType.VehicleRoutingProblem:
          return NASolveRes.SolveTypeVehicleRoutingProblem;
        case NASolveType.LastMileDelivery:
          return NASolveRes.SolveTypeLastMileDelivery;
        case NASolveType.WasteCollection:
          return NASolveRes.SolveTypeWasteCollection;

        default:
          // Falls back to the enum member's own name, so an unlisted value still shows a non-empty
          // but unlocalized label.
          return solveType.ToString();
      }
    }

    /// <summary>
    /// Forward table from solve type to internal solver name. Values must stay unique because the
    /// reverse table turns them into dictionary keys, and ToDictionary throws on a duplicate key.
    /// </summary>
    private static Dictionary<NASolveType, string> _solveTypeToInternalNames = new Dictionary<NASolveType, string>()
    {
      {NASolveType.ServiceArea, "Service Area Solver"},
      {NASolveType.Route, "Route Solver" },
      {NASolveType.ClosestFacility, "Closest Facility Solver" },
      {NASolveType.LocationAllocation, "Location-Allocation Solver" },
      {NASolveType.OriginDestinationCostMatrix, "OD Cost Matrix Solver"},
      {NASolveType.VehicleRoutingProblem, "Vehicle Routing Problem Solver"},
      {NASolveType.LastMileDelivery, "Last Mile Delivery Solver" },
      {NASolveType.WasteCollection, "Waste Collection Solver"}
    };

    /// <summary>
    /// Stays null until InternalNameToSolveTypes is first read. After that it holds the inverted
    /// copy of the forward table.
    /// </summary>
    private static Dictionary<string, NASolveType> _internalNameToSolveTypes = null;

    private static Dictionary<NASolveType, string> SolveTypeToInternalNames
    {
      get { return _solveTypeToInternalNames; }
    }

    private static Dictionary<string, NASolveType> InternalNameToSolveTypes
    {
      get
      {
        // Inverts the forward table once and caches the result, so later calls reuse the same
        // dictionary.
        return _internalNameToSolveTypes ?? (_internalNameToSolveTypes = _solveTypeToInternalNames.ToDictionary(kvp => kvp.Value, kvp => kvp.Key));
      }
    }

    /// <summary>
    /// Returns an empty string for types that have no entry, such as None or Mixed.
    /// </summary>
    internal static string SolveTypeToInternalName(NASolveType solveType)
    {
      string solveTypeString;
      if (SolveTypeToInternalNames.TryGetValue(solveType, out solveTypeString))
        return solveTypeString;
      return string.Empty;
    }

    /// <summary>
    /// Uses the dictionary's default, case-sensitive string comparer. For example, "Route Solver"
    /// gives Route, while "route solver" or any unknown name gives None.
    /// </summary>
    internal static NASolveType InternalNameToSolveType(string name)
    {
      NASolveType solveType;
      if (InternalNameToSolveTypes.TryGetValue(name, out solveType))
      {
        return solveType;
      }
      return NASolveType.None;
    }

    /// <summary>
    /// Like SolveTypeToLocalizedName, but for longer descriptive text. Unlisted types get a
    /// formatted "unknown" message instead of their enum name.
    /// </summary>
    internal static string SolveTypeToDescription(NASolveType solveType)
    {
      switch (solveType)
      {
        case NASolveType.ServiceArea:
          return NASolveRes.SolveTypeServiceAreaDescription;
        case NASolveType.Route:
          return NASolveRes.SolveTypeRouteDescription;
        case NASolveType.ClosestFacility:
          return NASolveRes.SolveTypeClosestFacilityDescription;
        case NASolveType.LocationAllocation:
          return NASolveRes.SolveTypeLocationAllocationDescription;
        case NASolveType.OriginDestinationCostMatrix:
          return NASolveRes.SolveTypeOriginDestinationCostMatrixDescription;
        case NASolveType.VehicleRoutingProblem:
          return NASolveRes.SolveTypeVehicleRoutingProblemDescription;
        case NASolveType.LastMileDelivery:
          return NASolveRes.SolveTypeLastMileDeliveryDescription;
        case NASolveType.WasteCollection:
          return NASolveRes.SolveTypeWasteCollectionDescription;
        default:
          // The format string receives the enum value itself, which string.Format renders through
          // ToString.
          return string.Format(NASolveRes.SolveType_Abbreviation_UnknownFormat1ArgSolveType, solveType);
      }
    }
    #endregion Public Methods

    #region Private Methods
    /// <summary>
    /// Waste collection's image is named "WastePickup" rather than after its enum member, so it
    /// needs its own branch. For example, Route gives "NewAnalysisLayerRoute". None gives an
    /// empty key.
    /// </summary>
    private static string GetBaseImageResourceKey(NASolveType solveType = NASolveType.None)
    {
      string resName = string.Empty;
      string prefix = @"NewAnalysisLayer";
      if (solveType == NASolveType.None)
      {
        resName = string.Empty;
      }
      else if (solveType == NASolveType.WasteCollection)
      {
        resName = prefix + "WastePickup";
      }
      else
      {
        resName = $"{prefix}{solveType}";
      }
      return resName;
    }

    /// <summary>The pack URI of the solve type's icon image in the shared resources assembly.</summary>
    internal static string GetImageResourceUri(NASolveType solveType, int size = 32)
      => $"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/{GetImageResourceKey(solveType, size)}.png";

    /// <summary>
    /// Combines the base key from GetBaseImageResourceKey with a size descriptor derived from the
    /// requested pixel size, then passes both to the helper together with the "NetworkAnalyst"
    /// argument.
    /// </summary>
    internal static string GetImageResourceKey(NASolveType solveType, int size = 32)
    {
      string sizeDescriptor = NAImageResourceHelper.GetSizeDescriptor(size);
      return NAImageResourceHelper.GetImageResourceKey(GetBaseImageResourceKey(solveType), sizeDescriptor, "NetworkAnalyst");
    }

    /// <summary>
    /// Builds a composite icon: the solve type's 32-pixel image with the data source type's
    /// 16-pixel image drawn over it.
    /// </summary>
    internal static System.Windows.Media.DrawingImage SolveTypeAndDataSourceTypeToLargeImage(NASolveType solveType, NDDataSourceType ndDataSourceType, System.Windows.Media.ImageSource fallbackBaseImage = null)
    {
      System.Windows.Media.ImageSource baseImage = null;

      // The lookup always uses the 32-pixel key, whatever size other callers use.
      baseImage = NAImageResourceHelper.FindResourceImage(GetImageResourceKey(solveType, 32));
      // The fallback image replaces the resource image only when the resource lookup returns null.
      baseImage = baseImage ?? fallbackBaseImage;

      System.Windows.Media.ImageSource overlayImage = NAEnumConverter.NDDataSourceTypeToImage(ndDataSourceType, true, 16);
      // When the data source type has no image, the base image is drawn alone without an overlay
      // rectangle.
      if (overlayImage != null)
      {
        System.Windows.Rect baseImageRect = Internal.Catalog.PropertyPages.NetworkDataset.ImageResourceUtility.QueryBaseRect(true);
        // The 16x16 overlay is anchored to the bottom-right corner of the base rectangle, with no
        // margin.
        System.Windows.Rect overlayImageRect = Internal.Catalog.PropertyPages.NetworkDataset.ImageResourceUtility.QueryOverlayImageRect(baseImageRect, new System.Windows.Size(16, 16), System.Windows.HorizontalAlignment.Right, System.Windows.VerticalAlignment.Bottom, default(System.Windows.Thickness));
        return Internal.Catalog.PropertyPages.NetworkDataset.ImageResourceUtility.DrawingImageFactory(true, baseImage, overlayImage, overlayImageRect);
      }
      else
      {
        return Internal.Catalog.PropertyPages.NetworkDataset.ImageResourceUtility.DrawingImageFactory(true, baseImage, null);
      }
    }

    /// <summary>
    /// Accepts any object by parsing its ToString text, so a boxed NASolveType or a string such as
    /// "Route" both work. A null object gives None.
    /// </summary>
    internal static NASolveType ParseSolveType(object param)
    {
      if (param != null)
        return ParseSolveType(param.ToString());

      return NASolveType.None;
    }

    /// <summary>
    /// Enum.TryParse also accepts numeric text. For example, "999" parses without error to an
    /// undefined value, which the IsDefined check below turns into None. Name matching is
    /// case-sensitive here.
    /// </summary>
    private static NASolveType ParseSolveType(string solveTypeName)
    {
      NASolveType solveType;
      if (!Enum.TryParse(solveTypeName, out solveType))
        return NASolveType.None;

      if (Enum.IsDefined(typeof(NASolveType), solveType))
        return solveType;

      return NASolveType.None;
    }

    /// <summary>
    /// Properties shared by several solvers map to Mixed. Solver-specific properties map to their
    /// solver, and any property type not listed keeps the initial None.
    /// </summary>
    internal static NASolveType PropertyTypeToSolveType(NAPropertyType naPropertyType)
    {
      NASolveType solveType = NASolveType.None;
      switch (naPropertyType)
      {
        case NAPropertyType.TravelMode:
        case NAPropertyType.Impedance:
        case NAPropertyType.TimeReferenceUsageFlag:
        case NAPropertyType.TimeUsageType:
        case NAPropertyType.TimeSynchronizeUsageType:
        case NAPropertyType.DaySynchronizeUsageType:
        case NAPropertyType.FloatingDayType:
        case NAPropertyType.CalendarDate:
        case NAPropertyType.TimeOfDay:
        case NAPropertyType.OutputLinearShapeType:
        case NAPropertyType.TravelDirectionType:
        case NAPropertyType.OutputDirectionsToggleItemStateFlag:
        case NAPropertyType.AccumulateCostAttributeEncodedNames:
        case NAPropertyType.FleetRouting_TimeUnits:
        case NAPropertyType.FleetRouting_DistanceUnits:
        case NAPropertyType.FleetRouting_MaxRouteTotalTime:
          solveType = NASolveType.Mixed;
          break;
        case NAPropertyType.Route_StopReorderType:
          solveType = NASolveType.Route;
          break;
        case NAPropertyType.ServiceArea_CostCutoffValues:
        case NAPropertyType.ServiceArea_GeometryType:
        case NAPropertyType.ServiceArea_QualityType:
        case NAPropertyType.ServiceArea_BoundaryType:
        case NAPropertyType.ServiceArea_TopologyType:
        case NAPropertyType.ServiceArea_PolygonExcludeEdgeSourcesEncodedNames:
        case NAPropertyType.ServiceArea_PolygonTrimDistanceEncodedValues:
          solveType = NASolveType.ServiceArea;
          break;
        case NAPropertyType.ClosestFacility_CostCutoff:
        case NAPropertyType.ClosestFacility_Facility_CountCutoff:
          solveType = NASolveType.ClosestFacility;
          break;
        case NAPropertyType.OriginDestinationCostMatrix_CostCutoff:
        case NAPropertyType.OriginDestinationCostMatrix_Destination_CountCutoff:
          solveType = NASolveType.OriginDestinationCostMatrix;
          break;
        case NAPropertyType.LocationAllocation_CostCutoff:
        case NAPropertyType.LocationAllocation_Facility_CountCutoff:
        case NAPropertyType.LocationAllocation_ProblemType:
        case NAPropertyType.LocationAllocation_CostTransformationFunction_Type:
        case NAPropertyType.LocationAllocation_CostTransformationFunction_TransformationFactor:
        case NAPropertyType.LocationAllocation_Capacity:
        case NAPropertyType.LocationAllocation_TargetMarketSharePercentage:
          solveType = NASolveType.LocationAllocation;
          break;
        case NAPropertyType.VehicleRoutingProblem_PenaltyFactor_TimeWindowViolation:
        case NAPropertyType.VehicleRoutingProblem_PenaltyFactor_ExcessTransitTime:
        case NAPropertyType.VehicleRoutingProblem_SpatiallyClusterOrdersToggleItemStateFlag:
          solveType = NASolveType.VehicleRoutingProblem;
          break;
        case NAPropertyType.LastMileDelivery_SequenceGap:
          solveType = NASolveType.LastMileDelivery;
          break;
        case NAPropertyType.WasteCollection_CollectionMode:
          solveType = NASolveType.WasteCollection;
          break;
      }
      return solveType;
    }

    /// <summary>
    /// Gives the property-changed name for each solve type's property group. None, and any value
    /// not listed, gives an empty string.
    /// </summary>
    internal static string SolveTypeToPropChangedName(NASolveType solveType)
    {
      string propChangedName = string.Empty;
      switch (solveType)
      {
        case NASolveType.None:
          propChangedName = string.Empty;
          break;
        case NASolveType.Mixed:
          propChangedName = "NAGenericProperties";
          break;
        case NASolveType.Route:
          propChangedName = "NARouteProperties";
          break;
        case NASolveType.ServiceArea:
          propChangedName = "NAServiceAreaProperties";
          break;
        case NASolveType.ClosestFacility:
          propChangedName = "NAClosestFacilityProperties";
          break;
        case NASolveType.LocationAllocation:
          propChangedName = "NALocationAllocationProperties";
          break;
        case NASolveType.OriginDestinationCostMatrix:
          propChangedName = "NAOriginDestinationCostMatrixProperties";
          break;
        case NASolveType.VehicleRoutingProblem:
          propChangedName = "NAVehicleRoutingProblemProperties";
          break;
        case NASolveType.LastMileDelivery:
          propChangedName = "NALastMileDeliveryProperties";
          break;
        case NASolveType.WasteCollection:
          propChangedName = "NAWasteCollectionProperties";
          break;
      }
      return propChangedName;
    }
    #endregion Private Methods
  }

  /// <summary>
  /// A one-way binding converter from TimeOnly to the current culture's short time text.
  /// </summary>
  internal sealed class NATimeOnlyToStringConverter : IValueConverter
  {
    #region Public Methods
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // A null binding value passes through as null instead of reaching the cast.
      if (value == null)
        return null;

      // A non-null value that is not a TimeOnly throws InvalidCastException here.
      TimeOnly timeOnly = (TimeOnly)value;

      // If the user doesn't want to see seconds, round off to the nearest minute and continue
      if (System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.IndexOf("s", StringComparison.InvariantCultureIgnoreCase) < 0)
        timeOnly = RoundOffDateTimeToMinute(timeOnly);

      // Formats with the current culture, the same culture whose pattern was checked above; the
      // culture parameter is not used.
      return timeOnly.ToShortTimeString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Conversion is one-way only, so a two-way binding that writes back fails here.
      throw new NotSupportedException();
    }
    #endregion Public Methods

    #region Private Methods
    /// <summary>
    /// Rounds half up on whole seconds. For example, 10:15:45 gets 15 seconds added and becomes
    /// 10:16:00, while 10:15:20 gets 20 seconds subtracted and becomes 10:15:00. TimeOnly.Add wraps
    /// past midnight, so 23:59:45 becomes 00:00:00.
    /// </summary>
    private TimeOnly RoundOffDateTimeToMinute(TimeOnly time)
    {
      TimeSpan roundTowardPositive = TimeSpan.FromSeconds(60 - time.Second);
      TimeSpan roundTowardNegative = TimeSpan.FromSeconds(-time.Second);
      // Exactly 30 seconds rounds up, so 08:00:30 becomes 08:01:00.
      if (time.Second >= 30)
        return time.Add(roundTowardPositive);
      else
        return time.Add(roundTowardNegative);
    }
    #endregion Private Methods
  }
}

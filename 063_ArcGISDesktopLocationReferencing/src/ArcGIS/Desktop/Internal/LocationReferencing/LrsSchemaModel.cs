namespace ArcGIS.Desktop.Internal.LocationReferencing
{
  /// <summary>The root of the LRS hierarchy tree: the LRS dataset itself.</summary>
  internal partial class LrsModel
  {
    /// <summary>The LRS dataset's name.</summary>
    internal string Name { get; set; }
    /// <summary>The LRS dataset's id (empty while unknown).</summary>
    internal System.Guid Id { get; set; }
    internal bool ConflictPreventionEnabled { get; set; }
    internal int CalibrationPointServiceLayerId { get; set; }
    /// <summary>The name of the LRS's calibration point feature class in its geodatabase.</summary>
    internal string CalibrationPointFeatureClassName { get; set; }
    /// <summary>The field names of the LRS's own feature classes.</summary>
    internal LrsFieldNames FieldNames { get; set; } = new LrsFieldNames();
    /// <summary>The LRS's networks.</summary>
    internal System.Collections.Generic.List<Network> Networks { get; set; } = new System.Collections.Generic.List<Network>();
  }

  /// <summary>The field names of the LRS's feature classes (the calibration points').</summary>
  internal partial class LrsFieldNames
  {
    internal CalibrationPointFieldNames CalibrationPoint { get; set; } = new CalibrationPointFieldNames();
  }

  /// <summary>The calibration point feature class's fields; the LRS's default names until its schema says otherwise.</summary>
  internal class CalibrationPointFieldNames
  {
    internal string Measure { get; set; } = "Measure";
    internal string FromDate { get; set; } = "FromDate";
    internal string ToDate { get; set; } = "ToDate";
    internal string RouteId { get; set; } = "RouteId";
    internal string NetworkId { get; set; } = "NetworkId";
  }

  internal enum NetworkType
  {
    NonLineNetwork,
    LineNetwork,
    DerivedNetwork
  }

  /// <summary>An LRS network of the hierarchy (the base object of a network node).</summary>
  internal class Network
  {
    internal int NetworkId { get; set; }
    internal NetworkType Type { get; set; }
    /// <summary>The number of decimals the network's measures are shown with.</summary>
    internal int MeasuresDisplayPrecision { get; set; }
    internal string Name { get; set; }
    /// <summary>The network's layer id in its feature service.</summary>
    internal int ServiceLayerId { get; set; }
    /// <summary>The unit the network's measures are in.</summary>
    internal ArcGIS.Core.CIM.esriUnits UnitsOfMeasure { get; set; }
    /// <summary>Whether new routes get their ids from the network rather than from the user.</summary>
    internal bool AutoGenerateRouteId { get; set; }
    /// <summary>The name of the network's feature class in its geodatabase.</summary>
    internal string PersistedFeatureClassName { get; set; }
    internal string PersistedFeatureClassRouteIdFieldName { get; set; }
    internal string RouteNameFieldName { get; set; }
    internal string FromDateFieldName { get; set; }
    internal string ToDateFieldName { get; set; }
    internal string LineIdFieldName { get; set; }
    internal string LineNameFieldName { get; set; }
    internal string LineOrderFieldName { get; set; }
    /// <summary>The fields a multi-field route id is made of, in order (empty for a single-field id).</summary>
    internal System.Collections.Generic.List<RouteIdField> RouteFieldNames { get; set; } = new System.Collections.Generic.List<RouteIdField>();

    /// <summary>Whether the network's routes are measured in postmiles (its line rows then carry no line names of their own).</summary>
    internal bool Postmile { get; set; }
    internal bool IsPostmile() => Postmile;
    /// <summary>How a gap along a route is measured (0, none of the methods, while the schema does not tell it).</summary>
    internal GapCalibrationType GapCalibration { get; set; }
    /// <summary>The measure a gap adds (increment methods).</summary>
    internal double GapCalibrationOffset { get; set; }
    /// <summary>Whether a cartographic realignment updates the route's length.</summary>
    internal bool UpdateRouteLengthInCartoRealignment { get; set; }
    /// <summary>The network id of the network a derived network is derived from.</summary>
    internal int DerivedFromNetwork { get; set; }
    internal bool IsDerived => Type == NetworkType.DerivedNetwork;
    /// <summary>The rules that decide which route dominates where routes overlap, in order.</summary>
    internal System.Collections.Generic.List<RoutePriorityRule> RoutePriorityRules { get; set; } = new System.Collections.Generic.List<RoutePriorityRule>();

    /// <summary>Routes are named where the network makes their ids, else told by their id.</summary>
    internal ArcGIS.Desktop.LocationReferencing.Models.RouteIdType GetRouteIdType() =>
      AutoGenerateRouteId ? ArcGIS.Desktop.LocationReferencing.Models.RouteIdType.routeName : ArcGIS.Desktop.LocationReferencing.Models.RouteIdType.persisted;

    /// <summary>A line network's routes belong to lines.</summary>
    internal bool SupportsLines() => Type == NetworkType.LineNetwork;
    /// <summary>True when the network names its routes (it has a route name field).</summary>
    internal bool IsRouteNamePresent() => !string.IsNullOrEmpty(RouteNameFieldName);
  }

  internal enum GapCalibrationType
  {
    AddingEuclideanDistance = 2550,
    AddingIncrement = 2551,
    SteppingIncrement = 2552
  }

  /// <summary>A route priority (dominance) rule of a network: the table and fields it orders by, how, and its exceptions.</summary>
  internal class RoutePriorityRule
  {
    internal string RuleName { get; set; }
    internal string TableName { get; set; }
    internal string FieldName { get; set; }
    internal System.Collections.Generic.List<string> FieldNames { get; set; } = new System.Collections.Generic.List<string>();
    internal string RelationalOperator { get; set; }
    internal string OrderType { get; set; }
    internal string Exceptions { get; set; }
  }

  /// <summary>One of the fields a multi-field route id is made of.</summary>
  internal class RouteIdField
  {
    internal string Name { get; set; }
  }

  /// <summary>An address schema class of the hierarchy.</summary>
  internal partial class AddressClass
  {
  }

  internal enum EventType
  {
    PointEvent,
    LineEvent,
    LineEventSpanningRoutes
  }

  internal enum EventReferenceOffsetType
  {
    None,
    Station
  }

  /// <summary>An LRS event table of the hierarchy (the base object of an event table node).</summary>
  internal class EventTable
  {
    internal EventType Type { get; set; }
    internal EventReferenceOffsetType ReferenceOffsetType { get; set; }
    /// <summary>False for an external event (virtual or in another database).</summary>
    internal bool IsLocal { get; set; }
    internal bool IsVirtualEvent { get; set; }
    internal bool IsPointEvent => Type == EventType.PointEvent;
    internal bool CanSpanRoutes => Type == EventType.LineEventSpanningRoutes;
  }
}

/*
 * Wraps one relationship-class rule as a geoprocessing operation tagged
 * AddRuleToRelationshipClass, carrying origin and destination subtype, minimum and maximum as six
 * named string parameters.
 */
using ArcGIS.Desktop.Internal.Core.Geoprocessing;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Catalog.Geodatabase.RelationshipRules
{
  internal class AddRuleToRelationshipClassOperation : GPOperation
  {
    /// <summary>
    /// Each tag below names the parameter that carries the matching constructor argument.
    /// </summary>
    private const string AddRuleToRelationshipClassTag = "AddRuleToRelationshipClass";
    private const string OriginSubtypeTag = "origin_subtype";
    private const string OriginMinimumTag = "origin_min";
    private const string OriginMaximumTag = "origin_max";
    private const string DestinationSubtypeTag = "destination_subtype";
    private const string DestinationMinimumTag = "destination_min";
    private const string DestinationMaximumTag = "destination_max";

    public AddRuleToRelationshipClassOperation(string originSubtype, string originMinimum, string originMaximum, string destinationSubtype, string destinationMinimum, string destinationMaximum)
      : base(AddRuleToRelationshipClassTag)
    {
      // Parameters are built in origin-then-destination order and passed on exactly as given, with
      // no parsing or checks, so minimum and maximum stay text and null or empty strings go
      // through unchanged.
      List<IGPOperationParameter> parms = new List<IGPOperationParameter> {
        new GPOperationParameter(OriginSubtypeTag, originSubtype),
        new GPOperationParameter(OriginMinimumTag, originMinimum),
        new GPOperationParameter(OriginMaximumTag, originMaximum),
        new GPOperationParameter(DestinationSubtypeTag, destinationSubtype),
        new GPOperationParameter(DestinationMinimumTag, destinationMinimum),
        new GPOperationParameter(DestinationMaximumTag, destinationMaximum)
      };


      SetParameters(parms);
    }
  }
}

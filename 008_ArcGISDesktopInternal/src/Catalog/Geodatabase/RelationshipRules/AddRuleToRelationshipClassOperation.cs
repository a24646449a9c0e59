/*
 * Describes a call to the AddRuleToRelationshipClass geoprocessing tool, with origin and
 * destination subtypes and minimum and maximum counts as string parameters. The constructor hands
 * the tool tag to GPOperation and registers all six parameters in one SetParameters call, origin
 * first, then destination.
 */
using System.Collections.Generic;

using ArcGIS.Desktop.Internal.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.RelationshipRules
{
  internal class AddRuleToRelationshipClassOperation : GPOperation
  {
    private const string AddRuleToRelationshipClassTag = "AddRuleToRelationshipClass";

    private const string OriginSubtypeTag = "origin_subtype";

    private const string OriginMinimumTag = "origin_min";

    private const string OriginMaximumTag = "origin_max";

    private const string DestinationSubtypeTag = "destination_subtype";

    private const string DestinationMinimumTag = "destination_min";

    private const string DestinationMaximumTag = "destination_max";

    /// <summary>
    /// Values go through as given, with no parsing or range check here, and each parameter is
    /// created with false as its third argument.
    /// </summary>
    public AddRuleToRelationshipClassOperation(string originSubtype, string originMinimum, string originMaximum, string destinationSubtype, string destinationMinimum, string destinationMaximum)
      : base(AddRuleToRelationshipClassTag)
    {
      this.SetParameters(new List<IGPOperationParameter>
      {
        new GPOperationParameter(OriginSubtypeTag, originSubtype, false),
        new GPOperationParameter(OriginMinimumTag, originMinimum, false),
        new GPOperationParameter(OriginMaximumTag, originMaximum, false),
        new GPOperationParameter(DestinationSubtypeTag, destinationSubtype, false),
        new GPOperationParameter(DestinationMinimumTag, destinationMinimum, false),
        new GPOperationParameter(DestinationMaximumTag, destinationMaximum, false)
      });
    }
  }
}

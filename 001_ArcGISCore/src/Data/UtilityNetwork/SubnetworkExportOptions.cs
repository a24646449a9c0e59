using System.Collections.Generic;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  /// <summary>
  /// Represents the options that can be specified for the export subnetwork operation.
  /// </summary>
  public sealed class SubnetworkExportOptions : ExportOptions
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public SubnetworkExportOptions()
    {
      // The three include flags start false. Flow directions and propagated values are ignored at
      // export time unless a matching result type is also selected.
      IncludeGeometry = false;
      IncludeFlowDirections = false;
      IncludePropagatedValues = false;
      // A null value is accepted for this property and for ResultNetworkAttributes, and is treated
      // as empty during export.
      ResultFieldsByNetworkSourceID = new Dictionary<int, List<string>>();
      ResultNetworkAttributes = new List<NetworkAttribute>();
      SetAcknowledged = false;
      // By default only connectivity is exported. Setting the list to null or empty exports none
      // of the three result types.
      SubnetworkExportResultTypes = new List<SubnetworkExportResultType> { SubnetworkExportResultType.Connectivity };
    }

    /// <summary>
    /// Gets or sets a boolean value indicating whether or not features in network layers should include geometry in the export operation.
    /// The default value is <c>false</c>.
    /// </summary>
    public bool IncludeGeometry { get; set; }

    /// <summary>
    /// Gets or sets a boolean value indicating whether the flow direction value for each edge/junction, if available, will be added to the output .json file.
    /// This option is valid only when the resultTypes option includes "features" or "connectivity".
    /// </summary>
    public bool IncludeFlowDirections { get; set; }

    /// <summary>
    /// Gets or sets a boolean value indicating whether aggregated values from an asset group to its asset type will be in the results.
    /// This option is only valid when the resultsType option includes "features".
    /// </summary>
    public bool IncludePropagatedValues { get; set; }

    /// <summary>
    /// Gets or sets the collection of result field names from a subnetwork.
    /// </summary>
    public Dictionary<int, List<string>> ResultFieldsByNetworkSourceID { get; set; }

    /// <summary>
    /// Gets or sets the collection of network attribute names from a utility network schema that is returned in the results.
    /// </summary>
    public List<NetworkAttribute> ResultNetworkAttributes { get; set; }

    /// <summary>
    /// Gets or sets a boolean value indicating whether the state of the subnetwork is set to "CleanAndAcknowledged" or "Clean".
    /// The default value is false.
    /// </summary>
    public bool SetAcknowledged { get; set; }

    /// <summary>
    /// Gets or sets the collection of types of the result of the export.
    /// The default is SubnetworkExportResultType.Connectivity.
    /// </summary>
    public List<SubnetworkExportResultType> SubnetworkExportResultTypes { get; set; }
  }
}

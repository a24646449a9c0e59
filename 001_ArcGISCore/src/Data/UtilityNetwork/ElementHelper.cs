/*
 * Carries the identity and classification of one network element: source, asset group, asset type,
 * global and object IDs, terminal ID with its Terminal, and a from/to position pair. The
 * constructor copies each argument into a settable property, and nothing checks that the values
 * agree.
 */
using System;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Internal.CIM;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  /// <summary>
  /// A network element with additional information.
  /// </summary>
  internal class ElementHelper
  {
    internal ElementHelper(
      NetworkSource networkSource,
      AssetGroup assetGroup,
      AssetType assetType,
      Guid globalID,
      long objectID,
      int terminalID,
      Terminal terminal,
      double positionFrom,
      double positionTo)
    {
      NetworkSource = networkSource;
      AssetGroup = assetGroup;
      AssetType = assetType;
      GlobalID = globalID;
      ObjectID = objectID;
      // TerminalID and Terminal are stored independently; UtilityNetworkUtil.CreateTerminal can
      // resolve the ID to a Terminal and yields null when nothing matches.
      TerminalID = terminalID;
      Terminal = terminal;
      PositionFrom = positionFrom;
      PositionTo = positionTo;
    }

    internal NetworkSource NetworkSource { get; set; }

    internal AssetGroup AssetGroup { get; set; }

    internal AssetType AssetType { get; set; }

    internal Guid GlobalID { get; set; }

    internal long ObjectID { get; set; }

    internal int TerminalID { get; set; }

    internal Terminal Terminal { get; set; }

    internal double PositionFrom { get; set; }

    internal double PositionTo { get; set; }
  }
}

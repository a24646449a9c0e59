using System;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Helper class for telecom unit values.
  /// The managed API shall not contain any traces of this object.
  /// </summary>
  internal sealed class TelecomElementHelper : ElementHelper
  {
    internal TelecomElementHelper(NetworkSource networkSource,
      AssetGroup assetGroup,
      AssetType assetType,
      Guid globalID,
      long objectID,
      int terminalID,
      Terminal terminal,
      double positionFrom,
      double positionTo,
      TelecomUnitValues unitValues) : base(networkSource, assetGroup, assetType, globalID, objectID, terminalID, terminal, positionFrom, positionTo)
    {
      // The units are copied from the values when created, and later changes to these properties
      // do not affect the source values.
      FirstUnit = unitValues.FirstUnit;
      LastUnit = unitValues.LastUnit;
    }

    internal short? FirstUnit { get; set; }
    internal short? LastUnit { get; set; }
  }
}

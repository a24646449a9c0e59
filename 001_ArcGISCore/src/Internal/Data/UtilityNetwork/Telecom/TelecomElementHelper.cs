/*
 * Carries the base element data plus the telecom first and last unit values, which the constructor
 * copies from a TelecomUnitValues. TelecomElement reads both units back from it, and they stay
 * settable after construction.
 */
using System;
using ArcGIS.Core.Data.UtilityNetwork;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
    internal sealed class TelecomElementHelper : ElementHelper
    {
        internal TelecomElementHelper(
            NetworkSource networkSource,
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
            FirstUnit = unitValues.FirstUnit;
            LastUnit = unitValues.LastUnit;
        }

        internal short FirstUnit { get; set; }

        internal short LastUnit { get; set; }
    }
}

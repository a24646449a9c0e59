/*
 * Carries one association record linking a from-side and a to-side network element. Each side has
 * a network source ID, global ID, terminal ID, telecom flag and unit range. Every property has an
 * internal setter, so values set by the constructor can be replaced afterwards.
 */
using ArcGIS.Core.Data.UtilityNetwork.Telecom;
using ArcGIS.Core.Geometry;
using System;

namespace ArcGIS.Core.Data.UtilityNetwork
{
	internal sealed class AssociationRow
	{
		internal AssociationRow(long objectID, Guid globalID, AssociationType associationType, bool isContentVisible, double percentAlong, int fromNetworkSourceID, Guid fromGlobalID,
								int fromTerminalID, short? fromFirstUnit, short? fromLastUnit, bool fromIsTelecomElement, int toNetworkSourceID, Guid toGlobalID, int toTerminalID, short? toFirstUnit,
								short? toLastUnit, bool toIsTelecomElement)
		{
			ObjectID = objectID;
			GlobalID = globalID;
			AssociationType = associationType;
			IsContentVisible = isContentVisible;
			// Stored as given; no range check is made on this value.
			PercentAlong = percentAlong;
			FromNetworkSourceID = fromNetworkSourceID;
			FromGlobalID = fromGlobalID;
			FromTerminalID = fromTerminalID;
			// The nullable first and last units of each side are packed into one TelecomUnitValues
			// object, so the raw shorts are not kept as separate properties.
			FromUnitValues = new TelecomUnitValues(fromFirstUnit, fromLastUnit);
			FromIsTelecomElement = fromIsTelecomElement;
			ToNetworkSourceID = toNetworkSourceID;
			ToGlobalID = toGlobalID;
			ToTerminalID = toTerminalID;
			ToUnitValues = new TelecomUnitValues(toFirstUnit, toLastUnit);
			ToIsTelecomElement = toIsTelecomElement;
		}

		internal long ObjectID { get; set; }

		internal Guid GlobalID { get; set; }

		internal AssociationType AssociationType { get; set; }

		internal bool IsContentVisible { get; set; }

		internal double PercentAlong { get; set; }

		internal int FromNetworkSourceID { get; set; }

		internal Guid FromGlobalID { get; set; }

		internal int FromTerminalID { get; set; }

		internal TelecomUnitValues FromUnitValues { get; set; }

		internal bool FromIsTelecomElement { get; set; }

		internal int ToNetworkSourceID { get; set; }

		internal Guid ToGlobalID { get; set; }

		internal int ToTerminalID { get; set; }

		internal bool ToIsTelecomElement { get; set; }

		internal TelecomUnitValues ToUnitValues { get; set; }
	}
}

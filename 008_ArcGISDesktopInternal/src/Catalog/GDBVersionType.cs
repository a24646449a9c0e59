/*
 * Numbers the kinds of geodatabase version that can be picked or listed.
 */
using System;
using ArcGIS.Desktop.Internal.Catalog;

namespace ArcGIS.Desktop.Internal.Catalog
{
	public enum GDBVersionType
	{
		Version = 0,
		Historical = 1,
		Branch = 2,
		HistoricalSpecificTime = 3,
		HistoricalCurrentTime = 4
	}
}

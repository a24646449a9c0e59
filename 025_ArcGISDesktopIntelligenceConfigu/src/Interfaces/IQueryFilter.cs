/*
 * Exposes an underlying core QueryFilter through the Filter property.
 */
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	internal interface IQueryFilter
	{
		QueryFilter Filter { get; }
	}
}

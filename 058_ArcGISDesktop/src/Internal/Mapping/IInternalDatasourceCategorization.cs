/*
 * Returns the data source members as a read-only list.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInternalDatasourceCategorization
	{
		IReadOnlyList<DataSourceMember> GetDataSourceMembers();
	}
}

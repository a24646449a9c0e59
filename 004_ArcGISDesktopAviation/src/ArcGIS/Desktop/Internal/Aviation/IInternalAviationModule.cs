/*
 * Contract for looking up aviation data source members by path and for listing those paths.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Aviation
{
	public interface IInternalAviationModule
	{
		ArcGIS.Desktop.Internal.Mapping.DataSourceMember GetAviationDataSourceMember(string dataSourceMemberPath);
		List<string> GetAviationDataSourcePaths();
    }
}

/*
 * Contract for a pane that receives a map identifier string, a list of carto exception result
 * tuples and a list of error message strings.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Aviation
{
	public interface IInternalAviationExceptionInfoPane
	{
		void SetMapID(string dataSourceMemberPath);
		void SetCartoExceptionListResult(List<Tuple<string, int, Int16, Int16, int, int, int, Tuple<string>>> cartoexceptionlistresult);
		void SetErrorMessageResult(List<string> errormessageresult);
	}
}

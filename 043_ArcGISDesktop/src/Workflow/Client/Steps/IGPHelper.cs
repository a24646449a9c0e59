/*
 * Declares geoprocessing support: run a tool by its path with name-value parameters, or open its
 * dialog with them. Both can be cancelled and both return an IGPResult. It also turns a result
 * value into a string according to its data type.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Steps
{
    internal interface IGPHelper
    {
        Task<IGPResult> ExecuteTool(string toolPath, IEnumerable<NameValuePair> parameters,
            CancellationToken cancelToken);

        Task<IGPResult> OpenToolDialog(string toolPath, IEnumerable<NameValuePair> parameters,
            CancellationToken cancelToken);

        string ConvertResult(string datatype, string value);
    }
}

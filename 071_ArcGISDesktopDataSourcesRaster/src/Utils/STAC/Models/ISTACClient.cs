/*
 * HTTP client contract for STAC: GET or POST a URL with custom headers, returning a status
 * together with the response body as a string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC.Models
{
    internal interface ISTACClient
    {
        Task<Tuple<ResponseStatus, string>> GetRequestAsync(string url, Dictionary<string, string> customHeaders);
        Task<Tuple<ResponseStatus, string>> PostRequestAsync(string url, string content, Dictionary<string, string> customHeaderValues);
    }
}

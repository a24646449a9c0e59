using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Utils.STAC.Models;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
  /// <summary>The one client that the STAC catalogs, links and connections send their requests through.</summary>
  internal sealed class STACRequestHelper
  {
    private readonly ISTACClient _client = new STACHttpClient();

    public static STACRequestHelper Instance { get; } = new STACRequestHelper();

    private STACRequestHelper() { }

    /// <summary>The response status and body of a GET of the address, with the headers given (none when null).</summary>
    public Task<Tuple<ResponseStatus, string>> GetRequestAsync(string url, Dictionary<string, string> customHeaders = null) =>
      _client.GetRequestAsync(url, customHeaders);
  }
}

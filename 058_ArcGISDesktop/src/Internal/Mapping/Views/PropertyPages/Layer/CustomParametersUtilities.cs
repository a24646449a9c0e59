using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>The custom request parameters of the page written into a layer's data connection.</summary>
  internal static class CustomParametersUtilities
  {
    /// <summary>The page's parameters as the connection keeps them: every row that has a name.</summary>
    internal static CIMStringMap[] GetUpdatedCustomRequestParameters(IEnumerable<CustomParameterItemViewModel> parameters) =>
      (parameters ?? Enumerable.Empty<CustomParameterItemViewModel>())
        .Where(p => !string.IsNullOrWhiteSpace(p.PropertyName))
        .Select(p => new CIMStringMap { Key = p.PropertyName.Trim(), Value = p.PropertyValue ?? string.Empty })
        .ToArray();

    /// <summary>
    /// Puts the parameters into the connection: as its custom parameters, or for the OGC services (WMS, WMTS, WFS, WCS) as the
    /// parameters of their capabilities requests.
    /// </summary>
    internal static Task UpdateDataConnection(CIMDataConnection dataConnection, CIMStringMap[] parameters)
    {
      var capabilities = parameters?.ToDictionary(p => p.Key, p => (object)p.Value, StringComparer.OrdinalIgnoreCase);
      switch (dataConnection)
      {
        case CIMAGSServiceConnection connection: connection.CustomParameters = parameters; break;
        case CIMVectorTileDataConnection connection: connection.CustomParameters = parameters; break;
        case CIMFeatureDatasetDataConnection connection: connection.CustomParameters = parameters; break;
        case CIMStandardDataConnection connection: connection.CustomParameters = parameters; break;
        case CIMTiles3DDataConnection connection: connection.CustomParameters = parameters; break;
        case CIMWMSServiceConnection connection: connection.CapabilitiesParameters = capabilities; break;
        case CIMWMTSServiceConnection connection: connection.CapabilitiesParameters = capabilities; break;
        case CIMWFSServiceConnection connection: connection.CapabilitiesParameters = capabilities; break;
        case CIMWCSServiceConnection connection: connection.CapabilitiesParameters = capabilities; break;
      }
      return Task.CompletedTask;
    }
  }
}

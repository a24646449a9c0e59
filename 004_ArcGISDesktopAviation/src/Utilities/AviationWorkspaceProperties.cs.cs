/*
 * Collects a data connection, dataset retrieval options and per-dataset requests. ToJson
 * serializes them with camel-case property names, so DataConnection is written as dataConnection.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace ArcGIS.Desktop.Aviation.Utilities
{
  internal class AviationWorkspaceProperties
  {
    public AviationWorkspaceProperties()
    {
      DatasetProperties = new List<AviationDatasetProperties>();
    }

    public string DataConnection { get; set; }

    public bool RetrieveDatasets { get; set; }

    public global::ServiceContracts.dsRetrievalType DatasetRetrievalType { get; set; }

    public List<AviationDatasetProperties> DatasetProperties { get; set; }

    public string ToJson()
    {
      // The enum is written as its number, since no enum converter is set.
      return JsonSerializer.Serialize(this, new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase, PropertyNameCaseInsensitive = true });

    }
  }
}

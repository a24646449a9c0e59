/*
 * Describes one dataset to request and which of its field data to retrieve, with per-field options
 * in FieldProperties.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Aviation.Utilities
{
  internal struct AviationDatasetProperties
  {
    /// <summary>
    /// default(AviationDatasetProperties) skips this constructor and leaves FieldProperties null.
    /// </summary>
    public AviationDatasetProperties(string name)
    {
      Name = name;
      RetrieveFields = false;
      RetrieveFieldValues = false;
      RetrieveDomainFields = false;
      FieldProperties = new List<AviationDatasetFieldProperties>();
    }

    public string Name { get; set; }

    public bool RetrieveFields { get; set; }

    public bool RetrieveFieldValues { get; set; }

    public bool RetrieveDomainFields { get; set; }

    public List<AviationDatasetFieldProperties> FieldProperties { get; set; }
  }
}

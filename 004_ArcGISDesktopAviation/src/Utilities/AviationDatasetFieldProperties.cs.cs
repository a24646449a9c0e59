/*
 * Names one field to request and flags whether its type and coded values should be retrieved; both
 * flags start false.
 */
namespace ArcGIS.Desktop.Aviation.Utilities
{
  internal struct AviationDatasetFieldProperties
  {
    public AviationDatasetFieldProperties(string name)
    {
      Name = name;
      RetrieveType = false;
      RetrieveCodes = false;
    }

    public string Name { get; set; }
    public bool RetrieveType { get; set; }
    public bool RetrieveCodes { get; set; }
  }
}

/*
 * Value type pairing a subcircuit name with its ID string, both settable.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal struct SubcircuitNameIDPair
  {
    public SubcircuitNameIDPair(string inputName, string inputID)
    {
      Name = inputName;
      ID = inputID;
    }
    public string Name { get; set; }
    public string ID { get; set; }
  }
}

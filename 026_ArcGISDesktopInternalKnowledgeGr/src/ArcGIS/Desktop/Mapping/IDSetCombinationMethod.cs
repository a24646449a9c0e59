/*
 * Three ways to combine a set of IDs: New, Add or Subtract; New is 0 and the default.
 */
namespace ArcGIS.Desktop.Mapping
{
  public enum IDSetCombinationMethod
  {
    New,
    Add,
    Subtract,
  }
}

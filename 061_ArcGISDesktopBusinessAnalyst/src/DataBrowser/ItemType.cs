/*
 * Data browser item kinds: Variable is 0 and Profile is 1.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser
{
  internal enum ItemType
  {
    Variable,
    Profile
  }
}

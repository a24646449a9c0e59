/*
 * Search extent options; CurrentDisplay is 0, NotLimited 1, SameAsLayer 2.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.BusinessListings.ViewModels
{
  public enum SearchExtent
  {
    CurrentDisplay = 0,
    NotLimited,
    SameAsLayer
  }
}

/*
 * BusinessNameOrType is 0, so BusinessCategory is 1 and AllBusinesses 2.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.BusinessListings.Models
{
  public enum SearchType
  {
    BusinessNameOrType = 0,
    BusinessCategory,
    AllBusinesses
  }
}

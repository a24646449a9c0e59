/*
 * Content not visible is 1 and visible 2; zero names neither.
 */
namespace ArcGIS.Core.Data.UtilityNetwork {
  public enum ContainmentVisibility { ContentNotVisible = 1, ContentVisible }
}

/*
 * Editing without eventing is 1, with eventing 2; zero names neither.
 */
namespace ArcGIS.Core.Data.UtilityNetwork {
  public enum EditMode { WithoutEventing = 1, WithEventing }
}

/*
 * Container split policies 1 and 2; a zero value matches neither.
 */
namespace ArcGIS.Core.Data.UtilityNetwork {
  public enum ContainerSplitPolicy {
    DoNotSplitContent = 1,
    SplitContent,
  }
}

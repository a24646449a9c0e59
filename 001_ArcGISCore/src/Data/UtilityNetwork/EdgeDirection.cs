/*
 * Internal edge direction: none 0, along digitized 1, against 2, declared in reverse.
 */
namespace ArcGIS.Core.Data.UtilityNetwork {
  internal enum EdgeDirection {
    AgainstDigitized = 2,
    AlongDigitized = 1,
    None = 0,
  }
}

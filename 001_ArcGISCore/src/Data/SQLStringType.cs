/*
 * String kinds 1 to 3, then NationalStringPrefix at 5; no member is 4.
 */
namespace ArcGIS.Core.Data {
  public enum SQLStringType {
    InvalidCharacters = 1,
    InvalidStartingCharacters,
    Keywords,
    NationalStringPrefix = 5,
  }
}

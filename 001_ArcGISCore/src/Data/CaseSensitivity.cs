/*
 * Starts at 1, so a zero value matches neither Sensitive nor Insensitive.
 */
namespace ArcGIS.Core.Data {
  public enum CaseSensitivity {
    Sensitive = 1,
    Insensitive,
  }
}

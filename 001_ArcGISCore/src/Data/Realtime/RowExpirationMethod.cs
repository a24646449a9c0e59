/*
 * Rows expire by count (0, the default) or by age (1).
 */
namespace ArcGIS.Core.Data.Realtime {
  public enum RowExpirationMethod { MaxCount, MaxAge }
}

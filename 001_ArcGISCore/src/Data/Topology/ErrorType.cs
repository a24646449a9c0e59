/*
 * Topology error filter: errors only 0, exceptions only 1, both 2.
 */
namespace ArcGIS.Core.Data.Topology {
  public enum ErrorType { ErrorOnly, ExceptionOnly, ErrorAndException }
}

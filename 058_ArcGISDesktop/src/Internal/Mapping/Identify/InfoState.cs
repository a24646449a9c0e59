/*
 * Info window display state: Normal, Pinned, Docked or Closed.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  public enum InfoState
  {
    Normal,
    Pinned,
    Docked,
    Closed
  }
}

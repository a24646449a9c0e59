/*
 * Navigation control display states and move or resize kinds; NotAssigned (0) is the default.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  internal enum NavigationControlState
  {
    Closed,
    Simple,
    Full,
  }

  internal enum ResizeAction
  {
    NotAssigned,
    Move,
    Up,
    Down,
    Left,
    Right,
    UpLeft,
    UpRight,
    DownLeft,
    DownRight
  }
}

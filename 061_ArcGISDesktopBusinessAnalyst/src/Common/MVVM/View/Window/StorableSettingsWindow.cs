using System.Collections.Generic;
using System.Windows;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View.Window
{
  /// <summary>
  /// A dialog window that reopens where and at the size it was last closed, kept under its
  /// WindowId for the session.
  /// </summary>
  internal abstract class StorableSettingsWindow : WindowBase
  {
    private static readonly Dictionary<string, Rect> Placements = new Dictionary<string, Rect>();

    protected StorableSettingsWindow()
    {
      SourceInitialized += (sender, args) =>
      {
        if (Placements.TryGetValue(WindowId, out var placement))
        {
          WindowStartupLocation = WindowStartupLocation.Manual;
          Left = placement.Left;
          Top = placement.Top;
          Width = placement.Width;
          Height = placement.Height;
        }
      };
      Closing += (sender, args) => Placements[WindowId] = RestoreBounds;
    }

    /// <summary>
    /// Key under which the window's placement is kept.
    /// </summary>
    protected abstract string WindowId { get; }
  }
}

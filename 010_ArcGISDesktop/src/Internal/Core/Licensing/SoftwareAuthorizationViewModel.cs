using System.Windows;

namespace ArcGIS.Desktop.Internal.Core.Licensing
{
  /// <summary>
  /// The software authorization (licence configuration) dialog: its window, while it is open, owns
  /// the file dialogs that the licensing pages open; with none open they belong to the application's
  /// window.
  /// </summary>
  internal static class SoftwareAuthorizationViewModel
  {
    internal static Window _window;
  }
}

using System;

namespace ArcGIS.Desktop.Editing.Events
{
  /// <summary>
  /// An edit handed to an edit handler (the location referencing part's IEditEventHandler.HandleEdit,
  /// beside the selection it touches); no file reads more of it than that it is the edit.
  /// </summary>
  public class EditEventArgs : EventArgs
  {
  }
}

using System;
using System.Text;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing.Listeners
{
  /// <summary>
  /// The engine's calls back to the part (ServiceContracts.ILocationReferencingSync): the messages
  /// of the geoprocessing it runs for an edit, and its word to suspend or resume the module's
  /// edit listener while it writes edits itself.
  /// </summary>
  internal sealed class GPMessageListener : ServiceContracts.ILocationReferencingSync
  {
    private readonly StringBuilder _messages = new StringBuilder();

    /// <summary>Raised with the messages so far each time one arrives.</summary>
    internal event Action<string> MessagesUpdated;

    internal string Messages => _messages.ToString();

    internal void Clear() => _messages.Clear();

    public void OnEditListenerFlagChanged(bool isSuspendEditListeners)
    {
      var editListener = LocationReferencingModule.EditListener;
      if (editListener == null)
        return;
      if (isSuspendEditListeners)
        editListener.Pause();
      else
        editListener.Resume();
    }

    public void OnGPMessageUpdate(string gpMessage, bool addNewLine = true)
    {
      if (addNewLine && _messages.Length > 0)
        _messages.AppendLine();
      _messages.Append(gpMessage);
      MessagesUpdated?.Invoke(Messages);
    }
  }
}

using System;

namespace ArcGIS.Desktop.Editing
{
  public sealed partial class EditOperation
  {
    private Action _onRedone;

    /// <summary>What to do after the operation is redone from its map's undo stack (the counterpart of SetOnUndone).</summary>
    public void SetOnRedone(Action onRedone) => _onRedone = onRedone;
  }
}

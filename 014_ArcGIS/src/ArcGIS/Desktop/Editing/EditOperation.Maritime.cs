namespace ArcGIS.Desktop.Editing
{
  public sealed partial class EditOperation
  {
    // The operation that a chained operation joins: its changes are undone and redone with that one's.
    private EditOperation _chainedTo;

    /// <summary>
    /// A new operation, run on its own after this one, whose changes join this operation's entry
    /// in the undo list, so that one undo takes back both.
    /// </summary>
    public EditOperation CreateChainedOperation() => new EditOperation { Name = Name, _chainedTo = _chainedTo ?? this };
  }
}

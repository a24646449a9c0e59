namespace com.esri.tool
{
  /// <summary>
  /// Provided by the edited feature class if it wants to perform Undo Redo ops by itself.  Implement in the Feature Class.
  /// </summary>
  interface ICustomUndoRedo
  {
    /// <summary>
    /// Undo
    /// </summary>
    void Undo();
    /// <summary>
    /// Redo
    /// </summary>
    void Redo();
  }
}

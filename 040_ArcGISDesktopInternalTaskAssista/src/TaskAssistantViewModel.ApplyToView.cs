namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal partial class TaskAssistantViewModel
  {
    private bool _applyToView;

    /// <summary>Whether the designer applies a step's contents and views edits to the open map views as they are made.</summary>
    internal bool ApplyToView
    {
      get { return _applyToView; }
      set { SetProperty(ref _applyToView, value, () => ApplyToView); }
    }
  }
}

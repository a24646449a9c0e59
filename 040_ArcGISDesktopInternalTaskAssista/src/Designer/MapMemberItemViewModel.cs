using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  /// <summary>
  /// One layer row of the step contents panel: its key in the task's symbols ("Map/Layer"), which of
  /// the six settings the layer can take, and the settings the step gives it.
  /// </summary>
  internal class MapMemberItemViewModel : PropertyChangedBase
  {
    private bool _visible, _selectable, _editable, _snappable, _highlighted, _labelled;

    internal MapMemberItemViewModel(string key, string name, bool isFeatureLayer)
    {
      Key = key;
      Name = name;
      CanBeVisible = true;
      CanBeSelectable = CanBeEditable = CanBeSnappable = CanBeHighlighted = CanBeLabelled = isFeatureLayer;
    }

    public string Key { get; }
    public string Name { get; }

    public bool CanBeVisible { get; }
    public bool CanBeSelectable { get; }
    public bool CanBeEditable { get; }
    public bool CanBeSnappable { get; }
    public bool CanBeHighlighted { get; }
    public bool CanBeLabelled { get; }

    public bool IsMapMemberVisible { get { return _visible; } set { SetProperty(ref _visible, value, () => IsMapMemberVisible); } }
    public bool IsMapMemberSelectable { get { return _selectable; } set { SetProperty(ref _selectable, value, () => IsMapMemberSelectable); } }
    public bool IsMapMemberEditable { get { return _editable; } set { SetProperty(ref _editable, value, () => IsMapMemberEditable); } }
    public bool IsMapMemberSnappable { get { return _snappable; } set { SetProperty(ref _snappable, value, () => IsMapMemberSnappable); } }
    public bool IsMapMemberHighlighted { get { return _highlighted; } set { SetProperty(ref _highlighted, value, () => IsMapMemberHighlighted); } }
    public bool IsMapMemberLabelled { get { return _labelled; } set { SetProperty(ref _labelled, value, () => IsMapMemberLabelled); } }

    /// <summary>Sets the settings in the order visible, selectable, editable, snappable, selected, labelled; a null leaves that one as it is.</summary>
    internal void AssignSettings(bool? visible, bool? selectable, bool? editable, bool? snappable, bool? highlighted, bool? labelled)
    {
      if (visible != null) IsMapMemberVisible = visible.Value;
      if (selectable != null) IsMapMemberSelectable = selectable.Value;
      if (editable != null) IsMapMemberEditable = editable.Value;
      if (snappable != null) IsMapMemberSnappable = snappable.Value;
      if (highlighted != null) IsMapMemberHighlighted = highlighted.Value;
      if (labelled != null) IsMapMemberLabelled = labelled.Value;
    }
  }
}

using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  /// <summary>
  /// The designer's step views panel: the maps and layouts the step opens (its map contents) and
  /// whether the views are then centred, or centred and scaled, on the active view.
  /// </summary>
  internal class StepViewsViewModel : BaseDesignerItemViewModel
  {
    private bool _isBusy, _centerViews, _centerAndScaleViews;

    public TaskAssistantStep Step
    {
      get { return Item as TaskAssistantStep; }
    }

    public ObservableCollection<TaskAssistantMapContents> Views { get; } = new ObservableCollection<TaskAssistantMapContents>();

    public bool CenterViews
    {
      get { return _centerViews; }
      set { SetProperty(ref _centerViews, value, () => CenterViews); }
    }

    public bool CenterAndScaleViews
    {
      get { return _centerAndScaleViews; }
      set { SetProperty(ref _centerAndScaleViews, value, () => CenterAndScaleViews); }
    }

    public bool IsBusy
    {
      get { return _isBusy; }
      set { SetProperty(ref _isBusy, value, () => IsBusy); }
    }

    protected override void OnItemSet()
    {
      NotifyPropertyChanged("Step");
      if (Step != null)
        PopulateUIFromMapContents(Step.Contents);
    }

    protected override void OnItemCleanup()
    {
      Views.Clear();
    }

    /// <summary>Shows the given contents and the step's centre flags.</summary>
    internal void PopulateUIFromMapContents(ObservableCollectionEx<TaskAssistantMapContents> contents)
    {
      Views.Clear();
      foreach (TaskAssistantMapContents tac in contents)
        Views.Add(tac);
      CenterViews = Step.CenterViews;
      CenterAndScaleViews = Step.CenterAndScaleViews;
    }
  }
}

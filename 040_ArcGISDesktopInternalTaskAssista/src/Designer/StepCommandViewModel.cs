using System.ComponentModel;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  /// <summary>
  /// The editor of a step's command: the command picker (a popup) gives the step the chosen command, undoably through
  /// the designer's operation manager; the attribute set popup edits one of the attributes the step gets.
  /// </summary>
  internal class StepCommandViewModel : BaseDesignerItemViewModel
  {
    private bool _selectCommandIsOpen;
    private bool _attributeSetPopupIsOpen;
    private bool _attributeSetPopupStaysOpen;
    private SelectCommandViewModel _selectCommandControl;
    private GetAttributeSetViewModel _attributeSetControl;

    public TaskAssistantStep Step => Item as TaskAssistantStep;

    /// <summary>Whether the command picker is open; opening it makes a new picker.</summary>
    public bool SelectCommandIsOpen
    {
      get { return _selectCommandIsOpen; }
      set
      {
        if (value && _selectCommandControl == null)
        {
          SelectCommandControl = new SelectCommandViewModel();
          _selectCommandControl.PropertyChanged += SelectCommand_PropertyChanged;
        }
        SetProperty(ref _selectCommandIsOpen, value, () => SelectCommandIsOpen);
      }
    }

    public SelectCommandViewModel SelectCommandControl
    {
      get { return _selectCommandControl; }
      private set { SetProperty(ref _selectCommandControl, value, () => SelectCommandControl); }
    }

    public bool AttributeSetPopupIsOpen
    {
      get { return _attributeSetPopupIsOpen; }
      set { SetProperty(ref _attributeSetPopupIsOpen, value, () => AttributeSetPopupIsOpen); }
    }

    /// <summary>Whether the attribute set popup stays open while an attribute's editor is made in it.</summary>
    public bool AttributeSetPopupStaysOpen
    {
      get { return _attributeSetPopupStaysOpen; }
      set { SetProperty(ref _attributeSetPopupStaysOpen, value, () => AttributeSetPopupStaysOpen); }
    }

    public GetAttributeSetViewModel AttributeSetControl
    {
      get { return _attributeSetControl; }
      private set { SetProperty(ref _attributeSetControl, value, () => AttributeSetControl); }
    }

    /// <summary>The picker chose a command (OK): the step gets it, and the picker closes.</summary>
    private async void SelectCommand_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != nameof(SelectCommandViewModel.DialogResult) || _selectCommandControl?.DialogResult == null)
        return;
      var chosen = _selectCommandControl.DialogResult == true ? _selectCommandControl.SelectedCommand : null;
      SelectCommandIsOpen = false;
      if (chosen == null || Step == null)
        return;
      var origCommand = Step.Command?.Clone() as TaskAssistantCommand;
      var getAttribute = Step.GetAttribute.Clone() as TaskAssistantGetAttribute;
      await DesignerManager.OperationManager.DoAsync(new UpdateStepCommand_ActionOperation(Step, Parent, ParentTask, origCommand,
        chosen.ID, Step.Name, Step.AutoRun, Step.AutoProceed, getAttribute));
    }

    internal void CleanupSelectCommandControl()
    {
      if (_selectCommandControl != null)
        _selectCommandControl.PropertyChanged -= SelectCommand_PropertyChanged;
      SelectCommandControl = null;
      SelectCommandIsOpen = false;
    }

    internal void CleanupAttributeSetPopupControl()
    {
      AttributeSetControl = null;
      AttributeSetPopupStaysOpen = false;
    }

    /// <summary>Opens the attribute set popup with the editor of the attribute (in the step's map).</summary>
    internal void EditAttributeImpl(TaskAssistantAttribute attribute)
    {
      AttributeSetControl = new GetAttributeSetViewModel(TaskUtil.GetActiveMapFromStep(Step), attribute);
      AttributeSetPopupIsOpen = true;
    }

    protected override void OnItemSet()
    {
      NotifyPropertyChanged(() => Step);
    }

    protected override void OnItemCleanup()
    {
      CleanupSelectCommandControl();
      CleanupAttributeSetPopupControl();
    }
  }
}

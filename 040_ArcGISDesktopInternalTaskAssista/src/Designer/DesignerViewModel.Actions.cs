using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal partial class DesignerViewModel
  {
    /// <summary>
    /// Opens the editor of a step action (a new one when isCreate is set) above the designed step's editor: the
    /// copy attribute, calculate attribute and check editors; selections and the command have no editor of their own.
    /// </summary>
    internal async void EditAction(StepAction action, bool isCreate)
    {
      var stepEditor = ItemVM as BaseDesignerItemViewModel;
      BaseActionDesignerItemViewModel editor = null;
      switch (action?.ActionType)
      {
        case StepActionType.PreCopyAttribute:
        case StepActionType.ExecCopyAttribute:
        case StepActionType.PostCopyAttribute:
          editor = new StepCopyAttributeViewModel();
          break;
        case StepActionType.PreCalcAttribute:
        case StepActionType.ExecCalcAttribute:
        case StepActionType.PostCalcAttribute:
          editor = new StepCalcAttributeViewModel();
          break;
        case StepActionType.ExecQA:
        case StepActionType.PostQA:
          editor = new StepQAViewModel();
          break;
      }
      if (editor == null || stepEditor == null)
        return;
      editor.Parent = stepEditor.Parent;
      editor.ParentTask = stepEditor.ParentTask;
      editor.Item = stepEditor.Item;
      await editor.EditAction(action, isCreate);
      ActionUserControl = null;
      ActionControl = editor;
    }
  }
}

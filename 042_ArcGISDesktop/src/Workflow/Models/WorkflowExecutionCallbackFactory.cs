/*
 * Supplies the default answer to a step decision: a dropdown with one choice is answered without
 * asking, otherwise a question dialog is shown and its response returned.
 */
using System;
using System.Linq;

using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using System.Windows;

namespace ArcGIS.Desktop.Workflow.Models
{
  internal static class WorkflowExecutionCallbackFactory
  {
    public static Func<StepDecision, StepDecisionResponse> GetDefaultCallback()
    {
      return question =>
      {
        if (question.Responses.Count == 1 && question.ResponseDisplayType == StepDecisionDisplayType.Dropdown)
        {
          var response = question.Responses.First();
          return new StepDecisionResponse { ReturnCode = response.Value, Response = response.Key };
        }

        using (QuestionDialogViewModel vm = new QuestionDialogViewModel())
        {
          vm.Initialize(question);

          // Invoke runs the dialog on the UI thread and blocks until it closes, so vm.Response is
          // read only after the user is done.
          Application.Current.Dispatcher.Invoke(() =>
          {
            DialogManager.ShowDialog(vm, null, null);
          });
          // No response yields code -9999 with Response left unset.
          if (vm.Response == null)
            return new StepDecisionResponse { ReturnCode = -9999 };

          return vm.Response;
        }
      };
    }
  }
}

/*
 * COM binding for driving a native job's workflow steps. ExecuteStep and FinishSplitExecutionStep
 * fill the caller's WorkflowExecutionInfo through an [In][Out] ref, and the complete flag and the
 * bool results are pinned to VARIANT_BOOL. Vtable slots follow declaration order, so members must
 * stay in sequence.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  [ComImport]
  [Guid("29C1898D-2AF0-4373-A230-F114C5F5AC90")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface INativeWorkflowExecutionService
  {
    void ExecuteStep(int jobID, int stepID,
        [MarshalAs(UnmanagedType.VariantBool)]
        bool complete,
        [In][Out]
        ref WorkflowExecutionInfo pExecInfo);
    void FinishSplitExecutionStep(int jobID, int stepID, string[] args,
        [In][Out]
        ref WorkflowExecutionInfo pExecInfo);
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool CanCompleteCurrentStep(int jobID, int stepID);
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool CanProceedToNextStep(int jobID, int stepID);
    void SetCurrentStep(int jobID, int stepID);
    int[] GetActiveSteps(int jobID);
  }
}

/*
 * COM interface through which a native workflow run calls back to report job and workflow updates,
 * ask questions, prompt for the next step and invoke a named method in a given assembly. The ref
 * parameters are [In, Out], so whatever the implementer assigns to them is marshaled back as the
 * reply.
 */
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  [ComImport]
  [Guid("B41B731A-D480-4C73-B309-300E42BFD0A3")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface INativeWorkflowExecutionSync
  {
    void OnJobUpdated(int jobID);
    void OnAskQuestion(string strQuestion, string strResponses,
      [In, Out] ref Int32 pResponse,
      [In, Out] ref string strNote, [In, Out] ref string pResponseVal);
    void OnPromptNextStep(string strResponses, [In, Out] ref Int32 pResponse);
    string[] OnCallback(string className, string methodName, string assemblyPath, string[] args);
    string[,] OnCallback2Dim(string className, string methodName, string assemblyPath, string[] args);
    void OnWorkflowUpdated(JobInfoStruct job, object[,] currentStepInfo);
  }
}

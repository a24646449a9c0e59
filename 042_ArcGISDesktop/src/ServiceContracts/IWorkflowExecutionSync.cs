/*
 * Managed form of the native callback interface with a string job ID, where OnWorkflowUpdated
 * receives a Job model instead of a JobInfoStruct and a current-step array.
 */
using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ServiceContracts
{
  internal interface IWorkflowExecutionSync
  {
    void OnJobUpdated(string jobID);

    void OnAskQuestion(string strQuestion, string strResponses, ref int pResponse, ref string strNote, ref string pResponseVal);

    void OnPromptNextStep(string strResponses, ref int pResponse);

    string[] OnCallback(string className, string methodName, string assemblyPath, string[] args);

    string[,] OnCallback2Dim(string className, string methodName, string assemblyPath, string[] args);

    void OnWorkflowUpdated(Job job);
  }
}

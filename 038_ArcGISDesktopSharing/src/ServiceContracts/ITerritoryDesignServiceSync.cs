/*
 * Declares the callback COM interface that is passed as the progressor to SolveTerritories and
 * ValidateTerritories. Every member takes the operationID first handed over in
 * OnOperationStarting. IsCanceled gives its answer through an out bool, and OnOperationStarting
 * returns JSON through clientFeedbackJSON.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComImport, Guid("435B2A45-30EE-4C50-9BE7-E0EBE2D55B68"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface ITerritoryDesignServiceSync
    {
        void OnOperationStarting(string operation, int operationID, string solutionPath,
            int terrLevelID, string operationJSON, [Out] out string clientFeedbackJSON);

        void OnMessageAdded(int operationID, string message, int errCode, int messageType);

        void OnProgressSetup(int operationID, int minPos, int maxPos, int step, bool show);

        void OnProgressMessage(int operationID, string message);

        void OnProgressPos(int operationID, int pos);

        void OnStateChanged(int operationID, string stateJSON);

        void IsCanceled(int operationID, out bool isCanceled);

        void OnOperationFinished(int operationID, bool isSucceeded, bool isCanceled, string resultJSON);
    }

}

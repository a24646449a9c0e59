/*
 * Declares three IUnknown-based COM callback interfaces, each pinned to a fixed GUID, through
 * which rule runs and workspace checks report back: one carries progress percentages, one carries
 * a rule execution's start, completion, cancellation or error, and one says whether a reviewer
 * workspace validated.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

#pragma warning disable CS1591

namespace ServiceContracts
{
    [ComImport]
    [Guid("0D0E89CC-D783-40C7-80BD-01B688282AC9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    interface IRulesProgressCallback
    {
        void OnProgressChanged(RunRulesProgressInfo runRulesProgressInfo);
    }

    [ComImport]
    [Guid("F7912077-9C58-4FF5-9E19-5C4CFA6B10F5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    interface IRulesExecutionCallback
    {
        void OnExecutionStarted(RuleExecutionInfo ruleExecutionInfo);

        void OnExecutionCompleted(RuleExecutionInfo ruleExecutionInfo);

        void OnExecutionCancelled(RuleExecutionInfo ruleExecutionInfo);

        void OnError(RuleExecutionInfo ruleExecutionInfo);
    }

    [ComImport]
    [Guid("AF64C8E6-7A39-4434-84B5-8624CB0B518D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    interface IReviewerWorkspaceSync
    {
        /// <summary>
        /// The bool is marshalled as a VARIANT_BOOL (-1 for true, 0 for false), and the two strings
        /// travel as BSTRs, the default for COM interface methods.
        /// </summary>
        void OnReviewerWorkspaceValidated([MarshalAs(UnmanagedType.VariantBool)] bool blnIsValid, string strWorkspaceConnectionFilePath, string strValidationErrorMessage);
    }
}

#pragma warning restore CS1591

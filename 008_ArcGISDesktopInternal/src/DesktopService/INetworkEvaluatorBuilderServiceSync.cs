/*
 * Callback the managed side passes to ValidateScriptEvaluator so native code can report the
 * outcome in one call. The report holds validity, error text and line, and the schema names found
 * in the return statement and the code block, each with a primary count.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("25B1D68B-6759-400B-88C8-73119AD64329")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface INetworkEvaluatorBuilderServiceSync
	{
		void OnValidateScriptEvaluator([MarshalAs(UnmanagedType.I1)] bool isValid, [MarshalAs(UnmanagedType.I1)] bool hasErrorFromCodeBlock,
			[MarshalAs(UnmanagedType.BStr)] string errorMessage, int errorLineNumber, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] foundSchemaNamesFromReturnStatementCode,
			int primaryFoundSchemaNameCountFromReturnStatementCode, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] foundSchemaNamesFromCodeBlock,
			int primaryFoundSchemaNameCountFromCodeBlock);
	}
}

/*
 * COM service that validates a script evaluator described by a property set and reports the
 * details through the sync callback. It also returns a string for a script file path.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("8C5D4A4A-DF07-4DB4-AA21-94AD384448D9")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface INetworkEvaluatorBuilderService
	{
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool ValidateScriptEvaluator(INetworkEvaluatorBuilderServiceSync sync, INativePropertySet nativePropertySet);

		string LoadScriptEvaluatorFromFile(string filePath);
	}
}

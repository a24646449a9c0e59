/*
 * Get/set COM record for one attribute assignment, holding attribute, source and field names plus
 * an evaluator flag.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("F623E797-6DE9-4D5D-B716-51D84FCEBD6A")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IUNAssignmentInterop
	{
		string GetAttributeName();
		void SetAttributeName(string attributeName);

		string GetSourceName();
		void SetSourceName(string sourceName);

		/// <summary>
		/// The evaluator flag travels as a BSTR string rather than a bool.
		/// </summary>
		string GetIsFieldEvaluator();
		void SetisFieldEvaluator(string isFieldEvaluator);

		string GetFieldName();
		void SetFieldName(string fieldName);
	}
}

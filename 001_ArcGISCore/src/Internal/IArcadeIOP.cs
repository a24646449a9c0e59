/*
 * Declares the COM interface that drives an Arcade script engine through native handles. A caller
 * gets an engine handle from CreateScriptEngineHandle and passes it, with expression XML and a
 * profile, to Init and the other engine methods. Evaluate returns a result handle, which
 * GetResult, CastTo and IsEqual take. The timestamp, offset, time and date getters read values
 * from an Arcade handle as numbers.
 */
using ArcGIS.Core.Arcade;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// IOP interface for IArcade
  /// </summary>
  [ComImport()]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("9AEC7CE8-2219-4603-829D-6B6AA80A372A")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IArcadeIOP
  {
		IntPtr CreateScriptEngineHandle();

		void Init(IntPtr scriptEngineHandle, String expressionInfoXml, ArcadeProfile profile);

		String GetRequiredVersion(IntPtr scriptEngineHandle, String expressionInfoXml, ArcadeProfile profile);
		String GetVersion(IntPtr scriptEngineHandle);

    void AddProfileVariable(IntPtr scriptEngineHandle, String variableName, Object variableValue);
    
		IntPtr Evaluate(IntPtr scriptEngineHandle, ExpressionReturnType expressionReturnType);

		/// <summary>
		/// The return attribute marshals a SAFEARRAY of BSTR into a string array.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] GetFields(IntPtr scriptEngineHandle, string profileVariableName, IntPtr tableHandle);

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] GetProfileVariablesUsed(IntPtr scriptEngineHandle);

    /// <summary>
    /// The error text and an int come back through out parameters.
    /// </summary>
    void GetError(IntPtr scriptEngineHandle, out string errorMessage, out int lineNumber);

    Object GetResult(IntPtr resultHandlet);

		Object CastTo(IntPtr resultHandle, ExpressionReturnType expressionReturnType);

		/// <summary>
		/// The native VARIANT_BOOL result is marshaled to a .NET bool.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsEqual(IntPtr resultHandleA, IntPtr resultHandleB);

    IArcadePropertySet CreatePropertySet();

    double GetTimestamp(IntPtr arcadeHandle);
    short GetTimestampOffsetHours(IntPtr arcadeHandle);
    short GetTimestampOffsetMinutes(IntPtr arcadeHandle);
    double GetTimeOnly(IntPtr arcadeHandle);
    double GetDateOnly(IntPtr arcadeHandle);
	}
}

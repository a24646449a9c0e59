/*
 * Exposes the properties of a native attribute rule to managed code through a COM interface in
 * which every method takes the rule's handle as an IntPtr and returns one property. The interface
 * is ComImport and InterfaceIsIUnknown, so the runtime binds each method to a vtable slot by its
 * position. Reordering, inserting or removing members would call the wrong native function.
 * Without PreserveSig, a failing HRESULT is thrown as a COMException, and the declared return type
 * is the native out-value.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.Data;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("5AC7A99C-DA99-474E-967C-2932528DFA57")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IAttributeRuleIOP
  {
    string AttributeRule_GetName(IntPtr attributeRuleHandle);

    ArcGIS.Core.Data.AttributeRuleType AttributeRule_GetAttributeRuleType(IntPtr attributeRuleHandle);

    int AttributeRule_GetEvaluationOrder(IntPtr attributeRuleHandle);

    string AttributeRule_GetFieldName(IntPtr attributeRuleHandle);

    int AttributeRule_GetSubtypeCode(IntPtr attributeRuleHandle);

    string AttributeRule_GetDescription(IntPtr attributeRuleHandle);

    int AttributeRule_GetErrorNumber(IntPtr attributeRuleHandle);

    string AttributeRule_GetErrorMessage(IntPtr attributeRuleHandle);

    bool AttributeRule_GetUserEditable(IntPtr attributeRuleHandle);

    string AttributeRule_GetScriptExpression(IntPtr attributeRuleHandle);

    /// <summary>
    /// Returns the three triggering events as separate out flags from one native call, so a caller
    /// reads insert, update and delete support together.
    /// </summary>
    void AttributeRule_GetTriggeringEvents(IntPtr attributeRuleHandle, out bool insertSupported, out bool updateSupported, out bool deleteSupported);
    
    bool AttributeRule_GetIsBatch(IntPtr attributeRuleHandle);

    bool AttributeRule_GetIsEnabled(IntPtr attributeRuleHandle);

    bool AttributeRule_GetExcludeFromClientEvaluation(IntPtr attributeRuleHandle);

    int AttributeRule_GetSeverity(IntPtr attributeRuleHandle);

    string AttributeRule_GetTags(IntPtr attributeRuleHandle);

    /// <summary>
    /// Returns the creation time as object, which is marshaled as a VARIANT, so the caller has to
    /// check or convert its runtime type.
    /// </summary>
    object AttributeRule_GetCreationTime(IntPtr attributeRuleHandle);

    bool AttributeRule_GetReferencesExternalService(IntPtr attributeRuleHandle);

    void AttributeRule_GetCheckParameters(IntPtr attributeRuleHandle, out string[] keys, out object[] values);

    GeodatabaseVersion AttributeRule_GetRequiredGeodatabaseVersion(IntPtr attributeRuleHandle);

    string AttributeRule_GetMinimumArcadeVersion(IntPtr attributeRulehandle);
  }
}

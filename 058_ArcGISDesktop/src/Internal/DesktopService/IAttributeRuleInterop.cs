namespace ArcGIS.Desktop.Internal.DesktopService
{
  using global::ArcGIS.Desktop.Internal.Mapping;
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using ArcGIS.Core.Internal.Data;
  using AttributeRuleType = ArcGIS.Core.Data.AttributeRuleType;

  #region Automatically generated. Do NOT edit - refer to header.nref 

  [ComImport, Guid("EF650792-54EC-49F1-A267-31DBBEBEBABB"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IAttributeRuleInterop
  {
    AttributeRuleType GetAttributeRuleType();
    void SetAttributeRuleType(AttributeRuleType AttributeRuleType);
    long GetCategory();
    void SetCategory(long category);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDescription();
    void SetDescription([MarshalAs(UnmanagedType.BStr), In] string description);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetErrorMessage();
    void SetErrorMessage([MarshalAs(UnmanagedType.BStr), In] string errorMessage);
    long GetErrorNumber();
    void SetErrorNumber(long errorNumber);
    long GetEvaluationOrder();
    void SetEvaluationOrder(long evaluationOrder);
    bool GetExcludeFromClientEvaluation();
    void SetExcludeFromClientEvaluation([MarshalAs(UnmanagedType.VariantBool), In] bool excludeFromClientEvaluation);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetFieldName();
    void SetFieldName([MarshalAs(UnmanagedType.BStr), In] string fieldName);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetHelpString();
    void SetHelpString([MarshalAs(UnmanagedType.BStr), In] string helpString);
    long GetID();
    void SetID(long id);
    bool GetIsEnabled();
    void SetIsEnabled([MarshalAs(UnmanagedType.VariantBool), In] bool isEnabled);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetName();
    void SetName([MarshalAs(UnmanagedType.BStr), In] string name);
    bool GetReferencesExternalService();
    void SetReferencesExternalService([MarshalAs(UnmanagedType.VariantBool), In] bool referencesExternalService);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetScriptExpression();
    void SetScriptExpression([MarshalAs(UnmanagedType.BStr), In] string scriptExpression);
    int GetSubtypeCode();
    void SetSubtypeCode(int subtypeCode);
    bool GetInsertTriggered();
    void SetInsertTriggered([MarshalAs(UnmanagedType.VariantBool), In] bool insertTriggered);
    bool GetUpdateTriggered();
    void SetUpdateTriggered([MarshalAs(UnmanagedType.VariantBool), In] bool updateTriggered);
    bool GetDeleteTriggered();
    void SetDeleteTriggered([MarshalAs(UnmanagedType.VariantBool), In] bool deleteTriggered);
    RuleType GetType();
    void SetType(RuleType ruleType);
    bool GetUserEditable();
    void SetUserEditable([MarshalAs(UnmanagedType.VariantBool), In] bool userEditable);
    bool GetBatch();
    void SetBatch([In, MarshalAs(UnmanagedType.VariantBool)] bool userBatch);
    INativePropertySet GetCheckParameters();
    void SetCheckParameters(INativePropertySet CheckParameters);
    int GetSeverity();
    void SetSeverity(int severity);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTags();
    void SetTags([MarshalAs(UnmanagedType.BStr), In] string tags);
    int GetRevRuleType();
    void SetRevRuleType(int reviewerRuleType);
    int GetAttributeRuleCategory();
    void SetAttributeRuleCategory(int attributeRuleCategory);
    GeodatabaseVersion GetRequiredGeodatabaseVersion();
    void SetRequiredGeodatabaseVersion(GeodatabaseVersion attributeRuleCategory);
    string[] GetTriggeringFields();
    void SetTriggeringFields(string[] triggeringFields);
    int[] GetSubtypeCodes();
    void SetSubtypeCodes(int[] subtypeCodes);
  }
  #endregion
}

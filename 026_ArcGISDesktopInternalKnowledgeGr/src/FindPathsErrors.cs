using ArcGIS.Core.Internal.CIM;
using System.Runtime.InteropServices;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Structure with errors found with Find Paths configuration
  /// </summary>
  [StructLayout(LayoutKind.Sequential), ComVisible(true)]
  public struct FindPathsErrors
  {
    #region Values
    /// <summary>
    /// If the configuration would cause a stack overflow.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string configurationTooComplexErrorMessage;

    /// <summary>
    /// If the property filter had syntax error
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string propertyFilterSyntaxErrorMessage;

    /// <summary>
    /// When true describes a Event Data error
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool hasEventDataError;

    /// <summary>
    /// The type of error found.
    /// </summary>
    public int eventDataErrorType;

    /// <summary>
    /// The OID of the edge or node found related with the error.
    /// </summary>
    [MarshalAs(UnmanagedType.Struct)]
    public object eventDataErrorInstanceUID;

    /// <summary>
    /// The type or (data source) name of the edge or node found related with the error.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string eventDataErrorInstanceNamedType;

    /// <summary>
    /// Whether the error-containing instance is edge (true) or node (false).
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool eventDataErrorInstanceIsRelationship;
    #endregion
  }
}

using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Diagram information.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal struct DiagramInfo
  {
    /// <summary>
    /// is Stored.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public Boolean isStored;
    
    /// <summary>
    /// is System.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public Boolean isSystem;
    
    /// <summary>
    /// is Historical.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public Boolean isHistorical;
    
    /// <summary>
    /// can Store.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public Boolean canStore;
    
    /// <summary>
    /// can Extend.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public Boolean canExtend;
    
    /// <summary>
    /// access.
    /// </summary>
    public Int32 access;
    
    /// <summary>
    /// junction count.
    /// </summary>
    public Int32 junctionCount;
    
    /// <summary>
    /// edge count.
    /// </summary>
    public Int32 edgeCount;
    
    /// <summary>
    /// container count.
    /// </summary>
    public Int32 containerCount;
    
    /// <summary>
    /// aggregation count.
    /// </summary>
    public Int32 aggregationCount;
    
    /// <summary>
    /// container margin.
    /// </summary>
    public Double containerMargin;
    
    /// <summary>
    /// reflexive Edge Radius.
    /// </summary>
    public Double reflexiveEdgeRadius;
    
    /// <summary>
    /// tag.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String tag;
    
    /// <summary>
    /// creator.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String creator;
    
    /// <summary>
    /// creation Date.
    /// </summary>
    public DateTime creationDate;

    /// <summary>
    /// last Update By.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String lastUpdateBy;

    /// <summary>
    /// last Update Date.
    /// </summary>
    public DateTime lastUpdateDate; 

    /// <summary>
    /// Diagram Extent Handle.
    /// </summary>
    public IntPtr diagramExtentHandle;

    /// <summary>
    /// Network Extent Handle.
    /// </summary>
    public IntPtr networkExtentHandle; 
  }
}

using ArcGIS.Core.Data.NetworkDiagrams;
using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// Represents metadata associated with a specific <see cref="NetworkDiagram"/>.
  /// </summary>
  /// <remarks>Use the <see cref="NetworkDiagram.GetInfo"/> method to get an existing instance of a <see cref="NetworkDiagramInfo"/> object.</remarks>
  /// <example>
  ///   <para>The following code example gets metadata associated with an existing network diagram.</para>
  ///   <code lang="C#"><![CDATA[
  /// private void GetNetworkDiagramInfo()
  /// {
  ///   // 'utilityNetwork' is an instance of a UtilityNetwork object.
  ///
  ///   // This workflow assumes that the 'Comms' system diagram already exists in the geodatabase.
  ///   NetworkDiagram diagram = utilityNetwork.GetDiagramManager().GetNetworkDiagram("Comms");
  ///   
  ///   // Get an immutable copy of the metadata associated with a network diagram.
  ///   NetworkDiagramInfo diagramInfo = diagram.GetInfo();
  ///                                
  ///   // Check the diagram access type.
  ///   if (diagramInfo.Access == NetworkDiagramAccessType.Public)
  ///   {
  ///     //This is a public diagram. 
  ///   }
  ///
  ///   // Check if the diagram was stored in the geodatabase. One workflow that this call
  ///   // can be used for is to check if the diagram image can be added to the map.
  ///   if (diagramInfo.CanExtend && diagramInfo.IsStored)
  ///   {
  ///     // Add the stored diagram image to the map.
  ///   }
  ///   else
  ///   {
  ///     // Show a dialog that informs the user that the diagram cannot be added to the map.
  ///   }
  ///   
  ///   // Other metadata information can be used for diagram browsing or location zoomout.
  ///   Envelope diagramExtent = diagramInfo.DiagramExtent;
  ///   Envelope networkExtent = diagramInfo.NetworkExtent;
  /// }
  /// ]]></code>
  /// </example>
  public sealed class NetworkDiagramInfo
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _isStored;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _isSystem;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _canStore;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _canExtend;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private NetworkDiagramAccessType _access;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _tag;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _containerMargin;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _creator;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _lastUpdateBy;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private DateTime _creationDate;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private DateTime _lastUpdateDate;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Geometry.Geometry _diagramExtent;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Geometry.Geometry _networkExtent;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _isHistorical;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _junctionCount;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _edgeCount;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _containerCount;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _aggregationCount;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal NetworkDiagramInfo(ArcGIS.Core.Internal.DiagramInfo diagramInfo)
    {
      // Copies every value out of the native struct at construction, so this object is a snapshot
      // and does not follow later changes to the diagram.
      _isStored = diagramInfo.isStored;
      _isSystem = diagramInfo.isSystem;
      _isHistorical = diagramInfo.isHistorical;
      _canStore = diagramInfo.canStore;
      _canExtend = diagramInfo.canExtend;
      _junctionCount = diagramInfo.junctionCount;
      _edgeCount = diagramInfo.edgeCount;
      _containerCount = diagramInfo.containerCount;
      _aggregationCount = diagramInfo.aggregationCount;
      // Cast straight to the enum with no range check, so an unknown native value passes through
      // as an unnamed enum value.
      _access = (NetworkDiagramAccessType)diagramInfo.access;
      _tag = diagramInfo.tag;
      _containerMargin = diagramInfo.containerMargin;
      _creator = diagramInfo.creator;
      _creationDate = diagramInfo.creationDate;
      _lastUpdateBy = diagramInfo.lastUpdateBy;
      _lastUpdateDate = diagramInfo.lastUpdateDate;
      // A zero handle means the extent is missing, and the property then returns null.
      _diagramExtent = (diagramInfo.diagramExtentHandle == IntPtr.Zero)
                ? null
                : Interop.CreateGeometryWrapperOnHandle(diagramInfo.diagramExtentHandle, false);
      _networkExtent = (diagramInfo.networkExtentHandle == IntPtr.Zero)
                ? null
                  : Interop.CreateGeometryWrapperOnHandle(diagramInfo.networkExtentHandle, false);
    }

    /// <summary>
    /// Gets whether the diagram image type is stored in the geodatabase.
    /// </summary>
    public bool IsStored
    {
      get { return _isStored; }
    }

    /// <summary>
    /// Gets whether the diagram image type is system.
    /// </summary>
    public bool IsSystem
    {
      get { return _isSystem; }
    }
    
    /// <summary>
    /// Gets whether the diagram image type is historical.
    /// </summary>
    public bool IsHistorical
    {
      get { return _isHistorical; }
    }

    /// <summary>
    /// Gets whether the diagram image can be stored in the geodatabase.
    /// </summary>
    public bool CanStore
    {
      get { return _canStore; }
    }

    /// <summary>
    /// Gets whether the diagram image can be added to a map to visualize the network topology.
    /// </summary>
    public bool CanExtend
    {
      get { return _canExtend; }
    }

    /// <summary>
    /// Gets the diagram's access type.
    /// </summary>
    public NetworkDiagramAccessType Access
    {
      get { return _access; }
    }

    /// <summary>
    /// Gets the total number of junction elements in the diagram.
    /// </summary>
    public int JunctionCount
    {
      get { return _junctionCount; }
    }

    /// <summary>
    /// Gets the total number of edge elements in the diagram.
    /// </summary>
    public int EdgeCount
    {
      get { return _edgeCount; }
    }

    /// <summary>
    /// Gets the total number of container elements (only non-overlapping user-created container elements) in the diagram.
    /// </summary>
    public int ContainerCount
    {
      get { return _containerCount; }
    }

    /// <summary>
    /// Gets the total number of aggregated features/objects in the diagram.
    /// </summary>
    public int AggregationCount
    {
      get { return _aggregationCount; }
    }

    /// <summary>
    /// Gets the diagram's description. This can be an XML string in the syntax defined by your application.
    /// </summary>
    public string Tag
    {
      get { return _tag; }
    }

    /// <summary>
    /// Gets the margin between the diagram's extent and the bounding box of the extent of the containers.
    /// </summary>
    public double ContainerMargin
    {
      get { return _containerMargin; }
    }

    /// <summary>
    /// Gets the name of the user who created the image.
    /// </summary>
    public string Creator
    {
      get { return _creator; }
    }

    /// <summary>
    /// Gets the date when the image was created.
    /// </summary>
    public DateTime CreationDate
    {
      get { return _creationDate; }
    }

    /// <summary>
    /// Gets the name of the user who performed the last update on the diagram image.
    /// </summary>
    public string LastUpdateBy
    {
      get { return _lastUpdateBy; }
    }

    /// <summary>
    /// Gets the date when the last update to the image was performed.
    /// </summary>
    public DateTime LastUpdateDate
    {
      get { return _lastUpdateDate; }
    }

    /// <summary>
    /// Gets the diagram's extent.
    /// </summary>
    public Envelope DiagramExtent
    {
      // Returns null either when the extent is missing or when the wrapped geometry is not an
      // Envelope.
      get { return _diagramExtent as Envelope; }
    }

    /// <summary>
    /// Gets the network's extent.
    /// </summary>
    public Envelope NetworkExtent
    {
      // Same rule as DiagramExtent: null when the handle was zero or the geometry is not an
      // Envelope.
      get { return _networkExtent as Envelope; }
    }
 }
}

using System;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>
  /// A feature on one side of a utility network association, with the association itself (type, record, ends, terminals, units); the fields follow the columns of the service's association arrays, as the module reads them.
  /// </summary>
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct AssociatedMapFeature
  {
    public int layerID;
    public long OID;
    public Guid globalID;
    public int subtype;
    public int networkSourceID;
    public bool isVisible;
    [MarshalAs(UnmanagedType.BStr)] public string displayName;
    public int terminalID;
    [MarshalAs(UnmanagedType.BStr)] public string tableName;
    public bool isContent;
    public int assetType;
    public Guid associationRecordID;
    public double viewScale;
    public bool isContainerType;
    public int associationType;
    public Guid toGlobalID;
    public Guid fromGlobalID;
    public double percentAlong;
    public int fromTerminalID;
    public int toTerminalID;
    public bool isJunction;
    public bool isDirty;
    public long errorCode;
    [MarshalAs(UnmanagedType.BStr)] public string errorMessage;
    public int fromNetworkSourceID;
    public int toNetworkSourceID;
    public int firstUnit;
    public int lastUnit;
    public int fromFirstUnit;
    public int fromLastUnit;
    public int toFirstUnit;
    public int toLastUnit;
    public int nextUnit;
    public bool isTelco;
    public bool isJO;
    public bool isEO;
    public bool isJunctionUnitContainer;
    public bool isEdgeUnitContainer;
    public int recordType;
    public bool isConnectorJunction;
    public bool isUnitIdentifiable;
  }

  /// <summary>
  /// A device feature with its terminals, as the service's device arrays give it (the columns in field order).
  /// </summary>
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct DeviceMapFeature
  {
    public int layerID;
    [MarshalAs(UnmanagedType.BStr)] public string layerName;
    public int sourceID;
    public int subtype;
    public int assetType;
    public Guid globalID;
    public long OID;
    [MarshalAs(UnmanagedType.BStr)] public string displayName;
    public bool isConnectedToFromPoint;
    public string[] terminalNames;
    public int[] terminalIDs;
    public short[] terminalValidFlags;
    public bool isValid;
  }

  /// <summary>
  /// A subnetwork controller feature: its layer, feature, terminal, tier and subnetwork, as the service's controller arrays give it.
  /// </summary>
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  [StructLayout(LayoutKind.Sequential)]
  internal class ControllerMapFeature
  {
    public int layerID;
    [MarshalAs(UnmanagedType.BStr)] public string layerName;
    [MarshalAs(UnmanagedType.BStr)] public string displayName;
    public long OID;
    public Guid globalID;
    [MarshalAs(UnmanagedType.BStr)] public string tableName;
    public int sourceID;
    public int subtype;
    public int assetType;
    public int terminalID;
    [MarshalAs(UnmanagedType.BStr)] public string tierName;
    [MarshalAs(UnmanagedType.BStr)] public string subnetworkControllerName;
    [MarshalAs(UnmanagedType.BStr)] public string subnetworkName;
    [MarshalAs(UnmanagedType.BStr)] public string description;
    [MarshalAs(UnmanagedType.BStr)] public string notes;
    // The controller as a network source: its source id and type, controller type and the
    // terminal configurations it controls.
    public int controllerSourceID;
    public int sourceType;
    public int controllerType;
    public ControllerTerminalConfiguration[] terminalConfigurations;

    /// <summary>The controller's name, its display name.</summary>
    public string Name => displayName;
  }

  /// <summary>One terminal that a controller controls: the feature's object id, the terminal and the controller's source.</summary>
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct ControllerTerminalConfiguration
  {
    public int oid;
    public int terminalID;
    public int controllerSourceID;
  }

  /// <summary>A network source's name and id, as a source delete names the source.</summary>
  internal sealed class NetworkSourceCIM
  {
    public string Name { get; set; }
    public int ID { get; set; }
  }

  /// <summary>The network source a source delete passes to the service.</summary>
  [ComVisible(true)]
  internal sealed class NetworkSourceMapFeature
  {
    public NetworkSourceMapFeature(NetworkSourceCIM source)
    {
      Name = source.Name;
      ID = source.ID;
    }

    public string Name { get; }
    public int ID { get; }
  }
}

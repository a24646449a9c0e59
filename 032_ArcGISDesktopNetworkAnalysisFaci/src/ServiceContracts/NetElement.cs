using System;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>
  /// One network element as the native service takes it: the IDs that locate its row and its
  /// place in the network. Field order and types give the native record layout.
  /// </summary>
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct NetElement
  {
    public Guid elementGuid;
    public long eid;
    public int sourceID;
    public int classID;
    public int subtypeCode;
    public long oid;
    public ElementType elementType;

    /// <summary>
    /// With initialize set, every ID starts unknown (-1) and the type none, as an element that is
    /// not found yet; else all fields are zero.
    /// </summary>
    public NetElement(bool initialize)
    {
      elementGuid = Guid.Empty;
      eid = oid = initialize ? -1 : 0;
      sourceID = classID = subtypeCode = initialize ? -1 : 0;
      elementType = ElementType.esriETNone;
    }
  }
}

/*
 * Value type holding a dataset's geometry type and capability flags (SDE, global IDs, editor
 * tracking, validation error tables, M and Z values), all filled in by a single constructor.
 */
using System.Security.Principal;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DataReviewer.Exceptions;
using ArcGIS.Desktop.DataReviewer.Models;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
  internal struct DataValidationProperties
  {
    /// <summary>
    /// The call to this() zero-initializes every property first, so any property without a
    /// parameter, such as WorkspaceFactory, keeps its default value.
    /// </summary>
    public DataValidationProperties(mitaDorType geomType, bool isSDE, bool hasGlobalId, bool editorTrackingEnabled, bool hasValidationErrorTables, bool hasM, bool hasZ)
      : this()
    {
      this.GeomType = geomType;
      this.IsSDE = isSDE;
      this.HasGlobalID = hasGlobalId;
      this.EditorTrackingEnabled = editorTrackingEnabled;
      this.HasValidationErrorTables = hasValidationErrorTables;
      this.HasM = hasM;
      this.HasZ = hasZ;
    }

    public mitaDorType GeomType { get; private set; }

    /// <summary>
    /// Because this is a struct, setting these internally settable flags changes only the copy
    /// being modified, not any copy stored elsewhere.
    /// </summary>
    public bool HasGlobalID { get; internal set; }

    public bool EditorTrackingEnabled { get; internal set; }

    public WorkspaceFactory WorkspaceFactory { get; private set; }

    public bool HasValidationErrorTables { get; private set; }

    public bool HasM { get; internal set; }

    public bool HasZ { get; internal set; }

    public bool IsSDE { get; private set; }
  }
}

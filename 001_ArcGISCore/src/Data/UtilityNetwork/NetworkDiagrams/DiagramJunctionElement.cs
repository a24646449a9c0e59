/*
 * Defines the junction form of a diagram element, which carries point geometry and a rotation
 * value, and an internal enumerator that reads junctions from a native handle one per Next call.
 * Next runs ValidateCall and then asks the native layer for the next junction. That call fills the
 * shared identity fields and the rotation, and returns a geometry handle. A zero handle ends the
 * enumeration. Rotation is the only settable property in this file.
 */
using ArcGIS.Core.Data.Exceptions;
using System;
using System.ComponentModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.UtilityNetwork.NetworkDiagrams
{
  /// <summary>
  /// Represents a definition with information about a junction element in a diagram image.
  /// </summary>
  /// <remarks>Use the <see cref="NetworkDiagram.GetDiagramElements(ArcGIS.Core.Geometry.Envelope)"/> method to get diagram elements in the diagram image.</remarks>
  public sealed class DiagramJunctionElement : DiagramElement
  {
    #region private members
    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _rotation;
    #endregion private members

    #region constructors
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramJunctionElement(int ID, int containerID, long objectID, Guid globalID, int assClassID, Guid assGlobalID, IntPtr geometryHandle, double rotation) :
        base(ID, containerID, objectID, globalID, assClassID, assGlobalID, geometryHandle)
    {
      // Rotation is stored as the native layer reported it, without conversion.
      _rotation = rotation;
    }
    #endregion constructors 

    #region public properties
    /// <summary>
    /// Gets the <see cref="ArcGIS.Core.Geometry.GeometryType">GeometryType</see> of this element.
    /// </summary>
    protected override GeometryType GeometryType
    {
      get
      {
        // Every junction reports Point whatever geometry handle it was built from.
        return GeometryType.Point;
      }
    }

    /// <summary>
    /// Gets or sets the junction's rotation.
    /// </summary>
    public double Rotation 
    {
      get
      {
        return _rotation;
      }
      set
      {
        // The setter writes only this object's field; nothing in this class passes the new value
        // back to the native diagram.
        _rotation = value;
      }
    }
    #endregion public properties
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  /// <exclude/>
  internal class DiagramJunctionElementEnum : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    #region Constructors
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramJunctionElementEnum(IntPtr datasetHandle)
    {
      // A zero handle is refused before Attach is called.
      if (datasetHandle == IntPtr.Zero)
        throw new ArgumentNullException("datasetHandle");

      this.Attach(datasetHandle);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramJunctionElementEnum()
    {
    }

    #endregion Constructors

    internal DiagramJunctionElement Next()
    {
      ValidateCall();
      try
      {
        long associatedObjectID;
        double rotation;
        Guid globalID, associatedGlobalID;
        int ID, containerID, associatedSourceID;
        // The call has the same shape as the edge enumerator's, with rotation as its last out
        // value in place of the endpoint IDs.
        IntPtr geometryHandle = Interop.DiagramJunctionElementEnum.DiagramJunctionElementEnum_Next(
              this.Handle, out ID, out containerID, out associatedObjectID, out globalID, out associatedSourceID, out associatedGlobalID, out rotation);

        // A zero geometry handle marks the end; the other out values are ignored then.
        if (geometryHandle == IntPtr.Zero) // No more elements
          return null;

        return new DiagramJunctionElement(ID, containerID, associatedObjectID, globalID, associatedSourceID, associatedGlobalID, geometryHandle, rotation);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        // COM errors from the native call are rethrown as translated geodatabase exceptions.
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}

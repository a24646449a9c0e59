using ArcGIS.Core.Data.Exceptions;
using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.UtilityNetwork.NetworkDiagrams
{
  /// <summary>
  /// Represents a definition with information about a container (collection of overlapping container elements that have the same association with a network feature) in a diagram image. 
  /// </summary>
  /// <remarks>Use the <see cref="NetworkDiagram.GetDiagramElements(ArcGIS.Core.Geometry.Envelope)"/> method to get diagram elements in the diagram image. Container elements having the same source ID and object ID are part of the same container.</remarks>
  public sealed class DiagramContainerElement : DiagramElement
  {
    #region constructors
    /// <summary>
    /// The geometry handle is handed to the base class along with the IDs.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramContainerElement(int ID, int containerID, long objectID, Guid globalID, int assClassID, Guid assGlobalID, IntPtr geometryHandle) :
        base(ID, containerID, objectID, globalID, assClassID, assGlobalID, geometryHandle)
    {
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
        // A container always reports polygon geometry, whatever the handle holds.
        return GeometryType.Polygon;
      }
    }
    #endregion public properties
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  /// <exclude/>
  internal class DiagramContainerElementEnum : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    #region Constructors
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramContainerElementEnum(IntPtr datasetHandle)
    {
      if (datasetHandle == IntPtr.Zero)
        throw new ArgumentNullException("datasetHandle");

      this.Attach(datasetHandle);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramContainerElementEnum()
    {
    }

    #endregion Constructors

    internal DiagramContainerElement Next()
    {
      ValidateCall();
      try
      {
        long associatedObjectID;
        Guid globalID, associatedGlobalID;
        int ID, containerID, associatedSourceID;
        IntPtr geometryHandle = Interop.DiagramContainerElementEnum.DiagramContainerElementEnum_Next(
              this.Handle, out ID, out containerID, out associatedObjectID, out globalID, out associatedSourceID, out associatedGlobalID);

        // End of the sequence is signalled only by a zero geometry handle. The out values read
        // with it are ignored.
        if (geometryHandle == IntPtr.Zero) // No more elements
          return null;

        return new DiagramContainerElement(ID, containerID, associatedObjectID, globalID, associatedSourceID, associatedGlobalID, geometryHandle);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}

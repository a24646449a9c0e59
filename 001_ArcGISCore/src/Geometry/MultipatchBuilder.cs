using ArcGIS.Core.Geometry.Exceptions;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// <para> A <see cref="MultipatchBuilder"/> instance which can be used to build Valid <see cref="Multipatch"/> instances. <see cref="MultipatchBuilder"/> instances are used for constructing or editing <see cref="Multipatch"/> geometries. Like all <see cref="GeometryBuilder{T}"/> objects, the <see cref="MultipatchBuilder"/> class has the methods <see cref="MultipatchBuilder.ToGeometry()"/> and <see cref="GeometryBuilder{Multipatch}.ModifyFlags"/>. The call to <see cref="MultipatchBuilder.ToGeometry()"/> returns an immutable <see cref="Multipatch"/> instance. A <see cref="Multipatch"/> should be planar and should consist of rings with the following property. The set of rings formed should bound a volume. No pair of one of the planar faces should overlap or intersect each other. A Multipatch is made up of faces and new faces are started by calling <see cref="MultipatchBuilder.StartNewFace()"/>. <see cref="Multipatch"/> instances are transformed by <see cref="GeometryEngine"/> transformations, for example, the <see cref="GeometryEngine.Project(Geometry, SpatialReference)"/> method. <see cref="Multipatch"/> instances can be projected using the <see cref="GeometryEngine.Project(Geometry, SpatialReference)"/> method. <see cref="GeometryBuilder{MapPoint}.ModifyFlags"/> may be called with a change to the desired "state" of the <see cref="Multipatch"/> instance. For example the <see cref="ModifyFlags.HasM"/> flag would indicate that the M attribute is to be preserved if at all possible when the <see cref="MultipatchBuilder"/> instance is converted to a <see cref="Multipatch"/> instance. The string representations are not supported by the <c>Multipatch</c>; there is no XML or JSON representation of a <c>Multipatch</c>. Consult other documentation for information about coordinate values, how geometries are related to Spatial References or using a <see cref="Multipatch"/> geometry.</para>
  /// </summary>
  /// <remarks>The <c>MultipatchBuilder</c> is a part of the <c>Geometry</c> object model for the purposes of representing and editing map geometry.</remarks>
  public sealed class MultipatchBuilder : GeometryBuilder<Multipatch>
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override System.Guid GetCLSID()
    {
      return new Guid("F3C041C6-AE4D-11d2-9C93-00C04FB17838"); // CLSID_Multipatch from mitaDor.idl
    }

    /// <summary>
    /// Create a multipatch builder form a given <see cref="Multipatch"/>.
    /// </summary>
    /// <param name="multipatch">Multipatch.</param>
    /// <exception cref="System.ArgumentNullException">Thrown if multipatch is <c>null</c>.</exception>
    /// <remarks>This will copy all the elements of multipatch.</remarks>
    public MultipatchBuilder(Multipatch multipatch)
      : this(multipatch, true)
    { }

    #region Static methods

    /// <summary>
    /// <para>Creates an <see cref="Multipatch"/> based on a source <see cref="Multipatch"/>.</para>
    /// </summary>
    /// <returns> The <see cref="Multipatch"/> instance.</returns>
    /// <param name="multipatch">The multipatch to copy.</param>
    /// <param name="spatialReference">The spatial reference. If <c>null</c> is passed in the multipatch's spatial reference will be used. Defaults to null.
    /// </param>
    /// <exception cref="ArgumentNullException">Thrown if <c>multipatch</c> is <c>null</c>.</exception>
    public static Multipatch CreateMultipatch(Multipatch multipatch, SpatialReference spatialReference = null)
    {
      if (multipatch == null)
        throw new ArgumentNullException();

      // A null spatialReference falls back to the source multipatch's own reference, so the copy
      // keeps that reference unless another one is given.
      SpatialReference sr = spatialReference ?? multipatch.SpatialReference;
      return new Multipatch(multipatch, sr);
    }

    /// <summary>
    /// <para>Returns a multipatch based on an XML string.</para>
    /// </summary>
    /// <returns> The <see cref="Multipatch"/> instance.</returns>
    /// <param name="XMLString">The XML of the multipatch.
    /// </param>
    /// <remarks>The multipatch XML is the Multipatch Binary XML format string.</remarks>
    public new static Multipatch FromXML(string XMLString)
    {
      var result = GeometryBuilder<Multipatch>.FromXML(XMLString);
      // Anything the base reader returns that is not a Multipatch becomes a
      // GeometryObjectException instead of a null result or an invalid cast.
      if (result is Multipatch geom)
        return geom;
      throw new GeometryObjectException(-2147220982);
    }

    /// <summary>
    ///  <para>Returns a multipatch based on an XML string.</para>
    /// </summary>
    /// <returns> The <see cref="Multipatch"/> instance.</returns>
    /// <param name="XMLString">The XML of the multipatch.
    /// </param>
    /// <remarks>The multipatch XML is the Multipatch Binary XML format string.</remarks>    
    public static Multipatch FromBinaryXML(string XMLString)
    {
      // Binary XML goes through the same reader as FromXML, so both methods accept the same input
      // and fail the same way.
      return FromXML(XMLString);
    }

    /// <summary>
    ///<para>Returns a multipatch based on an Esri supported shape. The Esri shape is a <c>byte[]</c>. See the ArcObjects documentation for details on the Esri shape format.</para>
    /// </summary>
    /// <returns> The <see cref="Multipatch"/> instance.</returns>
    /// <param name="esriShapeBuffer">The out. The Esri shape buffer.</param>
    /// <param name="spatialReference">When reading a valid Esri shape buffer - this parameter is ignored.</param>
    public new static Multipatch FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
      var result = GeometryBuilder<Multipatch>.FromEsriShape(esriShapeBuffer, spatialReference);
      if (result is Multipatch geom)
        return geom;
      throw new GeometryObjectException(-2147220982);
    }
    #endregion Static methods

    /// <summary>
    /// Geometry type.
    /// </summary>
    /// <example>
    /// The following example gets the  <see cref="GeometryType"/> of a <see cref="Multipatch"/>.
    /// <code lang="CS">
    /// multipatch.GetShapeType();
    /// </code>
    /// </example>
    public override GeometryType GeometryType
    {
      get
      {
        return GeometryType.Multipatch;
      }
    }

    /// <summary>
    /// Creates a deep copy of the multipatch builder.
    /// </summary>
    /// <returns>New <see cref="MultipatchBuilder"/> instance.</returns>
    public MultipatchBuilder Clone()
    {
      ValidateGeometryCall();
      MultipatchBuilder newMultipatch = null;
      try
      {
        // The handle is cloned, not shared, so edits to the copy never reach this builder.
        newMultipatch = new MultipatchBuilder(Internal.Interop.Unknown.Clone(_handle));
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
      return newMultipatch;
    }

    /// <summary>
    /// Builds the associated multipatch instance from the multipatch builder instance.
    /// </summary>
    /// <remarks>The new <see cref="Multipatch"/> instance is created based on the modify flags. By default the modify flags are set to echo the state of the associated <see cref="Multipatch"/> instance. This method also removes any NaNs that may be present in the x/y coordinate values.
    /// </remarks>
    /// <returns>A new multipatch instance built from the multipatch builder instance.</returns>
    public override Multipatch ToGeometry()
    {
      return ToGeometry(this.SpatialReference);
    }

    #region internal constructors
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal MultipatchBuilder(IntPtr handle)
    {
      Attach(handle);
    }

    internal MultipatchBuilder(Multipatch multipatch, bool validateThread)
    {
      if (multipatch == null)
        throw new ArgumentNullException();

      // The thread check happens before any interop work. The public constructor always passes
      // true, while internal callers may pass false to skip it.
      if (validateThread)
        CoreObjectsBase.ValidateThread();

      string spatialReferenceWkt, vcsWkt;
      // The interop call needs the spatial reference split into its tiny form, its WKT and its
      // vertical coordinate system WKT.
      SpatialReferenceTiny miniSpatialReference =
          Utilities.GetSRTinyAndWkt(multipatch.SpatialReference, out spatialReferenceWkt, out vcsWkt);

      try
      {
        // The multipatch is rebuilt from its buffer rather than shared, so the builder edits its
        // own copy. IsKnownSimple is carried over so the source's simple state survives the round
        // trip.
        IntPtr newHandle = Internal.Interop.Geometry.HandleFromBuffer(multipatch.Buffer, miniSpatialReference,
                         spatialReferenceWkt, vcsWkt, 9,
                         multipatch.IsKnownSimple, true);

        // Attach runs only after HandleFromBuffer succeeds. A failed conversion leaves the builder
        // without a handle and surfaces as a translated geometry exception.
        Attach(newHandle);
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
    }

    #endregion internal constructors

    #region internal methods
    internal override Multipatch ToGeometry(SpatialReference sr)
    {
      ValidateGeometryCall();
      if (sr == null)
        sr = this.SpatialReference;

      bool isKnownSimple;
      // isKnownSimple is read back from the handle along with the buffer and given to the new
      // Multipatch, so the simple state flows out the same way it came in. When no spatial
      // reference is known, the overload with out sr supplies it.
      return new Multipatch(sr == null
        ? Internal.Utilities.BufferFromHandle(_handle, out sr, out isKnownSimple)
        : Internal.Utilities.BufferFromHandle(_handle, out isKnownSimple),
        sr, isKnownSimple);
    }
    #endregion
  }
}

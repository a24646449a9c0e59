using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Provides a mutable interface to create multipatch geometries.  The multipatch geometry can own either materials or textures or both, however <see cref="ArcGIS.Core.Geometry.BasicMaterial"/>  can only 
  /// reference one texture but that texture can be set on multiple materials.
  /// </summary>

  public sealed class MultipatchBuilderEx : GeometryBuilderEx
  {
    private bool hasM_;
    private bool hasID_;
    private bool hasNormals_;
    private List<Patch> Patches_ = new List<Patch>();

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MultipatchBuilderEx"/> class.
    /// </summary>
    public MultipatchBuilderEx(SpatialReference spatialReference = null)
    {
      this.SpatialReference = spatialReference;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MultipatchBuilderEx"/> class.
    /// </summary>
    /// <param name="multipatch">The multipatch.</param>
    public MultipatchBuilderEx(Multipatch multipatch)
    {
      if (multipatch == null)
        throw new ArgumentNullException();
      SpatialReference = multipatch.SpatialReference;
      if (multipatch.IsEmpty)
        return;
      hasID_ = multipatch.HasID;
      hasM_ = multipatch.HasM;
      hasNormals_ = multipatch.HasNormals;
      // The material list is read once from the source shape buffer; each patch's material index
      // below refers into it, and a negative index means no material.
      var materialList = ShapeBufferHelper.GetMaterialList(multipatch.Buffer);
      ReadOnlyPointCollection pts = multipatch.Points;
      int numPatches = multipatch.PartCount;
      // Patches_ is replaced with a list sized to the part count; for an empty source the field
      // initializer's empty list stays, but attribute flags are also left false.
      Patches_ = new List<Patch>(numPatches);
      for (int i = 0; i < numPatches; i++)
      {
        var patch = new Patch(multipatch.GetPatchType(i));
        int numPoints = multipatch.GetPatchPointCount(i);
        int startIndex = multipatch.GetPatchStartPointIndex(i);

        ICollection<Coordinate3D> coords = new List<Coordinate3D>(numPoints);
        // Copying the points of this part only; startIndex is the offset of the part within the
        // multipatch's single point list.
        pts.Copy3DCoordinatesToList(startIndex, numPoints, ref coords);
        patch.Coords = coords as List<Coordinate3D>;

        // M and ID values are read per point from the shared point collection, offset by
        // startIndex, so they line up one for one with the coordinates of this part.
        if (hasM_ && hasID_)
        {
          var ms = new List<double>(numPoints);
          var ids = new List<int>(numPoints);
          for (int vert = 0; vert < numPoints; vert++)
          {
            MapPoint pt = pts[vert + startIndex];
            ms.Add(pt.M);
            ids.Add(pt.ID);
          }
          patch.Ms = ms;
          patch.IDs = ids;
        }
        else if (hasM_)
        {
          var ms = new List<double>(numPoints);
          for (int vert = 0; vert < numPoints; vert++)
            ms.Add(pts[vert + startIndex].M);
          patch.Ms = ms;
        }
        else if (hasID_)
        {
          var ids = new List<int>(numPoints);
          for (int vert = 0; vert < numPoints; vert++)
            ids.Add(pts[vert + startIndex].ID);
          patch.IDs = ids;
        }

        if (hasNormals_)
        {
          ICollection<Coordinate3D> normals = new List<Coordinate3D>(numPoints);
          multipatch.GetPatchNormals(i, ref normals);
          patch.Normals = normals as List<Coordinate3D>;
        }

        // Texture coordinates are copied per part only when that part has any, so untextured parts
        // keep TextureCoords2D null, which HasTexCoords relies on.
        if (multipatch.GetPatchTextureVertexCount(i) > 0)
        {
          ICollection<Coordinate2D> patchTexCoords = new List<Coordinate2D>(numPoints);
          multipatch.GetPatchTextureCoordinates(i, ref patchTexCoords);
          patch.TextureCoords2D = patchTexCoords as List<Coordinate2D>;
        }

        if (multipatch.HasMaterials)
        {
          int material = multipatch.GetPatchMaterialIndex(i);
          if (material >= 0)
            patch.Material = materialList[material];
        }

        patch.PatchPriority = multipatch.GetPatchPriority(i);
        Patches_.Add(patch);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MultipatchBuilderEx"/> class.
    /// </summary>
    /// <param name="multipatchBuilderEx">The multipatch builder ex.</param>
    public MultipatchBuilderEx(MultipatchBuilderEx multipatchBuilderEx)
    {
      if (multipatchBuilderEx == null)
        throw new ArgumentNullException();
      CopyFrom(multipatchBuilderEx);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MultipatchBuilderEx"/> class.
    /// </summary>
    /// <param name="constructType">Type of the construct.</param>
    /// <param name="centerPt">The center pt.</param>
    /// <param name="size">The size.</param>
    /// <param name="spatialReference">The SpatialReference</param>
    /// <exception cref="System.ArgumentException">
    /// The constructType is Cylinder, Sphere, SphereFrame or Cone, or the size is not greater than 0.
    /// </exception>
    public MultipatchBuilderEx(MultipatchConstructType constructType, MapPoint centerPt, double size, SpatialReference spatialReference = null)
    {
      // This overload only builds the fixed-shape primitives; the tessellated ones need a quality
      // value and go through the other constructor.
      if (constructType == MultipatchConstructType.Cylinder ||
          constructType == MultipatchConstructType.Sphere ||
          constructType == MultipatchConstructType.SphereFrame ||
          constructType == MultipatchConstructType.Cone)
        throw new ArgumentException("Invalid constructType");
      if (centerPt == null)
        throw new ArgumentNullException();
      if (centerPt.IsEmpty)
        throw new ArgumentNullException();
      // NaN fails every comparison, so it is tested separately; size <= 0 alone would let NaN
      // through.
      if (double.IsNaN(size) || (size <= 0))
        throw new ArgumentException("Invalid size");
      // An explicit spatial reference wins; otherwise the centre point's spatial reference is
      // used.
      this.SpatialReference = spatialReference ?? centerPt.SpatialReference;

      switch (constructType)
      {
        case MultipatchConstructType.Cube:
          Patches_ = MakeCubePatches(centerPt, size);
          break;
        case MultipatchConstructType.Tetrahedron:
          Patches_ = MakeTetrahedronPatches(centerPt, size);
          break;
        case MultipatchConstructType.Diamond:
          Patches_ = MakeDiamondPatches(centerPt, size);
          break;
        case MultipatchConstructType.Hexagon:
          // The hexagon reuses the cylinder generator with six sides, so it also gets normals and
          // a default material.
          Patches_ = MakeCylinderShapePatches(centerPt, size, 6); // 6 points = hexagon
          hasNormals_ = true;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MultipatchBuilderEx"/> class.
    /// </summary>
    /// <param name="constructType">Type of the construct.</param>
    /// <param name="centerPt">The center pt.</param>
    /// <param name="size">The size.</param>
    /// <param name="quality">The quality of the resulting multipatch.</param>
    /// <param name="spatialReference">The SpatialReference</param>
    /// <exception cref="System.ArgumentException">
    /// Value of quality does not fall within the expected range.
    /// </exception>
    public MultipatchBuilderEx(MultipatchConstructType constructType, MapPoint centerPt, double size, double quality, SpatialReference spatialReference = null)
    {
      if ((constructType == MultipatchConstructType.Cube) ||
              (constructType == MultipatchConstructType.Tetrahedron) ||
              (constructType == MultipatchConstructType.Diamond) ||
              (constructType == MultipatchConstructType.Hexagon))
        throw new ArgumentException("Invalid constructType");
      if (centerPt == null)
        throw new ArgumentNullException();
      if (centerPt.IsEmpty)
        throw new ArgumentNullException();
      if (double.IsNaN(size) || (size <= 0))
        throw new ArgumentException("Invalid size");
      // quality must lie in [0, 1]; both ends are allowed, and NaN is rejected explicitly since it
      // fails every comparison.
      if (double.IsNaN(quality) || (quality < 0.0) || (quality > 1.0))
        throw new ArgumentException("Invalid quality");
      this.SpatialReference = spatialReference ?? centerPt.SpatialReference;

      switch (constructType)
      {
        case MultipatchConstructType.Cylinder:
          int minNumSides = 3;
          int maxNumSides = 36;
          // quality 0.0 gives 3 sides and 1.0 gives 36; for example 0.5 gives 3 +
          // Convert.ToInt32(16.5) = 3 + 16 = 19, since Convert.ToInt32 rounds half to even. A very
          // small quality therefore still yields at least a triangle.
          int numSides = minNumSides + Convert.ToInt32(quality * (maxNumSides - minNumSides));
          Patches_ = MakeCylinderShapePatches(centerPt, size, numSides);
          hasNormals_ = true;
          break;
        case MultipatchConstructType.Sphere:
          Patches_ = MakeSpherePatches(centerPt, size, quality);
          hasNormals_ = true;
          break;
        case MultipatchConstructType.SphereFrame:
          Patches_ = MakeSphereFramePatches(centerPt, size, quality);
          hasNormals_ = true;
          break;
        case MultipatchConstructType.Cone:
          Patches_ = MakeConePatches(centerPt, size, quality);
          hasNormals_ = true;
          break;
        default:
          break;
      }
    }
    #endregion Constructors

    #region Static methods

    /// <summary>
    /// Creates an empty multipatch.
    /// </summary>
    /// <param name="spatialReference">Spatial reference of the multipatch.</param>
    /// <returns>Empty multipatch with specified spatial reference.</returns>
    public static Multipatch CreateMultipatch(SpatialReference spatialReference = null)
    {
      return new MultipatchBuilderEx(spatialReference).ToGeometry();
    }

    /// <summary>
    /// Creates new multipatch copying existing multipatch
    /// optionally using custom spatial reference.
    /// </summary>
    /// <param name="multipatch">The multipatch.</param>
    /// <param name="spatialReference">The spatial reference of new multipatch (or null to use spatial reference of source multipatch).</param>
    /// <returns>A copy of multipatch with new spatial reference.</returns>
    /// <exception cref="ArgumentNullException">If multipatch is null.</exception>
    public static Multipatch CreateMultipatch(Multipatch multipatch, SpatialReference spatialReference = null)
    {
      if (multipatch == null)
        throw new ArgumentNullException();
      SpatialReference sr = spatialReference ?? multipatch.SpatialReference;
      // The object initializer sets SpatialReference after the copying constructor has run, so it
      // overrides the source multipatch's reference.
      MultipatchBuilderEx multipatchBuilder = new MultipatchBuilderEx(multipatch)
      {
        SpatialReference = sr
      };
      return multipatchBuilder.ToGeometry();
    }

    /// <summary>
    /// Creates new multipatch using custom spatial reference.
    /// </summary>
    /// <param name="multipatchBuilderEx">The multipatch builderEx.</param>
    /// <param name="spatialReference">The spatial reference of the multipatch (or null to use spatial reference of source builder).</param>
    /// <returns>A multipatch with new spatial reference.</returns>
    /// <exception cref="ArgumentNullException">Null multipatchBuilderEx.</exception>
    public static Multipatch CreateMultipatch(MultipatchBuilderEx multipatchBuilderEx, SpatialReference spatialReference = null)
    {
      if (multipatchBuilderEx == null)
        throw new ArgumentNullException();
      // The builder's own spatial reference is switched only for the write and then put back, both
      // on success and on failure, so the caller's builder is left as it was.
      var sr = spatialReference ?? multipatchBuilderEx.SpatialReference;
      // save starting sr and restore after write in case of exception.
      var originalSR = multipatchBuilderEx.SpatialReference;
      multipatchBuilderEx.SpatialReference = sr;

      Multipatch mp;
      try
      {
        mp = multipatchBuilderEx.ToGeometry();
      }
      catch (Exception)
      {
        multipatchBuilderEx.SpatialReference = originalSR;
        throw;
      }
      multipatchBuilderEx.SpatialReference = originalSR;
      return mp;
    }

    ///<summary>
    /// Creates a multipatch geometry for basic shapes with vertices as double type.
    ///</summary>
    ///<param name="constructType">Construct type.</param>
    ///<param name="centerPt">The center of the base of the geometry to be created.</param>
    ///<param name="size">A size of the geometry. The size is equal to a height of the Cone, radius of the Cylinder, radius of the Sphere or width of the Hexagon. Not used for creation of Cube and Tetrahedron.</param>
    /// <param name="spatialReference">The SpatialReference</param>
    /// <returns>
    /// Returns a new Multipatch object for the specified constructType when size is greater than 0.
    /// </returns>
    /// <exception cref="System.ArgumentException">Throws ArgumentException when the constructType is Cylinder, Sphere, SphereFrame or Cone.</exception>
    /// <exception cref="System.ArgumentNullException">Throws ArgumentNullException when the centerPt is null.</exception>
    public static Multipatch CreateMultipatch(MultipatchConstructType constructType, MapPoint centerPt, double size, SpatialReference spatialReference = null)
    {
      return new MultipatchBuilderEx(constructType, centerPt, size, spatialReference).ToGeometry();
    }

    ///<summary>
    /// Creates a multipatch geometry for more detailed shapes with vertices as double type.
    ///</summary>
    ///<param name="constructType">Construct type.</param>
    ///<param name="centerPt">The center of the base of the geometry to be created.</param>
    ///<param name="size">A size of the geometry. The size is the same to the size of Cylinder, Sphere, SphereFrame and Cone. The size is equal to a height of Cone and Cylinder, radius of Sphere and radius of the Sphere Frame.</param>
    ///<param name="quality">A value from 0.0 to 1.0 indicating quality of the shape (tessellation). Minimum value generates multipatch with the minimal possible vertex number for the shape, maximum value generates multipatch with the maximum vertex number.</param>
    /// <param name="spatialReference">The SpatialReference</param>
    /// <returns>
    /// Returns a new Multipatch object for the specified constructType when size is greater than 0 and quality is between 0.0 and 1.0.
    /// </returns>
    /// <exception cref="System.ArgumentException">Throws ArgumentException when the constructType is Cube, Tetrahedron, Diamond or Hexagon.</exception>
    /// <exception cref="System.ArgumentNullException">Throws ArgumentNullException when the centerPt is null.</exception>
    public static Multipatch CreateMultipatch(MultipatchConstructType constructType, MapPoint centerPt, double size, double quality, SpatialReference spatialReference = null)
    {
      return new MultipatchBuilderEx(constructType, centerPt, size, quality, spatialReference).ToGeometry();
    }

    /// <summary>
    /// Creates multipatch geometry from XML Stream.
    /// </summary>
    /// <param name="xmlString">XML to use for geometry creation.</param>
    /// <returns>
    /// The deserialized binary multipatch geometry or <c>null</c> if failed.
    /// </returns>
    public static Multipatch FromBinaryXml(string xmlString)
    {
      return MultipatchBuilder.FromBinaryXML(xmlString);
    }

    /// <summary>
    /// Creates multipatch geometry from XML Stream.
    /// </summary>
    /// <param name="xmlString">XML conforming to GML3/prepared schema</param>
    /// <returns>
    /// The deserialized multipatch geometry or <c>null</c> if failed.
    /// </returns>
    public static Multipatch FromXml(string xmlString)
    {
      return MultipatchBuilder.FromXML(xmlString);
    }

    /// <summary>
    /// Creates edited geometry from an ESRI shape byte representation.
    /// </summary>
    /// <param name="esriShapeBuffer">ESRI shape</param>
    /// <returns>
    /// The deserialized geometry or <c>null</c> if MultiPatch could not be loaded.
    /// </returns>
    public static Multipatch FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
      return MultipatchBuilder.FromEsriShape(esriShapeBuffer, spatialReference);
    }

    /// <summary>
    /// Creates a Multipatch geometry from a3D model file. 
    /// </summary>
    /// <param name="filePath">File path of 3D model file.</param>
    /// <returns>
    /// The multipatch geometry representing the 3D model file. 
    /// </returns>
    /// <exception cref="System.IO.FileNotFoundException">
    /// Exception thrown when the input 3DObjFilePath argument references an invalid Windows file path.
    /// </exception>
    /// <exception cref="System.ArgumentException">
    /// Exception thrown when the referenced 3D model file has an unsupported file extension.
    /// </exception>
    [SuppressMessage("Microsoft.Security", "CA2103:ReviewImperativeSecurity")]
    public static Multipatch From3DModelFile(string filePath, SpatialReference spatialReference = null)
    {
      if (String.IsNullOrEmpty(filePath))
        throw new ArgumentNullException();
      if (!File.Exists(filePath))
        throw new FileNotFoundException(filePath);
      // A file that cannot be opened for reading is rejected as not readable.
      try
      {
        using (new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) { }
      }
      catch (UnauthorizedAccessException)
      {
        throw new ArgumentException(GeometryResources.FileNotReadable, filePath);
      }

      // Extensions are compared lower-case and without the leading dot, against the
      // comma-separated list from the native side.
      List<string> supported3DFileExtensions = (ArcGIS.Core.Internal.Interop.Multipatch.GetValid3DModelFileExtensions().Split(',')).ToList();
      string fileExtension = Path.GetExtension(filePath).ToLower();
      if (fileExtension.StartsWith(@"."))
        fileExtension = fileExtension.Substring(1, fileExtension.Length - 1);
      if (!supported3DFileExtensions.Contains(fileExtension))
        throw new ArgumentException(GeometryResources.FileExtensionNotSupported, filePath);

      // With no spatial reference given, WGS84 is used for reading the model and for the result.
      if (spatialReference == null)
        spatialReference = SpatialReferences.WGS84;
      string wkt;
      string vcsWkt;
      var srInfo = ArcGIS.Core.Internal.Utilities.GetSRTinyAndWkt(spatialReference, out wkt, out vcsWkt);
      C3DObjectHandle c3dObjectHandle = null;
      bool knownSimple;
      byte[] bufferFromFile;
      try
      {
        IntPtr handle = IntPtr.Zero;
        bufferFromFile = ArcGIS.Core.Internal.Interop.Multipatch.Read3DModelFromFile(filePath, srInfo, wkt, vcsWkt, out knownSimple, out handle);
        // A zero handle means no native 3D object came back, and the multipatch is built with a
        // null handle.
        if (handle != IntPtr.Zero)
          c3dObjectHandle = C3DObjectHandle.Create(handle);
      }
      catch (System.Runtime.InteropServices.COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
      return new Multipatch(bufferFromFile, c3dObjectHandle, spatialReference, knownSimple);
    }

    internal static Multipatch From3DBufferAndHandle(byte[] buffer, IntPtr c3DObjectHandle, SpatialReference spatialReference, bool knownSimple)
    {
      if (spatialReference == null)
        spatialReference = SpatialReferences.WGS84;
      return new Multipatch(buffer, C3DObjectHandle.Create(c3DObjectHandle), spatialReference, knownSimple);
    }

    /// <summary>
    /// Creates a Multipatch geometry from a 3D Object XML. 
    /// </summary>
    /// <param name="xml">Xml of 3D Object</param>
    /// <returns>
    /// Returns a multipatch geometry if 3D represented by XML exists, else null.
    /// </returns>
    /// <exception cref="System.NullReferenceException">
    /// Exception thrown when the input 3DObjectXml argument is null.
    /// </exception>
    public static Multipatch From3DObjectXML(string xml)
    {
      if (xml == null)
        throw new System.NullReferenceException("xml");
      try
      {
        IntPtr p;
        bool knownSimple;
        IntPtr retvalHandle;
        byte[] buffer = ArcGIS.Core.Internal.Interop.Multipatch.CreateBufferAndHandleFrom3DObjectXML(xml, out p, out knownSimple, out retvalHandle);
        var sr = SpatialReference.Create(p);
        return new Multipatch(buffer, C3DObjectHandle.Create(retvalHandle), sr, knownSimple);
      }
      catch
      {
        return null;
      }
    }

    #endregion Static methods

    #region Signed Properties

    /// <summary>
    /// GeometryType is Multipatch. 
    /// </summary>
    public override GeometryType GeometryType
    {
      get { return ArcGIS.Core.Geometry.GeometryType.Multipatch; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="MultipatchBuilderEx"/> instance has Z.
    /// </summary>
    /// <value>
    /// <b>true</b> if this instance has Z; otherwise, <b>false</b>.
    /// </value>
    public override bool HasZ
    {
      get
      {
        // A multipatch always has Z, so the getter is fixed at true and the setter ignores its
        // value.
        return true;
      }
      set { }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="MultipatchBuilderEx"/> instance has m.
    /// </summary>
    public override bool HasM
    {
      get { return hasM_; }
      set { AssignHasM(value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="MultipatchBuilderEx"/> instance has id.
    /// </summary>
    public override bool HasID
    {
      get { return hasID_; }
      set { AssignHasID(value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="MultipatchBuilderEx"/> instance has normals.
    /// </summary>
    /// <value>
    /// <b>true</b> if this instance has normals; otherwise, <b>false</b>.
    /// </value>
    public bool HasNormals
    {
      get { return hasNormals_; }
      set { AssignHasNormals(value); }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="MultipatchBuilderEx"/> has any texture coordinates.
    /// </summary>
    /// <value>
    /// <b>true</b> if this instance has any texture coordinates; otherwise, <b>false</b>.
    /// </value>
    public bool HasTextureCoords2D
    {
      get { return HasTexCoords(); }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="MultipatchBuilderEx"/> is empty.
    /// </summary>
    /// <value>
    /// <b>true</b> if empty; otherwise, <b>false</b>.
    /// </value>
    public override bool IsEmpty
    {
      get { return Patches.Count == 0; }
    }

    /// <summary>
    /// Sets the empty.
    /// </summary>
    public override void SetEmpty()
    {
      Patches.Clear();
    }

    /// <summary>
    /// Gets or sets the patches.
    /// </summary>
    /// <value>
    /// The patches.
    /// </value>
    public IList<Patch> Patches
    {
      get { return Patches_; }
      // The given list is copied, so later changes to the caller's list do not affect the builder;
      // null becomes an empty list.
      set { Patches_ = (value != null) ? new List<Patch>(value) : new List<Patch>(); }
    }

    #endregion Signed Properties

    #region Public Methods

    /// <summary>
    /// Makes a patch of the specified type whose m, id and normal awareness
    /// matches this builder.
    /// </summary>
    /// <param name="patchType">Type of patch.</param>
    public Patch MakePatch(PatchType patchType)
    {
      var patch = new Patch(patchType);
      // Matches the new patch's M, ID and normal awareness to this builder so its attribute lists
      // line up with the builder's flags.
      patch.SynchronizeAttributeAwarenessWithBuilder(this);
      return patch;
    }

    /// <summary>
    /// Determines whether the specified multipatch builderEx is equal.
    /// </summary>
    /// <param name="other">The multipatch builderEx.</param>
    /// <returns>
    /// <b>true</b> if the specified multipatch builderEx is equal; otherwise, <b>false</b>.
    /// </returns>
    public bool IsEqual(MultipatchBuilderEx other)
    {
      return IsEqual((GeometryBuilderEx)other);
    }

    /// <summary>
    /// Sets the point.
    /// </summary>
    /// <param name="patchIndex">Index of the patch.</param>
    /// <param name="pointIndex">Index of the point.</param>
    /// <param name="point">The point.</param>
    public void SetPoint(int patchIndex, int pointIndex, MapPoint point)
    {
      Patches[patchIndex].SetPoint(pointIndex, point, HasM, HasID, HasNormals);
    }

    /// <summary>
    /// Gets the point.
    /// </summary>
    /// <param name="patchIndex">Index of the patch.</param>
    /// <param name="pointIndex">Index of the point.</param>
    public MapPoint GetPoint(int patchIndex, int pointIndex)
    {
      var bldr = Patches[patchIndex].GetPointBuilder(pointIndex);
      bldr.HasID = HasID;
      bldr.HasZ = HasZ;
      bldr.HasM = HasM;
      bldr.SpatialReference = SpatialReference;
      return bldr.ToGeometry();
    }

    /// <summary>
    /// Inserts the point.
    /// </summary>
    /// <param name="patchIndex">Index of the patch.</param>
    /// <param name="beforePointIndex">Index of the before point.</param>
    /// <param name="point">The point.</param>
    public void InsertPoint(int patchIndex, int beforePointIndex, MapPoint point)
    {
      Patches[patchIndex].InsertPoint(beforePointIndex, point, HasM, HasID, HasNormals);
    }

    /// <summary>
    /// Adds the point to the end of a patch.
    /// </summary>
    /// <param name="patchIndex">Index of the patch.</param>
    /// <param name="point">The point.</param>
    public void AddPoint(int patchIndex, MapPoint point)
    {
      // An index of -1 means append at the end of the patch.
      InsertPoint(patchIndex, -1, point);
    }

    /// <summary>
    /// Inserts the points.
    /// </summary>
    /// <param name="patchIndex">Index of the patch.</param>
    /// <param name="beforePointIndex">Index of the before point.</param>
    /// <param name="points">The points.</param>
    public void InsertPoints(int patchIndex, int beforePointIndex, IEnumerable<MapPoint> points)
    {
      Patches[patchIndex].InsertPoints(beforePointIndex, points, HasM, HasID, HasNormals);
    }

    /// <summary>
    /// Removes the points.
    /// </summary>
    /// <param name="patchIndex">Index of the patch.</param>
    /// <param name="fromIndex">From index.</param>
    /// <param name="toIndex">To index.</param>
    /// <exception cref="System.ArgumentException">Argument fromIndex must be less than toIndex. - fromIndex</exception>
    public void RemovePoints(int patchIndex, int fromIndex, int toIndex)
    {
      Patches[patchIndex].RemovePoints(fromIndex, toIndex);
    }

    /// <summary>
    /// Gets the point count of a patch.
    /// </summary>
    ///<param name="patchIndex">The index of the patch.</param>
    /// <returns>
    /// The point count of the patch.
    /// </returns>
    public int GetPatchPointCount(int patchIndex)
    {
      return Patches[patchIndex].Coords.Count;
    }

    /// <summary>
    /// Queries the patch indices of a multipatch matching a specified material.
    /// </summary>
    /// <param name="material">The material.</param>
    public int[] QueryPatchIndicesWithMaterial(Material material)
    {
      var list = new List<int>();
      for (int i = 0, iLen = Patches.Count; i < iLen; i++)
      {
        if (Patches[i] != null)
        {
          // Matching is by reference, not by value, so an equal but separate material instance
          // does not match.
          if (ReferenceEquals(Patches[i].Material, material))
            list.Add(i);
        }
      }
      return list.ToArray();
    }

    /// <summary>
    /// Queries the patch indices of a multipatch matching a specified texture.
    /// </summary>
    /// <param name="textureResource">The texture resource.</param>
    /// <returns>Patch indices</returns>
    public int[] QueryPatchIndicesWithTexture(TextureResource textureResource)
    {
      var list = new List<int>();
      for (int i = 0, iLen = Patches.Count; i < iLen; i++)
      {
        if ((Patches[i] != null) && (Patches[i].Material != null))
        {
          var bm = Patches[i].Material as BasicMaterial;
          if ((bm != null) && (ReferenceEquals(bm.TextureResource, textureResource)))
            list.Add(i);
        }
      }
      return list.ToArray();
    }

    /// <summary>
    /// Synchronizes flags to all patches so all patches have the same number of attributes.
    /// </summary>
    /// <returns><b>true</b> if any patch was changed; otherwise, <b>false</b>.</returns>
    public bool SynchronizeAttributeAwareness()
    {
      bool changesWereMade = false;
      for (int i = 0; i < Patches_.Count; i++)
      {
        var patch = Patches_[i];
        if (patch != null)
          changesWereMade |= patch.SynchronizeAttributeAwarenessWithBuilder(this);
      }
      return changesWereMade;
    }

    #endregion Public Methods

    #region Signed Methods

    /// <summary>
    /// Converts to multipatch.
    /// </summary>
    /// <returns>
    /// The multipatch geometry.
    /// </returns>
    public override Multipatch ToGeometry()
    {
      return new Multipatch(ShapeBufferHelper.CreateMultipatchBuffer(this), SpatialReference, false);
    }

    #endregion Signed Methods

    #region Private Methods

    private void AssignHasM(bool value)
    {
      // Patches are updated only when the flag really changes; setting the same value again leaves
      // patch data untouched.
      if (hasM_ != value)
      {
        foreach (var p in Patches)
        {
          if (p != null)
            p.AssignHasMs(value);
        }
      }
      hasM_ = value;
    }

    private void AssignHasID(bool value)
    {
      if (hasID_ != value)
      {
        foreach (var p in Patches)
        {
          if (p != null)
            p.AssignHasIDs(value);
        }
      }
      hasID_ = value;
    }

    private void AssignHasNormals(bool value)
    {
      if (hasNormals_ != value)
      {
        foreach (var p in Patches)
        {
          if (p != null)
            p.AssignHasNormals(value);
        }
      }
      hasNormals_ = value;
    }

    private void CopyFrom(MultipatchBuilderEx other)
    {
      if (other == this)
        return;

      Patches_ = new List<Patch>();
      if (other.Patches != null)
      {
        // Materials and textures referenced by several patches are collected once first, so the
        // copies share one new instance per shared original, just as the source patches shared
        // theirs.
        var uniqueReferences = new Dictionary<ReferenceHelper, object>();
        //Obtain unique referenced objects
        foreach (var p in other.Patches)
        {
          if (p != null)
            p.CollectUniqueReference(uniqueReferences);
        }

        foreach (var p1 in other.Patches)
        {
          if (p1 != null)
            Patches_.Add(new Patch(p1, uniqueReferences, false));
          else
            Patches_.Add(null);
        }
      }
      SpatialReference = other.SpatialReference;
      hasM_ = other.hasM_;
      hasID_ = other.hasID_;
      hasNormals_ = other.hasNormals_;
    }

    private bool HasTexCoords()
    {
      foreach (var p in Patches)
      {
        if ((p != null) && (p.TextureCoords2D != null))
          return true;
      }
      return false;
    }

    [SuppressMessage("ReSharper", "ArrangeRedundantParentheses")]
    private protected override bool IsEqualImpl(GeometryBuilderEx other)
    {
      // no validate as some equal objects may have same number of patches and points but be invalid
      // Start with the structure
      var otherBldr = other as MultipatchBuilderEx;
      if (otherBldr == null)
        return false;

      if (
        !BuilderUtil.EqualsAll(Patches, otherBldr.Patches,
          (p1, p2) =>
            ((p1 == null && p2 == null) || ((p1 != null && p2 != null) && (p1.IsEqual(p2)))))
        )
        return false;
      return true;
    }

    private List<Patch> MakeCubePatches(MapPoint centerPt, double size)
    {
      // The eight corners are reused for both strips: the first strip covers the x = -h and x = +h
      // faces with their links, the second the z = -h and z = +h faces, giving all six faces
      // between them.
      var coords = new Coordinate3D[8];
      double halfSize = 0.5 * size;
      double negHalfSize = -halfSize;
      var patches = new List<Patch>();

      // back and front faces of the cube

      coords[0].X = coords[1].X = coords[2].X = coords[3].X = negHalfSize;
      coords[4].X = coords[5].X = coords[6].X = coords[7].X = halfSize;

      coords[2].Y = coords[3].Y = coords[4].Y = coords[5].Y = negHalfSize;
      coords[0].Y = coords[1].Y = coords[6].Y = coords[7].Y = halfSize;

      coords[0].Z = coords[2].Z = coords[4].Z = coords[6].Z = negHalfSize;
      coords[1].Z = coords[3].Z = coords[5].Z = coords[7].Z = halfSize;

      var patch = MakePatch(PatchType.TriangleStrip);
      patch.Coords = coords.MoveVertices(centerPt);
      patches.Add(patch);

      // top and bottom faces of the cube.

      coords[0].X = coords[2].X = coords[4].X = coords[6].X = negHalfSize;
      coords[1].X = coords[3].X = coords[5].X = coords[7].X = halfSize;

      coords[0].Y = coords[1].Y = coords[6].Y = coords[7].Y = negHalfSize;
      coords[2].Y = coords[3].Y = coords[4].Y = coords[5].Y = halfSize;

      coords[0].Z = coords[1].Z = coords[2].Z = coords[3].Z = negHalfSize;
      coords[4].Z = coords[5].Z = coords[6].Z = coords[7].Z = halfSize;

      patch = MakePatch(PatchType.TriangleStrip);
      patch.Coords = coords.MoveVertices(centerPt);
      patches.Add(patch);

      return patches;
    }

    private List<Patch> MakeTetrahedronPatches(MapPoint centerPt, double size)
    {
      var coords = new Coordinate3D[6];
      double halfSize = 0.5 * size;
      double negHalfSize = -halfSize;
      // For an edge length of size, root3V3 is the circumradius of the base triangle and root2V2
      // the tetrahedron height; for size 1, 0.577 and 0.816. Z is shifted so the apex is at 0.75
      // of the height and the base is 0.25 of the height below the centre.
      double root3V3 = size * Math.Sqrt(3.0) / 3.0;
      double negRoot3V6 = -0.5 * root3V3;
      double root2V2 = Math.Sqrt(size * size - (root3V3 * root3V3));
      double cornerWave = 0.75 * root2V2;
      double overSet = cornerWave - root2V2;

      var patches = new List<Patch>();
      // Six vertices in one triangle strip cover all four faces; vertices 4 and 5 repeat 0 and 1
      // to close the strip back onto the first edge.
      coords[0].X = coords[4].X = negHalfSize;
      coords[2].X = halfSize;
      coords[3].X = coords[1].X = coords[5].X = 0.0;

      coords[0].Y = coords[2].Y = coords[4].Y = negRoot3V6;
      coords[3].Y = root3V3;
      coords[1].Y = coords[5].Y = 0.0;

      coords[0].Z = coords[2].Z = coords[3].Z = coords[4].Z = overSet;
      coords[1].Z = coords[5].Z = cornerWave;

      var patch = MakePatch(PatchType.TriangleStrip);
      patch.Coords = coords.MoveVertices(centerPt);
      patches.Add(patch);
      return patches;
    }

    private List<Patch> MakeDiamondPatches(MapPoint centerPt, double size)
    {
      var coords = new Coordinate3D[6];
      // zEdge is size * sqrt(2) / 4, placing the equator corners at (+-zEdge, +-zEdge); their
      // distance from the axis is size / 2, the same as edgeLen, the apex height.
      double zEdge = Math.Sqrt(2.0) * 0.25 * size;
      double edgeLen = 0.5 * size;


      // ring of 4 coordinates around the "equator" of the multipatch
      var patches = new List<Patch>();
      coords[1].X = coords[4].X = coords[5].X = -zEdge;
      coords[2].X = coords[3].X = zEdge;
      coords[0].X = 0.0;

      coords[1].Y = coords[2].Y = coords[5].Y = zEdge;
      coords[3].Y = coords[4].Y = -zEdge;
      coords[0].Y = 0.0;

      coords[1].Z = coords[2].Z = coords[3].Z = coords[4].Z = coords[5].Z = 0.0;
      coords[0].Z = edgeLen;

      // Start at the "circle" or ring at the equator with faces on both sides
      var patch = MakePatch(PatchType.TriangleFan);
      patch.Coords = coords.MoveVertices(centerPt);
      patches.Add(patch);

      // close "bottom" of diamond.
      coords[2].X = centerPt.X - zEdge;
      coords[2].Y = centerPt.Y - zEdge;
      coords[4].X = centerPt.X + zEdge;
      coords[4].Y = centerPt.Y + zEdge;
      coords[0].Z = centerPt.Z - edgeLen;

      patch = MakePatch(PatchType.TriangleFan);
      patch.Coords = coords;
      patches.Add(patch);

      return patches;
    }

    private List<Patch> MakeCylinderShapePatches(MapPoint centerPt, double size, int resolution)
    {
      // speed is the angle step between rim vertices; resolution 6 gives pi/3, i.e. a hexagon.
      double speed = 2.0 * Math.PI / resolution;
      double halfSize = 0.5 * size;
      double heightDiameter = size;
      double height = heightDiameter;
      double halfHeight = 0.5 * heightDiameter;
      double negHalfHeight = -halfHeight;

      var walls = new List<Coordinate3D>();
      var face1 = new List<Coordinate3D>();
      var face0 = new List<Coordinate3D>();
      var normals1 = new List<Coordinate3D>();
      var normals2 = new List<Coordinate3D>();
      var normals0 = new List<Coordinate3D>();
      Coordinate3D coord = new Coordinate3D();
      Coordinate3D normal = new Coordinate3D();
      double x;
      double y;
      for (int i = 0, iLen = resolution; i < iLen; i++)
      {
        double sweep = i * speed;
        x = Math.Cos(sweep);
        // Y is negated so the rim is walked clockwise seen from +Z, and this order is shared by
        // the wall and top face.
        y = -Math.Sin(sweep);
        normal.SetComponents(x, y, 0.0);
        x = x * halfSize;
        y = y * halfSize;
        coord.SetComponents(x, y, halfHeight);
        walls.Add(coord);
        // Each normal is added twice because every angle adds two wall vertices, one at the top
        // and one at the bottom, so Normals and Coords stay the same length.
        normals1.Add(normal);
        normals1.Add(normal);
        coord.SetComponents(x, y, negHalfHeight);
        walls.Add(coord);
      }

      // The angle-0 top/bottom pair is appended again so the wall strip closes its seam; the
      // normal is repeated twice to stay aligned with the two vertices.
      coord.SetComponents(halfSize, 0.0, halfHeight);
      walls.Add(coord);
      normal.SetComponents(1.0, 0.0, 0.0);
      normals1.Add(normal);
      normals1.Add(normal);
      coord.SetComponents(halfSize, 0.0, negHalfHeight);
      walls.Add(coord);


      // The bottom face is a fan from the bottom centre, walking the rim in reverse angle order
      // after the (halfSize, 0) start, so it faces down to match the -Z normal.
      normal.SetComponents(0.0, 0.0, -1.0);
      coord.SetComponents(0.0, 0.0, negHalfHeight);
      face1.Add(coord);
      normals2.Add(normal);
      coord.SetComponents(halfSize, 0.0, negHalfHeight);
      face1.Add(coord);
      normals2.Add(normal);
      for (int i = resolution - 1, iLen = 0; i >= iLen; i--)
      {
        double sweep = i * speed;
        x = Math.Cos(sweep) * halfSize;
        y = -Math.Sin(sweep) * halfSize;
        coord.SetComponents(x, y, negHalfHeight);
        face1.Add(coord);
        normals2.Add(normal);
      }

      // The top face walks the rim forward and then repeats angle 0 to close the fan.
      normal.SetComponents(0.0, 0.0, 1.0);
      coord.SetComponents(0.0, 0.0, halfHeight);

      face0.Add(coord);
      normals0.Add(normal);

      for (int i = 0, iLen = resolution; i < iLen; i++)
      {
        double sweep = i * speed;
        x = Math.Cos(sweep) * halfSize;
        y = -Math.Sin(sweep) * halfSize;
        coord.SetComponents(x, y, halfHeight);
        face0.Add(coord);
        normals0.Add(normal);
      }
      coord.SetComponents(halfSize, 0.0, halfHeight);
      face0.Add(coord);
      normals0.Add(normal);

      int numVertWall = walls.Count;
      int numVertFace1 = face1.Count;
      int numVertFace0 = face0.Count;
      // One default material instance is shared by all three patches, so reference-based lookups
      // such as QueryPatchIndicesWithMaterial return all of them together.
      BasicMaterial mat = BasicMaterial.CreateDefaultBasicMaterial();
      var patches = new List<Patch>();

      var patch = MakePatch(PatchType.TriangleStrip);
      patch.Coords = walls.MoveVertices(centerPt);
      patch.Material = mat;
      patch.Normals = normals1;
      patches.Add(patch);

      patch = MakePatch(PatchType.TriangleFan);
      patch.Coords = face1.MoveVertices(centerPt);
      patch.Material = mat;
      patch.Normals = normals2;
      patches.Add(patch);

      patch = MakePatch(PatchType.TriangleFan);
      patch.Coords = face0.MoveVertices(centerPt);
      patch.Material = mat;
      patch.Normals = normals0;
      patches.Add(patch);

      return patches;
    }

    private List<Patch> MakeSpherePatches(MapPoint centerPt, double size, double quality)
    {
      int minNumSides = 2;
      int maxNumSides = 18;
      int minNumStacks = 1;
      int maxNumStacks = 9;

      double radius = 0.5 * size;

      // quality maps linearly onto the tessellation: 0.0 gives 2 sides and 1 stack, 1.0 gives 18
      // sides and 9 stacks, and 0.5 gives 2 + 8 = 10 sides and 1 + 4 = 5 stacks. Convert.ToInt32
      // rounds half to even, so 0.5 * 16 = 8 exactly, while 0.25 * 8 = 2 and 0.3125 * 8 = 2.5
      // rounds to 2.
      int numSides = minNumSides + Convert.ToInt32(quality * (maxNumSides - minNumSides));
      int numStacks = minNumStacks + Convert.ToInt32(quality * (maxNumStacks - minNumStacks));

      // Each stack spans a quarter turn split into numStacks steps, and theta splits a half turn
      // into numSides steps; numSides is at least 2 and numStacks at least 1, so neither division
      // is by zero.
      double phi = (0.5 * Math.PI) / numStacks;
      double theta = Math.PI / numSides;

      var xyzPatchStart = new List<long>();
      var xyzPatch = new List<Coordinate3D>();
      var normals = new List<Coordinate3D>();

      Coordinate3D c;
      c = new Coordinate3D();

      Coordinate3D n;
      n = new Coordinate3D();

      // OpenGL style coordinates needed, so this is relative coordinates so they build from the flat base point
      Coordinate3D coord = new Coordinate3D();
      Coordinate3D normal = new Coordinate3D();
      Coordinate3D opposite = new Coordinate3D();
      Coordinate3D opNormal = new Coordinate3D();
      coord.SetComponents(0, 0, radius);
      normal.SetComponents(0, 0, 1.0);
      opposite.SetComponents(0, 0, -radius);
      opNormal.SetComponents(0, 0, -1.0);

      // hFirst begins one phi above a full turn so that after the two phi steps at the loop head
      // the first pair of meridians sits at 2*pi and 2*pi - phi.
      double hFirst = 2.0 * Math.PI + phi;
      double hSecond;
      double vFirst;
      double vSecond;
      double x, y, z, c_x, c_y, c_z;
      for (int i = 0, iLen = numStacks; i < iLen; i++)
      {
        vFirst = hFirst - phi;
        hFirst = vFirst - phi;

        x = Math.Cos(hFirst);
        y = Math.Sin(hFirst);
        z = Math.Cos(vFirst);
        c_z = Math.Sin(vFirst);

        // Every half-strip begins at the pole coord (or opposite) and then alternates between the
        // meridian at vFirst and the one at hFirst, so consecutive triangles share an edge across
        // the two meridians.
        xyzPatch.Add(coord);
        normals.Add(normal);


        // j runs from 1 to numSides - 1, skipping the poles at theta1 = +-pi/2, which are added
        // once per half-strip as coord and opposite.
        for (int j = 1, jLen = numSides; j < jLen; j++)
        {
          double theta1 = 0.5 * Math.PI - (j * theta);
          double cosTheta1 = Math.Cos(theta1);

          c_x = cosTheta1 * z;
          c_y = cosTheta1 * c_z;
          c.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          n.SetComponents(c_x, c_y, Math.Sin(theta1));
          xyzPatch.Add(c);
          normals.Add(n);

          c_x = cosTheta1 * x;
          c_y = cosTheta1 * y;
          c.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          n.SetComponents(c_x, c_y, Math.Sin(theta1));

          xyzPatch.Add(c);
          normals.Add(n);
        }

        vSecond = hFirst - phi;
        hSecond = vSecond - phi;

        x = Math.Cos(hSecond);
        y = Math.Sin(hSecond);
        z = Math.Cos(vSecond);
        c_z = Math.Sin(vSecond);

        xyzPatch.Add(opposite);
        normals.Add(opNormal);

        for (int j = 1, jLen = numSides; j < jLen; j++)
        {
          double theta1 = j * theta - 0.5 * Math.PI;
          double cosTheta1 = Math.Cos(theta1);

          c_x = cosTheta1 * z;
          c_y = cosTheta1 * c_z;

          c.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          n.SetComponents(c_x, c_y, Math.Sin(theta1));
          xyzPatch.Add(c);
          normals.Add(n);

          c_x = cosTheta1 * x;
          c_y = cosTheta1 * y;
          c.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          n.SetComponents(c_x, c_y, Math.Sin(theta1));
          xyzPatch.Add(c);
          normals.Add(n);
        }

        hFirst = vSecond - phi;

        // Only after the last stack, the strip returns to the pole and to one more meridian point
        // to close the seam back toward the starting angle.
        if (i == (numStacks - 1))
        {
          xyzPatch.Add(coord);
          normals.Add(normal);

          double theta1 = 0.5 * Math.PI - theta;
          double cosTheta1 = Math.Cos(theta1);
          vFirst = hFirst - phi;

          c_x = cosTheta1 * Math.Cos(vFirst);
          c_y = cosTheta1 * Math.Sin(vFirst);
          c.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          n.SetComponents(c_x, c_y, Math.Sin(theta1));
          xyzPatch.Add(c);
          normals.Add(n);
        }
      }

      // Everything generated above this point, all stacks of both hemispheres, ends here as one
      // strip, so the first patch ends at this count; each later entry closes one more patch,
      // giving 1 + 2 * numStacks patches in total.
      xyzPatchStart.Add(xyzPatch.Count);

      hFirst = 2.0 * Math.PI;

      for (int i = 0, iLen = numStacks; i < iLen; i++)
      {
        vFirst = hFirst - phi;
        hFirst = vFirst - phi;

        x = Math.Cos(hFirst);
        y = Math.Sin(hFirst);
        z = Math.Cos(vFirst);
        c_z = Math.Sin(vFirst);

        xyzPatch.Add(coord);
        normals.Add(normal);

        for (int j = 1, jLen = numSides; j < jLen; j++)
        {
          double theta1 = 0.5 * Math.PI - (j * theta);
          double cosTheta1 = Math.Cos(theta1);
          c_x = cosTheta1 * z;
          c_y = cosTheta1 * c_z;
          c.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          n.SetComponents(c_x, c_y, Math.Sin(theta1));
          xyzPatch.Add(c);
          normals.Add(n);

          c_x = cosTheta1 * x;
          c_y = cosTheta1 * y;
          c.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          n.SetComponents(c_x, c_y, Math.Sin(theta1));
          xyzPatch.Add(c);
          normals.Add(n);
        }
        // Unlike the first pass, each half-strip in this pass is recorded as its own patch.
        xyzPatchStart.Add(xyzPatch.Count);

        vSecond = hFirst - phi;
        hSecond = vSecond - phi;

        x = Math.Cos(hSecond);
        y = Math.Sin(hSecond);
        z = Math.Cos(vSecond);
        c_z = Math.Sin(vSecond);

        xyzPatch.Add(opposite);
        normals.Add(opNormal);

        for (int j = 1, jLen = numSides; j < jLen; j++)
        {
          double theta1 = j * theta - 0.5 * Math.PI;
          double cosTheta1 = Math.Cos(theta1);
          // The meridian order is reversed relative to the upper half-strip, x/y before z/c_z, so
          // the triangles of this strip keep a consistent winding.
          c_x = cosTheta1 * x;
          c_y = cosTheta1 * y;
          c.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          n.SetComponents(c_x, c_y, Math.Sin(theta1));
          xyzPatch.Add(c);
          normals.Add(n);

          c_x = cosTheta1 * z;
          c_y = cosTheta1 * c_z;
          c.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          n.SetComponents(c_x, c_y, Math.Sin(theta1));
          xyzPatch.Add(c);
          normals.Add(n);
        }

        // Advancing by hSecond makes the next stack start at the meridian this stack ended on.
        hFirst = hSecond;

        xyzPatchStart.Add(xyzPatch.Count);
      }

      int numVert = xyzPatch.Count;
      int numPatchSpec = xyzPatchStart.Count;

      BasicMaterial mat = BasicMaterial.CreateDefaultBasicMaterial();
      var patches = new List<Patch>();

      int idx0 = 0;
      int idx1 = 0;

      // Slices the shared vertex and normal lists into patches using the recorded end offsets;
      // patch i covers [xyzPatchStart[i-1], xyzPatchStart[i]), and patch 0 starts at 0.
      // Coordinates and normals are copied per patch, so each patch owns its own lists.
      for (int i = 0; i < numPatchSpec; i++)
      {
        idx1 = (int)xyzPatchStart[i];
        // idx0 stays 0 for the first patch, so that patch takes every vertex of the first
        // generation loop.
        if (i > 0) idx0 = (int)xyzPatchStart[i - 1];
        List<Coordinate3D> holderCoords = new List<Coordinate3D>();
        List<Coordinate3D> holderNormals = new List<Coordinate3D>();
        for (int j = idx0; j < idx1; j++)
        {
          holderCoords.Add(xyzPatch[j]);
          holderNormals.Add(normals[j]);
        }
        var patch = MakePatch(PatchType.TriangleStrip);
        patch.Coords = holderCoords.MoveVertices(centerPt);
        patch.Material = mat;
        patch.Normals = holderNormals;
        patches.Add(patch);
      }

      return patches;
    }

    private List<Patch> MakeSphereFramePatches(MapPoint centerPt, double size, double quality)
    {
      int minNumSides = 2;
      int maxNumSides = 18;
      int minNumStacks = 1;
      int maxNumStacks = 9;

      double radius = 0.5 * size;

      int numSides = minNumSides + Convert.ToInt32(quality * (maxNumSides - minNumSides));
      int numStacks = minNumStacks + Convert.ToInt32(quality * (maxNumStacks - minNumStacks));

      double phi = (0.5 * Math.PI) / numStacks;
      var theta = Math.PI / numSides;

      var xyzPatch = new List<Coordinate3D>();
      var normals = new List<Coordinate3D>();

      // OpenGL style coordinates needed, so this is relative coordinates so they build from the flat base point
      var coord = new Coordinate3D();
      var normal = new Coordinate3D();
      var opposite = new Coordinate3D();
      var opNormal = new Coordinate3D();
      coord.SetComponents(0, 0, radius);
      normal.SetComponents(0, 0, 1.0);
      opposite.SetComponents(0, 0, -radius);
      opNormal.SetComponents(0, 0, -1.0);

      double hFirst = 2.0 * Math.PI + phi;
      double vFirst;
      double vSecond;
      double x, y, z, c_x, c_y, c_z;
      Coordinate3D tempCoord;
      tempCoord = new Coordinate3D();
      Coordinate3D tempNorm;
      tempNorm = new Coordinate3D();
      for (int i = 0, iLen = numStacks; i < iLen; i++)
      {
        vFirst = hFirst - phi;
        hFirst = vFirst - phi;

        x = Math.Cos(hFirst);
        y = Math.Sin(hFirst);
        z = Math.Cos(vFirst);
        c_z = Math.Sin(vFirst);

        xyzPatch.Add(coord);
        normals.Add(normal);

        for (int j = 1, jLen = numSides; j < jLen; j++)
        {
          double theta1 = 0.5 * Math.PI - (j * theta);
          var tempCosTheta1 = Math.Cos(theta1);

          c_x = tempCosTheta1 * z;
          c_y = tempCosTheta1 * c_z;
          tempCoord.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          tempNorm.SetComponents(c_x, c_y, Math.Sin(theta1));
          xyzPatch.Add(tempCoord);
          normals.Add(tempNorm);

          c_x = tempCosTheta1 * x;
          c_y = tempCosTheta1 * y;
          tempCoord.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          tempNorm.SetComponents(c_x, c_y, Math.Sin(theta1));

          xyzPatch.Add(tempCoord);
          normals.Add(tempNorm);
        }

        vFirst = hFirst - phi;
        var vSecond1 = vFirst - phi;

        x = Math.Cos(vSecond1);
        y = Math.Sin(vSecond1);
        z = Math.Cos(vFirst);
        c_z = Math.Sin(vFirst);

        xyzPatch.Add(opposite);
        normals.Add(opNormal);

        for (int j = 1, jLen = numSides; j < jLen; j++)
        {
          double theta1 = j * theta - 0.5 * Math.PI;
          var tempCosTheta1 = Math.Cos(theta1);

          c_x = tempCosTheta1 * z;
          c_y = tempCosTheta1 * c_z;

          tempCoord.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          tempNorm.SetComponents(c_x, c_y, Math.Sin(theta1));
          xyzPatch.Add(tempCoord);
          normals.Add(tempNorm);

          c_x = tempCosTheta1 * x;
          c_y = tempCosTheta1 * y;
          tempCoord.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          tempNorm.SetComponents(c_x, c_y, Math.Sin(theta1));
          xyzPatch.Add(tempCoord);
          normals.Add(tempNorm);
        }

        hFirst = vSecond1;

        if (i == (numStacks - 1))
        {
          xyzPatch.Add(coord);
          normals.Add(normal);
          var theta1 = 0.5 * Math.PI - theta;
          var tempCosTheta1 = Math.Cos(theta1);
          vFirst = hFirst - phi;

          c_x = tempCosTheta1 * Math.Cos(vFirst);
          c_y = tempCosTheta1 * Math.Sin(vFirst);
          tempCoord.SetComponents(c_x * radius, c_y * radius, Math.Sin(theta1) * radius);
          tempNorm.SetComponents(c_x, c_y, Math.Sin(theta1));
          xyzPatch.Add(tempCoord);
          normals.Add(tempNorm);
        }
      }

      var numVert = xyzPatch.Count;

      BasicMaterial mat = BasicMaterial.CreateDefaultBasicMaterial();
      List<Patch> patches = new List<Patch>();

      Patch patch = MakePatch(PatchType.TriangleStrip);
      patch.Coords = xyzPatch.MoveVertices(centerPt);
      patch.Material = mat;
      patch.Normals = normals;
      patches.Add(patch);

      return patches;
    }

    private List<Patch> MakeConePatches(MapPoint centerPt, double size, double quality)
    {
      int minNumSides = 4;
      int maxNumSides = 36;

      // quality 0.0 gives 4 sides and 1.0 gives 36; 0.5 gives 4 + 16 = 20.
      int numSides = minNumSides + Convert.ToInt32(quality * (maxNumSides - minNumSides));
      // The apex sits two thirds of size above the base point and the base circle one third below
      // it: for size 3, apex z = 2 and base z = -1, so the height equals size.
      double height = 0.66666666666666 * size;
      double base_height = height - size;
      double radius = 0.5 * size;
      // normZ = radius / size = 0.5 for every size, so each side normal (cos, sin, 0.5) is tilted
      // up by the same angle before GetUnitVector scales it to length 1.
      double normZ = radius / size;

      List<Coordinate3D> face1 = new List<Coordinate3D>();
      List<Coordinate3D> face2 = new List<Coordinate3D>();
      List<Coordinate3D> normals1 = new List<Coordinate3D>();
      List<Coordinate3D> normals2 = new List<Coordinate3D>();

      Coordinate3D coord = new Coordinate3D();
      Coordinate3D normal = new Coordinate3D();
      coord.SetComponents(0, 0, height);
      normal.SetComponents(0, 0, 1);

      face1.Add(coord);
      normals1.Add(normal);

      double speed = 2.0 * Math.PI / numSides;
      double x;
      double y;

      for (int i = 0, iLen = numSides; i < iLen; i++)
      {
        double sweep = i * speed;
        x = Math.Cos(sweep);
        y = Math.Sin(sweep);
        coord.SetComponents(x * radius, y * radius, base_height);
        normal.SetComponents(x, y, normZ);
        face1.Add(coord);
        normals1.Add(normal.GetUnitVector());
      }

      // The first rim vertex is repeated so the fan closes; without it the last side between angle
      // (n-1)*speed and 0 would be missing.
      x = 1.0;
      y = 0.0;
      coord.SetComponents(radius, 0, base_height);
      normal.SetComponents(x, y, normZ);
      face1.Add(coord);
      normals1.Add(normal.GetUnitVector());

      normal.SetComponents(0.0, 0.0, -1.0);
      coord.SetComponents(0, 0, base_height);

      face2.Add(coord);
      normals2.Add(normal);
      coord.SetComponents(radius, 0.0, base_height);
      face2.Add(coord);
      normals2.Add(normal);

      // The base is walked in reverse angle order, starting from the repeated (radius, 0) point,
      // so its triangles face the opposite way from the side fan and match the -Z normal.
      for (int i = numSides - 1, iLen = -1; i > iLen; i--)
      {
        double sweep = i * speed;
        x = Math.Cos(sweep) * radius;
        y = Math.Sin(sweep) * radius;
        coord.SetComponents(x, y, base_height);
        face2.Add(coord);
        normals2.Add(normal);
      }

      var numVertFace1 = face1.Count;
      var numVertFace2 = face2.Count;

      BasicMaterial mat = BasicMaterial.CreateDefaultBasicMaterial();
      var patches = new List<Patch>();

      var patch = MakePatch(PatchType.TriangleFan);
      patch.Coords = face1.MoveVertices(centerPt);
      patch.Material = mat;
      patch.Normals = normals1;
      patches.Add(patch);

      patch = MakePatch(PatchType.TriangleFan);
      patch.Coords = face2.MoveVertices(centerPt);
      patch.Material = mat;
      patch.Normals = normals2;
      patches.Add(patch);

      return patches;
    }
    #endregion Private Methods
  }
}

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Media;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
  #region Multipatch
  /// <summary>
  /// A <see cref="Geometry">Multipatch</see> 
  /// </summary>
  /// <remarks>For 2D work make sure all Z's are 0, for 3D all Z's non-zero - negative or positive.</remarks>
  public sealed class Multipatch : Geometry
  {
    #region private members

    /// <summary>
    /// Always holds the uncompressed buffer with corrected part descriptors; the constructors
    /// convert it before anything reads it.
    /// </summary>
    private byte[] _buffer;

    private C3DObjectHandle _handle3DObject;
    private long _bufferSize;
    /// <summary>
    /// -1 only until DecodeBuffer runs, which every constructor does.
    /// </summary>
    private int _countOfParts = -1;
    private Envelope _extent = null;
    private ReadOnlyPointCollection _pointCollection;

    /// <summary>
    /// These three values are read from the buffer once in DecodeBuffer and drive the guards on the
    /// normal, texture and material getters.
    /// </summary>
    private bool _hasNormals = false;
    private int _textureVertexCount = 0;
    private int _materialCount = 0;

    #endregion private members

    #region constructors

    internal Multipatch(byte[] buffer, SpatialReference sr, bool knownSimple)
      : base(sr, knownSimple)
    {
      // Compressed buffers are expanded, and uncompressed ones have their part descriptors
      // repaired, so all later reads assume one layout.
      if (buffer.IsCompressed())
      {
        _buffer = Internal.Interop.Multipatch.GetMultipatchUncompressedBuffer(buffer);
      }
      else
      {
        // Work around missing Part counts
        _buffer = buffer.FixPartDescriptors();
      }

      // The size is taken from _buffer, not from the incoming buffer. After decompression or
      // descriptor repair the two lengths can differ.
      _bufferSize = _buffer.Length;

      DecodeBuffer();
      _pointCollection = new ReadOnlyPointCollection(_buffer, _sr);
    }

    internal Multipatch(byte[] buffer, C3DObjectHandle handle, SpatialReference sr, bool knownSimple)
      : base(sr, knownSimple)
    {
      if (buffer.IsCompressed())
      {
        _buffer = Internal.Interop.Multipatch.GetMultipatchUncompressedBuffer(buffer);
      }
      else
      {
        // Work around missing Part counts
        _buffer = buffer.FixPartDescriptors();
      }

      _bufferSize = _buffer.Length;

      DecodeBuffer();
      _pointCollection = new ReadOnlyPointCollection(_buffer, _sr);

      _handle3DObject = handle;

    }

    /// <summary>
    /// Known-simple carries over only when both spatial references exist and the new XY tolerance
    /// is no larger than the old one. A coarser tolerance could make the shape non-simple.
    /// </summary>
    internal Multipatch(Multipatch other, SpatialReference newsr)
      : base(newsr, (other.IsKnownSimple && newsr != null && other.SpatialReference != null) ? newsr.XYTolerance <= other.SpatialReference.XYTolerance : false)
    {
      // A recycling source gets its buffer reused later, so it is copied. Otherwise the immutable
      // buffer is shared.
      _buffer = other._isRecycling ? other.CloneBuffer() : other.Buffer;
      _bufferSize = other._bufferSize;
      DecodeBuffer();
      _pointCollection = new ReadOnlyPointCollection(_buffer, newsr);
    }

    /// <summary>
    /// If sr is null, the spatial reference stored with the handle is used.
    /// </summary>
    internal static Multipatch CreateFromHandle(IntPtr handle, SpatialReference sr = null)
    {
      bool isKnownSimple;
      byte[] buffer = null;
      if (sr == null)
        buffer = Internal.Utilities.BufferFromHandle(handle, out sr, out isKnownSimple);
      else
        buffer = Internal.Utilities.BufferFromHandle(handle, out isKnownSimple);
      return new Multipatch(buffer, sr, isKnownSimple);
    }

    internal static Multipatch CreateFrom3DFeatureHandle(IntPtr handle, IntPtr geometry3Dhandle)
    {
      bool isKnownSimple;
      SpatialReference sr;
      C3DObjectHandle objectHandle;
      byte[] buffer = Internal.Utilities.BufferFrom3DFeatureHandle(handle, geometry3Dhandle, out sr, out objectHandle, out isKnownSimple);

      return new Multipatch(buffer, objectHandle, sr, isKnownSimple);
    }

    #endregion constructors

    #region public properties

    /// <summary>
    /// Type of the geometry
    /// </summary>
    public override GeometryType GeometryType
    {
      get
      {
        return GeometryType.Multipatch;
      }
    }

    /// <summary>
    /// obtains the extents of the geometry
    /// </summary>
    /// <remarks>correctly reads buffer as curves with z's in MAX3D buffers  - see Multipath</remarks>
    public override Envelope Extent
    {
      get
      {
        if (_extent != null)
          return _extent; // no need to lock - Extent member is immutable

        // Same first-writer-wins caching as Multipart.Extent; every caller gets one immutable
        // instance.
        var envl = _buffer.GetExtentFromBuffer(_sr);
        System.Threading.Interlocked.CompareExchange(ref _extent, envl, default(Envelope));
        return _extent;
      }
    }

    /// <summary>
    /// The number of patches that make up this multipatch structure - the old way is simply called PartCount
    /// </summary>
    public int PartCount
    {
      get
      {
        return _countOfParts;
      }
    }

    /// <summary>
    /// The shared point array that makes up the vertices of this multipatch
    /// </summary>
    /// <remarks>for some reason the Point array is the only collection not referred to as a PointCollection
    /// whereas a ReadOnlyPointCollection is a collection that sits on top of the Point array.</remarks>
    public ReadOnlyPointCollection Points
    {
      get
      {
        return _pointCollection;
      }
    }

    /// <summary>
    /// Copy 3D coordinates to a list
    /// </summary>
    /// <returns>a read-only collection of all the 3D coordinates in this geometry copied to a list</returns>
    /// <remarks>Coordinates3D does not recycle or accelerate the mulitpatch structure</remarks>
    public IReadOnlyList<Coordinate3D> Copy3DCoordinatesToList()
    {
      return Points.Copy3DCoordinatesToList();
    }

    /// <summary>
    /// The total number of points that make up the shared vertex structure this multipatch
    /// </summary>
    /// <remarks>note that each patch may contain overlapping segments of the shared point
    /// array by varying the start index and the point count</remarks>
    public override int PointCount
    {
      get
      {
        return _pointCollection.Count;
      }
    }

    /// <summary>
    /// True - if the multipatch has no parts or the PartCount = 0 
    /// </summary>
    public override bool IsEmpty
    {
      get
      {
        return _countOfParts == 0;
      }
    }

    /// <summary>
    /// True if the geometry contains normals for each vertex to light the lighting model with
    /// </summary>
    public bool HasNormals
    {
      get
      {
        return _hasNormals;
      }
    }

    /// <summary>
    /// True if the multipatch contains texture vertices
    /// </summary>
    public bool HasTextures
    {
      get
      {
        return _textureVertexCount > 0;
      }
    }

    /// <summary>
    /// True if the multipatch container materials
    /// </summary>
    public bool HasMaterials
    {
      get
      {
        return _materialCount > 0;
      }
    }

    /// <summary>
    /// The number of materials contained in the geometry
    /// </summary>
    public int MaterialCount
    {
      get
      {
        return _materialCount;
      }
    }

    /// <summary>
    /// The number of texture vertices contained in the geometry - texture vertices may be shared among material patches
    /// </summary>
    public int TextureVertexCount
    {
      get
      {
        return _textureVertexCount;
      }
    }
    /// <summary>
    /// Get the multipatch type for a given Part index
    /// <seealso cref="Part"/>
    /// </summary>
    /// <param name="patchIndex"> The index of the Part for which to get the patch type.</param>
    /// <returns>The patch type of the <paramref name="patchIndex">part</paramref>.</returns>
    public PatchType GetPatchType(int patchIndex)
    {
      CheckPatchIndex(patchIndex);
      return _buffer.GetPatchType(patchIndex);
    }

    /// <summary>
    /// Get the number of points for a given Part index
    /// <seealso cref="Part"/>
    /// </summary>
    /// <param name="patchIndex"> The index of the Part for which to get the point count.</param>
    /// <returns>The point count of the <paramref name="patchIndex">part</paramref>.</returns>
    public int GetPatchPointCount(int patchIndex)
    {
      CheckPatchIndex(patchIndex);
      return _buffer.GetPatchPointCount(patchIndex);
    }

    /// <summary>
    /// Provides the index single-dimensional array corresponding to the first point of the part at 
    /// the given part index.
    /// </summary>
    /// <param name="patchIndex"> The index of the Part for which to obtain the start point index.</param>
    /// <returns> The index of the first entry of the shared point array belonging to the patch index</returns>
    public int GetPatchStartPointIndex(int patchIndex)
    {
      CheckPatchIndex(patchIndex);
      return _buffer.GetPatchStartPointIndex(patchIndex);
    }

    /// <summary>
    /// The number of texture coordinates belonging to the patch at the given index
    /// </summary>
    /// <param name="patchIndex">The index of the Part for which to get the texture coordinate count</param>
    /// <returns> The number of texture vertices belonging to the patch.</returns>
    public int GetPatchTextureVertexCount(int patchIndex)
    {
      CheckPatchIndex(patchIndex);
      // Avoids reading per-patch texture data from a buffer that has no texture section.
      if (_textureVertexCount == 0)
        return 0;

      return _buffer.GetPatchTextureVertexCount(patchIndex);
    }

    /// <summary>
    /// Get the texture coordinate at a specified point index for the patch at the given index
    /// </summary>
    /// <param name="patchIndex">The index of the Part </param>
    /// <param name="pointIndex">The index of the point in the point array</param>
    /// <returns>The texture coordinate </returns>
    public Coordinate2D GetPatchTextureCoordinate(int patchIndex, int pointIndex)
    {
      CheckPatchIndex(patchIndex);


      // pointIndex counts within the patch's texture vertices, not the shared point array, so its
      // bound is the patch texture vertex count.
      if (pointIndex < 0)
        throw new ArgumentException(GeometryResources.IndexNegative);

      if (pointIndex >= GetPatchTextureVertexCount(patchIndex))
        throw new ArgumentException(GeometryResources.PatchPointIndexOutOfRange);

      return _buffer.GetPatchTextureCoordinate(patchIndex, pointIndex);
    }

    /// <summary>
    /// Get all of the texture coordinates for the patch at the given index - note that not all vertices 
    /// are required to have textures.
    /// However all of the patch texture coordinates for a patch do not necessarily belong to the patch
    /// </summary>
    /// <param name="patchIndex">The index of the Patch </param>
    /// <param name="textureCoordinates">reference to a collection to receive all of the texture coordinates</param>
    public void GetPatchTextureCoordinates(int patchIndex, ref ICollection<Coordinate2D> textureCoordinates)
    {
      CheckPatchIndex(patchIndex);

      _buffer.GetPatchTextureCoordinates(patchIndex, ref textureCoordinates);

    }

    /// <summary>
    /// Get the normal at a specified point index for the patch at the given index
    /// </summary>
    /// <param name="patchIndex">The index of the Patch </param>
    /// <param name="pointIndex">The index of the point in the point array</param>
    /// <returns> The normal </returns>
    /// <exception cref="InvalidOperationException">Thrown when this patch does not have normals.</exception>
    public Coordinate3D GetPatchNormal(int patchIndex, int pointIndex)
    {
      // The normals check comes before index validation, so a multipatch without normals always
      // throws InvalidOperationException, even for a bad index.
      if (!_hasNormals)
        throw new InvalidOperationException(GeometryResources.MultipatchNoNormals);
      CheckPatchIndex(patchIndex);

      if (pointIndex < 0)
        throw new ArgumentException(GeometryResources.IndexNegative);

      // Here pointIndex is relative to the patch: it ranges from 0 to the patch point count minus
      // 1.
      int pointCount = GetPatchPointCount(patchIndex);
      if (pointIndex >= pointCount)
        throw new ArgumentException(GeometryResources.PatchPointIndexOutOfRange);

      return _buffer.GetPatchNormal(patchIndex, pointIndex);
    }

    /// <summary>
    /// Get all of the normals for the patch at the given index - note that not all vertices 
    /// are required to have normals
    /// </summary>
    /// <param name="patchIndex">The index of the Patch </param>
    /// <param name="normals">reference to a collection to receive all of the normals</param>
    public void GetPatchNormals(int patchIndex, ref ICollection<Coordinate3D> normals)
    {
      CheckPatchIndex(patchIndex);

      _buffer.GetPatchNormals(patchIndex, ref normals);
    }

    /// <summary>
    /// Multipatch priority for the patch at a given patch index
    /// </summary>
    /// <param name="patchIndex">The index of the Patch</param>
    /// <returns> The priority of contained by the patch</returns>
    public int GetPatchPriority(int patchIndex)
    {
      CheckPatchIndex(patchIndex);

      return _buffer.GetPatchPriority(patchIndex);
    }

    /// <summary>
    /// Provides the index into the materials thal are contained in the the multipatch materials collection
    /// <seealso cref="MaterialCount">
    /// </seealso>
    /// </summary>
    /// <param name="patchIndex">The index of the patch to obtain the material index for</param>
    /// <returns>Index of the material applied to the patch</returns>
    /// <exception cref="InvalidOperationException">Thrown when there is no material collection</exception>
    public int GetPatchMaterialIndex(int patchIndex)
    {
      // Checked before the index, so a multipatch without materials throws
      // InvalidOperationException, not ArgumentException.
      if (_materialCount == 0)
        throw new InvalidOperationException("This multipatch does not have materials.");

      CheckPatchIndex(patchIndex);

      return _buffer.GetPatchMaterialIndex(patchIndex);
    }

    /// <summary>
    /// Is material textured?
    /// </summary>
    /// <param name="materialIndex">The index of the Material </param>
    /// <returns> The bool </returns>
    public bool IsMaterialTextured(int materialIndex)
    {
      CheckMaterialIndex(materialIndex);
      return _buffer.IsMaterialTextured(materialIndex);

    }

    /// <summary>
    /// Get the material texture at a specified material index for the material at the given index
    /// If only 1 Material is defined then materialIndex must be 0
    /// </summary>
    /// <param name="materialIndex">The index of the Material </param>
    /// <returns> The material texture </returns>
    ///<remarks>The memory is in compressed format - decompression is needed to bake textures for example into image</remarks>
    ///<seealso cref="GetMaterialTextureCompressionType">
    /// </seealso>
    public byte[] GetMaterialTexture(int materialIndex)
    {
      CheckMaterialIndex(materialIndex);
      return _buffer.GetMaterialTexture(materialIndex);
    }

    /// <summary>
    /// Get the compression type of the texture at a specified material index for the material at the given index
    /// If only 1 Material is defined then materialIndex must be 0
    /// </summary>
    /// <param name="materialIndex">The index of the Material </param>
    /// <returns> The compression type for the texture </returns>
    ///<remarks>Currently either ETC or LZ77</remarks>
    public TextureCompressionType GetMaterialTextureCompressionType(int materialIndex)
    {
      CheckMaterialIndex(materialIndex);

      return _buffer.GetMaterialTextureCompressionType(materialIndex);

    }

    /// <summary>
    /// Get the material color at a specific index 
    /// If only 1 Material is defined then materialIndex must be 0
    /// </summary>
    /// <param name="materialIndex">The index of the Material </param>
    /// <returns> The material color in Media.Color format </returns>
    public System.Windows.Media.Color GetMaterialColor(int materialIndex)
    {
      CheckMaterialIndex(materialIndex);

      return _buffer.GetMaterialColor(materialIndex);
    }

    /// <summary>
    /// Is back face culling enabled for the material at a given index - if true backfaces are culled 
    /// If only 1 Material is defined then materialIndex must be 0
    /// </summary>
    /// <param name="materialIndex">The index of the Material </param>
    /// <returns> true for face culling</returns>
    public bool IsMaterialCullBackFace(int materialIndex)
    {
      CheckMaterialIndex(materialIndex);

      return _buffer.IsMaterialCullBackface(materialIndex);
    }

    /// <summary>
    /// The number of bytes per pixel associated the material texture at a given material index
    /// If only 1 Material is defined then materialIndex must be 0
    /// </summary>
    /// <param name="materialIndex">The index of the Material </param>
    /// <returns> The material texture bytes per pixel </returns>
    public int GetMaterialTextureBytesPerPixel(int materialIndex)
    {
      CheckMaterialIndex(materialIndex);
      return _buffer.GetMaterialTextureBytesPerPixel(materialIndex);
    }

    /// <summary>
    /// The number of columns in the material texture pixel map at a given material index
    /// If only 1 Material is defined then materialIndex must be 0
    /// </summary>
    /// <param name="materialIndex">The index of the Material </param>
    /// <returns> The material texture column count </returns>
    public int GetMaterialTextureColumnCount(int materialIndex)
    {
      CheckMaterialIndex(materialIndex);

      return _buffer.GetMaterialTextureColumnCount(materialIndex);
    }

    /// <summary>
    /// The number of rows in the material texture pixel map at a given material index
    /// If only 1 Material is defined then materialIndex must be 0
    /// </summary>
    /// <param name="materialIndex">The index of the Material </param>
    /// <returns> The material texture row count </returns>
    public int GetMaterialTextureRowCount(int materialIndex)
    {
      CheckMaterialIndex(materialIndex);

      return _buffer.GetMaterialTextureRowCount(materialIndex);
    }

    /// <summary>
    /// The material transparency percent at a given material index (0 opaque to 100 - transparency)
    /// If only 1 Material is defined then materialIndex must be 0
    /// </summary>
    /// <param name="materialIndex">The index of the Material </param>
    /// <returns> The material transparency percent  </returns>
    public int GetMaterialTransparencyPercent(int materialIndex)
    {
      CheckMaterialIndex(materialIndex);
      return _buffer.GetMaterialTransparencyPercent(materialIndex);

    }

    /// <summary>
    /// The material shininess at a given material index (0 to 18)
    /// If only 1 Material is defined then materialIndex must be 0
    /// </summary>
    /// <param name="materialIndex">The index of the Material </param>
    /// <returns> The material shininess </returns>
    public int GetMaterialShininess(int materialIndex)
    {
      CheckMaterialIndex(materialIndex);

      return _buffer.GetMaterialShininess(materialIndex);
    }

    /// <summary>
    /// The material edge width at a given material index (0 to 18-pixels)
    /// If only 1 Material is defined then materialIndex must be 0
    /// </summary>
    /// <param name="materialIndex">The index of the Material </param>
    /// <returns> The material edge width (0-18)</returns>
    public int GetMaterialEdgeWidth(int materialIndex)
    {
      CheckMaterialIndex(materialIndex);

      return _buffer.GetMaterialEdgeWidth(materialIndex);
    }

    /// <summary>
    /// The material edge color at a given material index
    /// If only 1 Material is defined then materialIndex must be 0
    /// </summary>
    /// <param name="materialIndex">The index of the Material </param> 
    /// <returns> The material edge color in Media.Color format</returns>
    public Color GetMaterialEdgeColor(int materialIndex)
    {
      CheckMaterialIndex(materialIndex);
      return _buffer.GetMaterialEdgeColor(materialIndex);
    }
    #endregion public properties

    #region Internal members

    internal C3DObjectHandle Get3DObjectHandle()
    {
      return _handle3DObject;
    }

    internal byte[] Buffer
    {
      get { return _buffer; }
    }

    internal override long BufferSize
    {
      get
      {
        return _bufferSize;
      }
    }

    internal override MitaDorType mitaDorType
    {
      get
      {
        return MitaDorType.esriMultipatch;
      }
    }

    internal override Geometry FullCloneInternal()
    {
      // Passes a copied buffer so the clone does not share storage with a buffer that may be
      // recycled.
      return new Multipatch(CloneBuffer(), _sr, IsKnownSimple);
    }

    /// <summary>
    /// Unlike the constructors, the recycled buffer is taken as it is, with no decompression or
    /// descriptor repair. DecodeBuffer refreshes the part count and attribute counts, the
    /// cached _extent is cleared and _handle3DObject is kept.
    /// </summary>
    internal override void ResetForRecycling(byte[] buffer, long bufferSize, SpatialReference sr)
    {
      ResetBaseForRecycling(buffer, bufferSize, sr);
      _buffer = buffer;
      _bufferSize = bufferSize;
      _extent = null;

      DecodeBuffer();
      _pointCollection = new ReadOnlyPointCollection(_buffer, _sr);
    }

    #endregion Internal members

    #region Public methods

    /// <summary>
    /// Get the uncompressed shape buffer for native multipatches 
    /// </summary>
    /// <returns>the uncompressed shape buffer.</returns>
    public override byte[] ToEsriShape()
    {
      byte[] shapeOutBuffer;

      // its compressed so uncompress it for use with the non-3d C interface
      if (_buffer.IsCompressed())
      {
        shapeOutBuffer = Internal.Interop.Multipatch.GetMultipatchUncompressedBuffer(_buffer);
      }
      else
      {
        // create uncompressed buffer

        int newSize = _buffer.Length;

        // Copied before FixPartDescriptors so the stored buffer is never handed out and is not
        // changed by the repair.
        shapeOutBuffer = new byte[newSize];
        System.Buffer.BlockCopy(_buffer, 0, shapeOutBuffer, 0, newSize);

        shapeOutBuffer = shapeOutBuffer.FixPartDescriptors();
      }

      return shapeOutBuffer;
    }

    /// <summary>
    /// Copies the shape buffer into the given buffer if it is large enough
    /// </summary>
    /// <returns>the length of the shape buffer</returns>
    public override long ToEsriShape(ref byte[] shapeBuffer)
    {
      // A null or too-small buffer is left unchanged, and the needed size is returned so the
      // caller can allocate and retry.
      if (shapeBuffer == null || shapeBuffer.Length < _bufferSize)
        return _bufferSize;

      return Internal.Utilities.CloneBuffer(_buffer, ref shapeBuffer);
    }

    /// <summary>
    /// Returns the buffer in an XML format 
    /// </summary>
    /// <returns></returns>
    public string ToBinaryXml()
    {
      string xml;

      string wkt, wkid;
      // Needs a spatial reference; the tiny form, WKT and WKID are all passed to the native XML
      // conversion.
      SpatialReferenceTiny srTiny = this.SpatialReference.GetSRTinyAndWkt(out wkt, out wkid);
      try
      {

        xml = Internal.Interop.Geometry.GeometryBufferToXML(this._buffer, true, srTiny, wkt, wkid,
          false);
      }
      catch (System.Runtime.InteropServices.COMException exCom)
      {
        throw GeometryExceptionTranslator.TranslateException(exCom);
      }
      return xml;
    }
    /// <summary>
    /// Tests if this geometry is equal to another.  
    /// </summary>
    /// <remarks>This method is defined to make polygons equatable as some collections (ie MultipatchCollection) require IEquatable on contents.
    /// This method is only to be used by MultipatchCollection</remarks>
    /// <param name="multipatch">The geometry to compare this geometry to.</param>
    /// <returns>
    /// True/False - true if this geometry is equal to the specified geometry, otherwise false.
    /// </returns>
    public bool IsEqual(Multipatch multipatch)
    {
      return base.IsEqual(multipatch);
    }

    /// <summary>
    /// Converts the 3D object of this multipatch to XML in the given format
    /// </summary>
    /// <param name="format">The output format</param>
    /// <returns>The XML, or null if the multipatch has no 3D object</returns>
    public string To3DObjectXML(string format)
    {
      if (format == null)
        throw new NullReferenceException("format");

      // A 3D object handle exists only for multipatches built from a 3D feature handle, so the
      // others return null.
      if (Get3DObjectHandle() == null)
        return null;

      return Internal.Interop.Multipatch.Convert3DObjectHandleTo3DObjectXML(Get3DObjectHandle().GetIntPtr(), format);
    }

    #endregion Public methods

    internal override CoreObjectsBase ToCoreObjectsBase()
    {
      return new MultipatchBuilder(this);
    }

    internal override CoreObjectsBase ToCoreObjectsBase(bool validateThread)
    {
      return new MultipatchBuilder(this, validateThread);
    }

    #region private methods
    private byte[] CloneBuffer()
    {
      // The array is sized by _bufferSize and filled with no more bytes than both lengths allow.
      var cBuffer = new byte[_bufferSize];
      System.Buffer.BlockCopy(_buffer, 0, cBuffer, 0, (int)Math.Min(_bufferSize, _buffer.Length));

      return cBuffer;
    }

    /// <summary>
    /// Gets the dimensionality properties from the passed buffer.  This does not deserialize the buffer 
    /// by any means.  
    /// </summary>
    private void DecodeBuffer()
    {
      // The part count is read from the buffer here so that PartCount, IsEmpty and CheckPatchIndex
      // never parse the buffer themselves.
      _countOfParts = _buffer.GetCountOfParts();
      _isZAware = _buffer.GetIsZAware();
      _isMAware = _buffer.GetIsMAware();
      _isIDAware = _buffer.GetIsIDAware();

      _hasNormals = ShapeBufferHelper.GetHasNormals(_buffer);
      _textureVertexCount = ShapeBufferHelper.GetTextureVertexCount(_buffer);
      _materialCount = ShapeBufferHelper.GetMaterialCount(_buffer);
    }

    /// <summary>
    /// we can't always trust what Geometry signs the feature with, so force it verify it to 
    /// avoid bugs
    /// </summary>
    private void CheckPatchIndex(int patchIndex)
    {
      if (patchIndex < 0)
        throw new ArgumentException(GeometryResources.IndexNegative);

      // Valid patch indices run from 0 to _countOfParts minus 1. For example, with 3 parts, index
      // 3 throws.
      if (patchIndex >= _countOfParts)
        throw new ArgumentException(string.Format(GeometryResources.PartIndexOutOfRange, patchIndex, _countOfParts));
    }

    private void CheckMaterialIndex(int materialIndex)
    {
      if (materialIndex < 0)
        throw new ArgumentException(GeometryResources.IndexNegative);

      // we could also force it to MaterialCount == 0 and throw InvalidOperationException
      if (materialIndex >= _materialCount)
        throw new ArgumentException(GeometryResources.IndexOutOfRange);
    }
    #endregion private methods

    #region equality

    /// <summary>
    /// Tests for equality
    /// </summary>
    protected override bool IsEqualImpl(Geometry other)
    {
      // pattern from C# IEquatable - handles other == null.
      Multipatch multipatch = other as Multipatch;
      if (multipatch == null)
        return false;

      // The cheap whole-geometry counts and flags are compared first, so most mismatches return
      // before any per-vertex work.
      int myPartCount = PartCount;
      if (multipatch.PartCount != myPartCount)
        return false;

      bool myHasMaterials = HasMaterials;
      if (multipatch.HasMaterials != myHasMaterials)
        return false;

      int myMaterialCount = MaterialCount;
      if (multipatch.MaterialCount != myMaterialCount)
        return false;

      // normals and textures are not guaranteed attributes - they WILL only appear in a subset of vertices
      bool myHasNormals = HasNormals;
      // is true if at least one vertex has a normal.
      if (multipatch.HasNormals != myHasNormals)
        return false;

      bool myHasTextures = HasTextures;
      // is true if at least one vertex has a texture coordinate
      if (multipatch.HasTextures != myHasTextures)
        return false;

      int myTextureVertexCount = TextureVertexCount;
      if (multipatch.TextureVertexCount != myTextureVertexCount)
        return false;

      ReadOnlyPointCollection myPoints = Points;
      ReadOnlyPointCollection otherPoints = multipatch.Points;
      for (int pidx = 0; pidx < myPartCount; pidx++)
      {
        if (multipatch.GetPatchType(pidx) != GetPatchType(pidx))
          return false;

        int myPointCount = GetPatchPointCount(pidx);
        if (multipatch.GetPatchPointCount(pidx) != myPointCount)
          return false;

        // Start indices must match exactly. Two multipatches that lay out the same patches
        // differently in the shared point array count as unequal.
        int myStartPointIndex = GetPatchStartPointIndex(pidx);
        if (multipatch.GetPatchStartPointIndex(pidx) != myStartPointIndex)
          return false;

        int myMaterialIndex = -1;
        if (myHasMaterials)
        {
          myMaterialIndex = GetPatchMaterialIndex(pidx);
          if (multipatch.GetPatchMaterialIndex(pidx) != myMaterialIndex)
            return false;
        }

        int myPatchTextureVertexCount = -1;
        if (myHasTextures)
        {
          myPatchTextureVertexCount = GetPatchTextureVertexCount(pidx);
          if (multipatch.GetPatchTextureVertexCount(pidx) != myPatchTextureVertexCount)
            return false;
        }

        if (multipatch.GetPatchPriority(pidx) != GetPatchPriority(pidx))
          return false;

        // Only loop through points for this patch
        for (int spidx = 0; spidx < myPointCount; spidx++)
        {
          // current vertex
          var thisPoint = myPoints[spidx + myStartPointIndex];
          var otherPoint = otherPoints[spidx + myStartPointIndex];

          if (!thisPoint.IsEqual(otherPoint))
            return false;

          // attributes for this vertex
          if (myHasNormals)
          {
            var myNormal = GetPatchNormal(pidx, spidx);
            // This calls GetPatchNormal for every point in the patch, so a patch with fewer stored
            // normals than points relies on what the buffer helper returns.
            if (multipatch.GetPatchNormal(pidx, spidx) != myNormal)
              return false;
          }

          // Only patches that have texture vertices are compared by texture coordinate, and spidx
          // must stay within that patch's texture vertex count.
          if (spidx < myPatchTextureVertexCount)
          {
            Coordinate2D myTextCoord = GetPatchTextureCoordinate(pidx, spidx);
            if (multipatch.GetPatchTextureCoordinate(pidx, spidx) != myTextCoord)
              return false;
          }
        }

        // test implied material shared by multiple patches - only test it here so test is O(MaterialCount) not O(PatchCount)
        if (myMaterialIndex >= 0)
        {
          if (multipatch.GetMaterialColor(myMaterialIndex) != GetMaterialColor(myMaterialIndex))
            return false;

          if (multipatch.GetMaterialEdgeColor(myMaterialIndex) != GetMaterialEdgeColor(myMaterialIndex))
            return false;

          if (multipatch.GetMaterialEdgeWidth(myMaterialIndex) != GetMaterialEdgeWidth(myMaterialIndex))
            return false;

          if (multipatch.GetMaterialShininess(myMaterialIndex) != GetMaterialShininess(myMaterialIndex))
            return false;

          if (!Utilities.BuffersAreEqual(GetMaterialTexture(myMaterialIndex), multipatch.GetMaterialTexture(myMaterialIndex)))
            return false;

          if (multipatch.GetMaterialTextureBytesPerPixel(myMaterialIndex) !=
              GetMaterialTextureBytesPerPixel(myMaterialIndex))
            return false;

          if (multipatch.GetMaterialTextureColumnCount(myMaterialIndex) != GetMaterialTextureColumnCount(myMaterialIndex))
            return false;

          if (multipatch.GetMaterialTextureCompressionType(myMaterialIndex) !=
              GetMaterialTextureCompressionType(myMaterialIndex))
            return false;

          if (multipatch.GetMaterialTransparencyPercent(myMaterialIndex) != GetMaterialTransparencyPercent(myMaterialIndex))
            return false;

          if (multipatch.IsMaterialCullBackFace(myMaterialIndex) != IsMaterialCullBackFace(myMaterialIndex))
            return false;

          if (multipatch.IsMaterialTextured(myMaterialIndex) != IsMaterialTextured(myMaterialIndex))
            return false;
        }
      }

      return true;
    }
    #endregion equality
  }
  #endregion Multipatch
}

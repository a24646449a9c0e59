/*
 * Holds one multipatch part: an ordered list of 3D coordinates plus optional per-vertex lists for
 * M values, IDs, normals and 2D texture coordinates, along with a material, a patch type and a
 * priority. Each optional list is either null (attribute absent) or expected to line up
 * index-for-index with the coordinates. Point edits pad the present lists to the coordinate count
 * before changing them. Before use, a MultipatchBuilderEx caller can test PatchNeedsFixing and
 * then call FixPatch, which matches attribute presence to the builder, closes rings and trims
 * triangle lists. CollectUniqueReference and the helper-taking copy constructor together let
 * copied patches share one copy of each shared material.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Geometry
{
  public sealed class Patch
  {
    #region private instance data memebers
    /// <summary>
    /// Coordinates are the master list; every non-null attribute list below is sized against
    /// Coords_.Count, and a null attribute list means the patch does not carry that attribute.
    /// </summary>
    private List<Coordinate3D> Coords_ = new List<Coordinate3D>();
    private List<double> Ms_;
    private List<int> IDs_;
    private List<Coordinate3D> Normals_;
    private List<Coordinate2D> TexCoords_;
    private Material Material_;
    private PatchType PatchType_;
    private int PatchPriority_;
    #endregion

    #region private static instance data members
    /// <summary>
    /// Fill value for normals added by padding or by new points: a unit vector along +Z.
    /// </summary>
    private static readonly Coordinate3D defaultNormal = new Coordinate3D(0, 0, 1);
    /// <summary>
    /// Fill value for texture coordinates added by padding or by new points.
    /// </summary>
    private static readonly Coordinate2D defaultTexture2D = new Coordinate2D(0, 0);

    #endregion

    /// <summary>
    /// A patch needs at least three vertices, and a Triangles patch needs a whole number of
    /// triangles: 6 coordinates pass, 7 fail.
    /// </summary>
    internal bool PatchSizeValid
    {
      get
      {
        if (Coords.Count < 3) return false;
        if (PatchType == PatchType.Triangles && Coords.Count % 3 != 0) return false;
        return true;
      }
    }

    /// <summary>
    /// Treats two NaNs as equal, so unset M values (stored as NaN) compare equal in IsEqual.
    /// </summary>
    private bool equalDoubles(double m, double n)
    {
      return m == n || (Double.IsNaN(m) && Double.IsNaN(n));
    }

    /// <summary>
    /// Only FirstRing and Ring patches must repeat their first vertex at the end; every other type,
    /// and an empty patch, counts as closed. The attribute checks index at Coords.Count - 1, so
    /// each present list must be at least as long as the coordinates.
    /// </summary>
    private bool IsPatchClosedInternal()
    {
      if (Coords.Count == 0)
        return true;

      if (PatchType == PatchType.FirstRing || PatchType == PatchType.Ring)
      {
        int idx = Coords.Count - 1;
        if (!Coords[0].Equals(Coords[idx]))
          return false;
        if (Ms_ != null && !Utilities.DoublesAreEqualOrNaN(Ms_[0], Ms_[idx]))
          return false;
        if (IDs_ != null && IDs_[0] != IDs_[idx])
          return false;
        if (TexCoords_ != null && !TexCoords_[0].Equals(TexCoords_[idx]))
          return false;
        if (Normals_ != null && !Normals_[0].Equals(Normals_[idx]))
          return false;
      }
      return true;
    }

    internal bool Close()
    {
      // Syncing list sizes first guarantees every attribute list has an entry at idx before the
      // closure test and the copies below read it.
      bool changed = SynchronizeAttributesListSize();
      if (IsPatchClosedInternal())
        return changed;
      // Closing appends a copy of the first vertex; each attribute list is then brought to the new
      // count and its last entry copied from entry 0. Returns true here because a point was always
      // added.
      Coords.Add(Coords[0]);
      int idx = Coords.Count - 1;
      if (Ms_ != null)
      {
        Utilities.SetListSize(ref Ms_, Coords_.Count, Double.NaN);
        Ms_[idx] = Ms[0];
      }
      if (IDs_ != null)
      {
        Utilities.SetListSize(ref IDs_, Coords_.Count, 0);
        IDs_[idx] = IDs_[0];
      }
      if (Normals_ != null)
      {
        Utilities.SetListSize(ref Normals_, Coords_.Count, defaultNormal);
        Normals_[idx] = Normals_[0];
      }
      if (TexCoords_ != null)
      {
        Utilities.SetListSize(ref TexCoords_, Coords_.Count, defaultTexture2D);
        TexCoords_[idx] = TexCoords_[0];
      }
      return true;
    }

    /// <summary>
    /// Returns false when the patch is null or, after closing, still has fewer than three vertices;
    /// otherwise the patch is left usable and true is returned.
    /// </summary>
    internal static bool FixPatch(Patch patch, MultipatchBuilderEx builder)
    {
      if (patch == null)
        return false;

      // Attribute presence is matched to the builder before closing, so the closing vertex gets
      // entries in exactly the attribute lists the builder expects.
      patch.SynchronizeAttributeAwarenessWithBuilder(builder);
      patch.Close();

      if (patch.Coords.Count < 3)
        return false;
      // Trailing coordinates that do not form a full triangle are dropped: with 8 coordinates, 8 /
      // 3 * 3 = 6, so the last 2 are removed and the attribute lists are resized to match.
      if (patch.PatchType == PatchType.Triangles && patch.Coords.Count % 3 != 0)
      {
        int newPoolSize = patch.Coords.Count / 3 * 3;
        patch.Coords_.RemoveRange(newPoolSize, patch.Coords.Count - newPoolSize);
        patch.SynchronizeAttributesListSize();
      }
      return true;
    }

    /// <summary>
    /// Mirrors FixPatch as a read-only test: true if attribute presence differs from the builder,
    /// any list length differs from the coordinate count, a ring is open, or the size rules fail.
    /// </summary>
    internal bool PatchNeedsFixing(MultipatchBuilderEx builder)
    {
      if (builder.HasM != (Ms != null)) 
        return true;
      if (builder.HasID != (IDs != null))
        return true;
      if (builder.HasNormals != (Normals != null))
        return true;

      // The length checks come before IsPatchClosedInternal because that method indexes each
      // attribute list at the last coordinate index and would fail on a shorter list.
      if (Ms_ != null && Ms_.Count != Coords.Count)
        return true;

      if (IDs_ != null && IDs_.Count != Coords.Count)
        return true;

      if (Normals_ != null && Normals_.Count != Coords.Count)
        return true;

      if (TexCoords_ != null && TexCoords_.Count != Coords.Count)
        return true;
      if (!IsPatchClosedInternal())
        return true;
      
      // A fixing pass cannot add vertices, so a patch this small still reports true here and
      // FixPatch then returns false for it.
      if (Coords.Count < 3) // patch not fixable
        return true;

      if (PatchType == PatchType.Triangles && Coords.Count % 3 != 0)
        return true;

      return false;
    }

    /// <summary>
    /// Attribute values are copied only when the index lies inside that list, so shorter attribute
    /// lists yield a point without them instead of throwing.
    /// </summary>
    internal MapPointBuilderEx GetPointBuilder(int index)
    {
      if (Coords_.Count <= index || index < 0)
        throw new ArgumentOutOfRangeException();

      var crd = Coords_[index];
      MapPointBuilderEx p = new MapPointBuilderEx(crd.X, crd.Y, crd.Z, null);
      if (IDs_ != null && index < IDs_.Count)
        p.ID = IDs_[index];

      if (Ms_ != null && index < Ms_.Count)
        p.M = Ms_[index];
      return p;
    }

    #region public constructor(s)

    public Patch(Patch other) : this(other, false)
    {
    }

    /// <summary>
    /// The boolean lets callers copy the geometry and attributes while leaving the copy with no
    /// material.
    /// </summary>
    internal Patch(Patch other, bool skipMaterial): this(other,null,skipMaterial)
    {
    }
    /// <summary>
    /// Attribute lists are copied only up to the coordinate count, so surplus entries in the source
    /// are not carried over.
    /// </summary>
    internal Patch(Patch other, Dictionary<ReferenceHelper, object> helper, bool skipMaterial = false)
    {
      PatchType = other.PatchType;
      PatchPriority_ = other.PatchPriority_;
      Coords_ = new List<Coordinate3D>(other.Coords);
      Ms_ = other.Ms != null ? other.Ms_.GetRange(0, Math.Min(other.Coords.Count, other.Ms.Count)) : null;
      IDs_ = other.IDs != null ? other.IDs_.GetRange(0, Math.Min(other.Coords.Count, other.IDs.Count)) : null;
      Normals_ = other.Normals_ != null ? other.Normals_.GetRange(0, Math.Min(other.Coords.Count, other.Normals.Count)) : null;
      TexCoords_ = other.TextureCoords2D != null ? other.TexCoords_.GetRange(0, Math.Min(other.Coords.Count, other.TexCoords_.Count)) : null;
      
      if (skipMaterial)
      {
        Material_ = null;
        return;
      }

      // The helper map is filled by CollectUniqueReference with each material as a key and null as
      // its value. The first patch copying a given material finds null, deep-copies it and stores
      // the copy; later patches with the same material reuse that copy, so shared materials stay
      // shared in the copy.
      if (helper != null && other.Material_ != null)
      {
        var key = new ReferenceHelper(other.Material_);
        var mat = helper[key];
        if (mat == null)
        {
          Material_ = new BasicMaterial((BasicMaterial)other.Material, helper);
          helper[key] = Material_;
        }
        else
        {
          Material_ = (Material)mat;
        }
      }
      else
      {
        // Without a helper each copied patch gets its own deep copy of the material.
        Material_ = other.Material != null ? new BasicMaterial((BasicMaterial)other.Material) : null;
      }
    }

    #endregion

    #region public methodes

    /// <summary>
    /// Starts with an empty coordinate list and no attribute lists.
    /// </summary>
    public Patch(PatchType patchType)
    {
      PatchType_ = patchType;
    }
    /// <summary>
    /// The public point edits carry only the attributes the patch already has, by passing the
    /// presence of each list as the builder flags.
    /// </summary>
    public void SetPoint(int index, MapPoint point)
    {
      SetPoint(index, point, Ms_ != null, IDs_ != null, Normals_ != null);
    }
    public void InsertPoint(int index, MapPoint point)
    {
      InsertPoint(index, point, Ms_ != null, IDs_ != null, Normals_ != null);
    }
    public void AddPoint(MapPoint point)
    {
      InsertPoint(-1, point, Ms_ != null, IDs_ != null, Normals_ != null);
    }
    public MapPoint GetPoint(int index)
    {
      return GetPointBuilder(index).ToGeometry();
    }
    public void InsertPoints(int index, IEnumerable<MapPoint> points)
    {
      InsertPoints(index, points, Ms_ != null, IDs_ != null, Normals_ != null);
    }
    /// <summary>
    /// toIndex is exclusive: RemovePoints(1, 3) removes indices 1 and 2, and equal indices remove
    /// nothing.
    /// </summary>
    public void RemovePoints(int fromIndex, int toIndex)
    {
      if (Coords_.Count <= fromIndex || fromIndex < 0)
          throw new ArgumentOutOfRangeException();
      if (Coords_.Count < toIndex || toIndex < fromIndex)
          throw new ArgumentOutOfRangeException();
      if (fromIndex == toIndex)
          return;

      // Each attribute list is padded to the coordinate count first so RemoveRange cannot run past
      // a short list; coordinates are removed last so the padding uses the count before removal.
      if (IDs_ != null)
      {
          Utilities.SetListSize(ref IDs_, Coords_.Count, 0);
          IDs_.RemoveRange(fromIndex, toIndex - fromIndex);
      }
      if (Ms_ != null)
      {
          Utilities.SetListSize(ref Ms_, Coords_.Count, Double.NaN);
          Ms_.RemoveRange(fromIndex, toIndex - fromIndex);
      }
      if (TexCoords_ != null)
      {
          Utilities.SetListSize(ref TexCoords_, Coords_.Count, defaultTexture2D);
          TexCoords_.RemoveRange(fromIndex, toIndex - fromIndex);
      }
      if (Normals_ != null)
      {
          Utilities.SetListSize(ref Normals_, Coords_.Count, defaultNormal);
          Normals_.RemoveRange(fromIndex, toIndex - fromIndex);
      }

      Coords_.RemoveRange(fromIndex, toIndex - fromIndex);
    }

    /// <summary>
    /// Compares priority, every per-vertex list and the material; attribute lists go through
    /// BuilderUtil.EqualsAll, and two null materials count as equal.
    /// </summary>
    public bool IsEqual(Patch other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(other, this))
        return true;
      if (PatchPriority_ != other.PatchPriority_)
        return false;

      if (!BuilderUtil.EqualsAll<Coordinate3D>(Coords_, other.Coords_, (p1, p2) => p1.Equals(p2)))
        return false;
      if (!BuilderUtil.EqualsAll<int>(IDs, other.IDs, (p1, p2) => p1 == p2))
        return false;
      if (!BuilderUtil.EqualsAll<double>(Ms, other.Ms, (p1, p2) => equalDoubles(p1, p2)))
        return false;
      if (!BuilderUtil.EqualsAll<Coordinate3D>(Normals_, other.Normals_, (p1, p2) => p1.Equals(p2)))
        return false;
      if (!BuilderUtil.EqualsAll<Coordinate2D>(TexCoords_, other.TexCoords_, (p1, p2) => p1.Equals(p2)))
        return false;

      if (Material_ == null || other.Material_ == null)
      {
        if (Material_ != null || other.Material_ != null)
          return false;
      }
      else if (!Material_.IsEqual(other.Material_))
      {
        return false;
      }
      return true;
    }

    #endregion

    #region  public properties
    public PatchType PatchType
    {
      get { return PatchType_; }
      set { PatchType_ = value; }
    }

    /// <summary>
    /// The setters store copies of the incoming lists, while the getters return the live lists.
    /// Edits made through a getter can leave attribute counts out of step with Coords, which the
    /// size checks and padding elsewhere absorb.
    /// </summary>
    public IList<Coordinate3D> Coords
    {
      get { return Coords_; }
      set
      {
        if (value == null)
          throw new ArgumentNullException();

        Coords_ = new List<Coordinate3D>(value);
      }
    }
    public IList<double> Ms
    {
      get { return Ms_; }
      set
      {
        
        // Assigning null removes the attribute from the patch.
        Ms_ = value != null ? new List<double>(value) : null;
      }
    }
    public IList<int> IDs
    {
      get { return IDs_; }
      set
      {

        IDs_ = value != null ? new List<int>(value) : null;
      }
    }


    public IList<Coordinate3D> Normals
    {
      get { return Normals_; }
      set
      {
        Normals_ = value != null ? new List<Coordinate3D>(value) : null;
      }
    }

    public IList<Coordinate2D> TextureCoords2D
    {
      get { return TexCoords_; }
      set 
      { 
        TexCoords_ = value != null ? new List<Coordinate2D>(value) : null; 
      }
    }
    public Material Material
    {
      get { return Material_; }
      set { Material_ = value; }
    }

    public int PatchPriority
    {
      get { return PatchPriority_; }
      set { PatchPriority_ = value; }
    }

    #endregion


    #region internals

    /// <summary>
    /// The AssignHas methods add or drop one attribute list through Utilities.UpdateAttributeList,
    /// sized to the coordinate count with that attribute's fill value, and return its change flag.
    /// </summary>
    internal bool AssignHasMs(bool v)
    {
      return Utilities.UpdateAttributeList(ref Ms_, v, Coords_.Count, Double.NaN);
    }

    internal bool AssignHasIDs(bool v)
    {
      return Utilities.UpdateAttributeList(ref IDs_, v, Coords_.Count, 0);
    }

    internal bool AssignHasTexCoords(bool v)
    {
      return Utilities.UpdateAttributeList(ref TexCoords_, v, Coords_.Count, defaultTexture2D);
    }

    internal bool AssignHasNormals(bool v)
    {
      return Utilities.UpdateAttributeList(ref Normals_, v, Coords_.Count, defaultNormal);
    }


    /// <summary>
    /// A point without Z is stored with Z = 0. IDs and Ms come from the point only when the builder
    /// carries them and the point has them, else 0 or NaN. The normal and texture entry at the
    /// index are reset to the defaults.
    /// </summary>
    internal void SetPoint(int index, MapPoint point, bool hasM_fromBuilder, bool hasID_fromBuilder, bool hasNormal_fromBuilder)
    {
      if (Coords_.Count <= index || index < 0)
        throw new ArgumentOutOfRangeException();

      if (point == null || point.IsEmpty)
          throw new ArgumentException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      var coord = new Coordinate3D(point.X, point.Y, point.HasZ ? point.Z : 0);
      Coords_[index] = coord;
      if (hasID_fromBuilder)
      {
        Utilities.SetListSize(ref IDs_, Coords_.Count, 0);
        IDs_[index] = (hasID_fromBuilder && point.HasID) ? point.ID : 0;
      }
      if (hasM_fromBuilder)
      {
        Utilities.SetListSize(ref Ms_, Coords_.Count, Double.NaN);
        Ms_[index] = (hasM_fromBuilder && point.HasM) ? point.M : Double.NaN;
      }
      if (hasNormal_fromBuilder)
      {
        Utilities.SetListSize(ref Normals_, Coords_.Count, defaultNormal);
        Normals_[index] = defaultNormal;
      }
      if (TexCoords_ != null)
      {
        Utilities.SetListSize(ref TexCoords_, Coords_.Count, defaultTexture2D);
        TexCoords_[index] = defaultTexture2D;
      }
    
    }

    internal void InsertPoints(int indexBefore, IEnumerable<MapPoint> points, bool hasM_fromBuilder, bool hasID_fromBuilder, bool hasNormal_fromBuilder)
    {

      // A negative index means append at the end.
      if (indexBefore < 0)
        indexBefore = Coords_.Count;

      if (Coords_.Count < indexBefore)
        throw new ArgumentOutOfRangeException();

      if (points == null)
        throw new ArgumentException();

      // Present lists are padded to the current coordinate count before the insert, so the
      // InsertRange calls below land at the same index in every list.
      if (hasID_fromBuilder) Utilities.SetListSize(ref IDs_, Coords_.Count, 0);
      if (hasM_fromBuilder) Utilities.SetListSize(ref Ms_, Coords_.Count, Double.NaN);
      if (hasNormal_fromBuilder) Utilities.SetListSize(ref Normals_, Coords_.Count, defaultNormal);
      if (TexCoords_ != null) Utilities.SetListSize(ref TexCoords_, Coords_.Count, defaultTexture2D);

      // Collections supply their count as the list capacity; other sequences start with a capacity
      // of 8.
      var count = points is ICollection<MapPoint> ? ((ICollection<MapPoint>)points).Count : 8;
      List<Coordinate3D> buCoords = new List<Coordinate3D>(count);
      var buMs = Ms_ == null ? null : new List<double>(count);
      var buIDs = IDs_ == null ? null : new List<int>(count);
      var buNormals = Normals_ == null ? null : new List<Coordinate3D>(count);
      var buTextures = TexCoords_ == null ? null : new List<Coordinate2D>(count);
      // New points are gathered into side lists first, so an empty point throws before any
      // coordinates are inserted into the patch.
      foreach (var rp in points)
      {
        if (rp.IsEmpty)
          throw new ArgumentException();

        var p = new Coordinate3D(rp.X, rp.Y, rp.HasZ ? rp.Z : 0);
        buCoords.Add(p);
        if (buMs != null) buMs.Add(hasM_fromBuilder && rp.HasM ? rp.M : Double.NaN);
        if (buIDs != null) buIDs.Add(hasID_fromBuilder && rp.HasID ? rp.ID : 0);
        if (buNormals != null) buNormals.Add(defaultNormal);
        if (buTextures != null) buTextures.Add(defaultTexture2D);
      }

      Coords_.InsertRange(indexBefore, buCoords);
      if (Ms_ != null) Ms_.InsertRange(indexBefore, buMs);
      if (IDs_ != null) IDs_.InsertRange(indexBefore, buIDs);
      if (Normals_ != null) Normals_.InsertRange(indexBefore, buNormals);
      if (TexCoords_ != null) TexCoords_.InsertRange(indexBefore, buTextures);
    }

    /// <summary>
    /// Follows the same rules as InsertPoints for one point: negative index appends, a missing Z
    /// becomes 0, and attributes the builder lacks get 0, NaN or the default normal and texture.
    /// </summary>
    internal void InsertPoint(int indexBefore, MapPoint point, bool hasM_fromBuilder, bool hasID_fromBuilder, bool hasNormal_fromBuilder)
    {

      if (indexBefore < 0)
        indexBefore = Coords_.Count;

      if (Coords_.Count < indexBefore)
        throw new ArgumentOutOfRangeException();

      if (point == null || point.IsEmpty)
          throw new ArgumentException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      if (hasID_fromBuilder) Utilities.SetListSize(ref IDs_, Coords_.Count, 0);
      if (hasM_fromBuilder) Utilities.SetListSize(ref Ms_, Coords_.Count, Double.NaN);
      if (hasNormal_fromBuilder) Utilities.SetListSize(ref Normals_, Coords_.Count, defaultNormal);
      if (TexCoords_ != null) Utilities.SetListSize(ref TexCoords_, Coords_.Count, defaultTexture2D);

      var po = new Coordinate3D(point.X, point.Y, point.HasZ ? point.Z : 0);

      Coords_.Insert(indexBefore, po);
      if (Ms_ != null) Ms_.Insert(indexBefore, (hasM_fromBuilder && point.HasM ? point.M : Double.NaN));
      if (IDs_ != null) IDs_.Insert(indexBefore, (hasID_fromBuilder && point.HasID ? point.ID : 0));
      if (Normals_ != null) Normals_.Insert(indexBefore, defaultNormal);
      if (TexCoords_ != null) TexCoords_.Insert(indexBefore, defaultTexture2D);

    }
    /// <summary>
    /// The |= operator does not short-circuit, so every step runs even after an earlier change.
    /// Texture coordinates are not driven by the builder and are only resized. Returns true when
    /// any list was added, removed or resized.
    /// </summary>
    public bool SynchronizeAttributeAwarenessWithBuilder(MultipatchBuilderEx multipatchBuilder)
    {
      bool dirty = false;
      dirty |= AssignHasMs(multipatchBuilder.HasM);
      dirty |= AssignHasIDs(multipatchBuilder.HasID);
      dirty |= AssignHasNormals(multipatchBuilder.HasNormals);
      dirty |= SynchronizeAttributesListSize();
      return dirty;
    }
    /// <summary>
    /// Each present list is resized to the coordinate count through Utilities.SetListSize, with
    /// that attribute's fill value. The result is true when any of those calls reports a change.
    /// </summary>
    private bool SynchronizeAttributesListSize()
    {
      bool bRes = false;
      //check sizes
      if (Ms_ != null)
      {
        bRes |= Utilities.SetListSize(ref Ms_, Coords_.Count, Double.NaN, true);
      }

      if (IDs_ != null)
      {
        bRes |= Utilities.SetListSize(ref IDs_, Coords_.Count, 0, true);
      }

      if (Normals_ != null)
      {
        bRes |= Utilities.SetListSize(ref Normals_, Coords_.Count, defaultNormal, true);
      }

      if (TexCoords_ != null)
      {
        bRes |= Utilities.SetListSize(ref TexCoords_, Coords_.Count, defaultTexture2D, true);
      }

      return bRes;
    }

    /// <summary>
    /// Registers the material with a null value and then lets the material register its own
    /// references. This is the map the helper-taking copy constructor later fills with copies.
    /// </summary>
    internal void CollectUniqueReference(Dictionary<ReferenceHelper, object> helper)
    {
      if (Material_ != null)
      {
        ReferenceHelper rh = new ReferenceHelper(Material_);
        helper[rh] = null;
        Material_.CollectUniqueReference(helper);
      }
    }

    #endregion
  }
}

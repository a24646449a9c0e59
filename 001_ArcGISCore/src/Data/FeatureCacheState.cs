using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// Read-only snapshot returned by FeatureCacheManager.GetState. Its values are fixed at
  /// construction and do not follow later changes to the cache.
  /// </summary>
  internal sealed class FeatureCacheState
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly bool _isOpen;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly bool _isSuspended;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly bool _isEmpty;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Geometry.Geometry _shape;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal FeatureCacheState(bool isOpen, bool isSuspended, bool isEmpty, Geometry.Geometry shape)
    {
      _isOpen = isOpen;
      _isSuspended = isSuspended;
      _isEmpty = isEmpty;
      // The shape is null when the native state reported no cached geometry.
      _shape = shape;
    }

    public bool IsOpen
    {
      get
      {
        return _isOpen;
      }
    }

    public bool IsSuspended
    {
      get
      {
        return _isSuspended;
      }
    }

    public bool IsEmpty
    {
      get
      {
        return _isEmpty;
      }
    }

    public Geometry.Geometry Shape
    {
      get
      {
        return _shape;
      }
    }
  }
}

using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.Parcels
{
  /// <summary>
  /// A parcel type of a parcel fabric, as <see cref="ParcelFabric.GetParcelTypeInfo"/> returns it: its
  /// polygon and line feature classes and whether its parcels merge.
  /// </summary>
  public sealed class ParcelTypeInfo
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly IntPtr _polygonFeatureClassHandle;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly IntPtr _lineFeatureClassHandle;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Geodatabase _geodatabase;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ParcelTypeInfo(string name, bool mergesParcelFeatures, IntPtr lineFeatureClassHandle,
                            IntPtr polygonFeatureClassHandle, Geodatabase geodatabase)
    {
      Name = name;
      MergesParcelFeatures = mergesParcelFeatures;
      _lineFeatureClassHandle = lineFeatureClassHandle;
      _polygonFeatureClassHandle = polygonFeatureClassHandle;
      _geodatabase = geodatabase;
    }

    /// <summary>Gets the name of the parcel type.</summary>
    public string Name { get; }

    /// <summary>Gets whether parcels of this type merge into one feature.</summary>
    public bool MergesParcelFeatures { get; }

    /// <summary>The polygon feature class of the parcel type.</summary>
    public FeatureClass GetPolygonFeatureClass() => WrapFeatureClass(_polygonFeatureClassHandle);

    /// <summary>The line feature class of the parcel type (the parcels' perimeters).</summary>
    public FeatureClass GetLineFeatureClass() => WrapFeatureClass(_lineFeatureClassHandle);

    [EditorBrowsable(EditorBrowsableState.Never)]
    private FeatureClass WrapFeatureClass(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return null;
      // Each wrapper takes its own reference, so every call gives a feature class the caller disposes.
      Internal.Interop.IncrementReference(handle);
      return GeodatabaseUtil.CreateTableWrapper(handle, true, _geodatabase) as FeatureClass;
    }
  }
}

using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// <para>Represents a horizontal and/or vertical transformation between different geographic coordinate systems. It is used when projecting geometries between spatial references with different datums. Transformation between different datums is necessary because the size and shape parameters for each geographic coordinate system differ. This means that the coordinates of the same location in each geographic coordinate system will differ because they are based on different ellipsoids. This can lead to big positional discrepancies if two datasets with features in the same location are in different geographic coordinate systems based on different datums.</para>
  /// <para>This class is used to create a horizontal and/or vertical transformation to transform the geometries from the input spatial reference to the output spatial reference.</para>
  /// <para>Use static Create methods to guarantee the correct result given forward and backward inputs.</para>
  /// <para>The format of the json is:</para>
  /// <para>{</para>
  /// <para>"spatialReferenceBeforeTransform": SpatialReference,</para>
  /// <para>"spatialReferenceAfterTransform": SpatialReference,</para>
  /// <para>"transformationGridDataset": "String",</para>
  /// <para>"transformationWkid": "Int64",</para>
  /// <para>"transformationWkt": "String",</para>
  /// <para>"transformationName": "String",</para>
  /// <para>"isForward": boolean}</para>
  /// <para>or object is null</para>
  /// </summary>
  public sealed class HVDatumTransformation : DatumTransformation
  {
    private string _wkt;

    private string _name;

    private bool _isForward;

    /// <summary>
    /// <para>Creates a new HV transformation using the supplied wkid.</para>
    /// </summary>
    /// <param name="wkid"><para>wkid of the transformation.</para></param>
    /// <param name="transformForward"><para>Transformation direction of the transform.</para></param>
    /// <returns> HVDatumtransformation.</returns>
    public static HVDatumTransformation Create(int wkid, bool transformForward = true)
    {
      return new HVDatumTransformation(wkid, transformForward);
    }

    /// <summary>
    /// <para>Creates a new HV transformation using the supplied wkt.</para>
    /// </summary>
    /// <param name="wkt"><para>wkt of the transformation.</para></param>
    /// <param name="transformForward"><para>Transformation direction of the transform.</para></param>
    /// <returns> HVDatumtransformation.</returns>
    public static HVDatumTransformation Create(string wkt, bool transformForward = true)
    {
      return new HVDatumTransformation(wkt, transformForward);
    }

    /// <summary>
    /// A value of -1 marks a transformation defined only by WKT. The serialization code treats any
    /// wkid that is not positive as "use the WKT instead", so this default must stay at or below
    /// zero.
    /// </summary>
    private int _wkid = -1;

    //Create a new HV from an existing AO handle.
    internal HVDatumTransformation(IntPtr aoHandle, bool isForward)
    {
      try
      {
        int wkid;
        string wkt, gridDatasetName;
        wkid = GeographicTransformationIOP.GetDTInfoFromHandle(aoHandle, out _name, out wkt, out gridDatasetName);
        // The cache is created with true for this handle, which differs from InitHandle's false,
        // so any change here must keep the two ownership modes distinct. The spatial references
        // are not filled in at this point; they are read lazily later through
        // UpdateSpatialReferences.
        dtCache_ = DatumTransformationCacheHandle.Create(aoHandle, true);
        _wkid = wkid;
        _wkt = wkt;
        _isForward = isForward;
        // An empty grid name is normalized to null, so callers only ever have to test for null.
        // Without this step, code that checks for the absence of a grid would see two different
        // "no grid" values.
        GridDatasetName = ((gridDatasetName == null) || (gridDatasetName.Length == 0)) ? null : gridDatasetName;
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    //Returns an HV where the forward direction is flipped. Input and output spatial references
    //are also swapped.
    public override DatumTransformation GetInverse()
    {
      // The parameterless constructor skips InitHandle, so the copy has no native handle until the
      // fields below are set and InitHandle runs at the end. Calling InitHandle earlier would
      // build the handle from empty fields.
      HVDatumTransformation dt = new HVDatumTransformation();
      dt._wkid = this._wkid;
      dt._wkt = this._wkt;
      dt._name = this._name;
      dt._isForward = !this._isForward;
      dt.GridDatasetName = GridDatasetName;
      // The input and output references are read under the same lock that UpdateSpatialReferences
      // uses. This keeps a concurrent lazy load from being seen half-done, with only some of the
      // four references set when they are swapped.
      lock (lockThis)
      {
        dt._inputSR = this._outputSR;
        dt._outputSR = this._inputSR;
        dt._inputVCS = this._outputVCS;
        dt._outputVCS = this._inputVCS;
      }
      // The inverse builds its handle only from wkid and WKT, never from the direction. The
      // flipped direction is carried in the _isForward field alone, so the native object is the
      // same for both directions.
      dt.InitHandle();
      return dt;
    }

    /// <summary>
    /// <para>Determines the direction of the transformation.If true, then the transformation is applied from the input coordinate system to the output coordinate system. If false, then it is applied from output to input.</para>
    /// </summary>
    public override bool Forward
    {
      get
      {
        return _isForward;
      }
    }

    /// <summary>
    /// <para>Well-Known ID for HV datum transformations. A value of -1 indicates the transformation is custom or user defined.</para>
    /// </summary>
    public int Wkid
    {
      get { return _wkid; }
    }

    /// <summary>
    /// <para>Well-Known Text for transformation.</para>
    /// </summary>
    public string Wkt
    {
      get { return _wkt; }
    }

    /// <summary>
    /// <para>Default name for the transformation. This value is set if the WKID was used to construct the transformation.</para>
    /// </summary>
    public string Name
    {
      get { return _name; }
    }

    /// <summary>
    /// <para>Name of the datum transformation grid dataset to use. This may contain an absolute path.</para>
    /// </summary>
    internal string GridDatasetName { get; private set; }

    /// <summary>
    /// <para>Determines the direction of the transformation. If true, then the transformation is applied from the input coordinate system to the output coordinate system. If false, then it is applied from output to input.</para>
    /// </summary>
    public bool IsForward
    {
      get
      {
        return _isForward;
      }
    }

    /// <summary>
    /// Input spatial reference associated with the transformation.
    /// </summary>
    public override SpatialReference InputSpatialReference
    {
      get
      {
        // Each read first loads the spatial references lazily from the native object when none of
        // them are set yet. That covers instances built from a handle or from raw values, which
        // have no references supplied at construction.
        UpdateSpatialReferences();
        return _inputSR;
      }
    }

    /// <summary>
    /// Output spatial reference associated with the transformation.
    /// </summary>
    public override SpatialReference OutputSpatialReference
    {
      get
      {
        UpdateSpatialReferences();
        return _outputSR;
      }
    }

    //Create a new HV from an existing wkid
    internal HVDatumTransformation(int wkid, bool transformForward)
    {
      _wkid = wkid;
      _isForward = transformForward;
      SpatialReferenceProperties inputSRProps, outputSRProps;
      try
      {
        GeographicTransformationIOP.GetHVDatumInfoFromWkid(wkid, transformForward, out _name, out _wkt, out inputSRProps, out outputSRProps);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      // Both references come back already oriented for transformForward, because the direction was
      // passed to the lookup. This is why the constructor does not swap them afterwards.
      _inputSR = SpatialReference.Create(inputSRProps);
      _outputSR = SpatialReference.Create(outputSRProps);
      InitHandle();
    }

    //Create a new HV from an existing wkt
    internal HVDatumTransformation(string wkt, bool transformForward)
    {
      _wkt = wkt;
      _isForward = transformForward;
      SpatialReferenceProperties inputSRProps, outputSRProps;
      try
      {
        // The WKT path asks the native side for the wkid as well, so a known transformation given
        // as WKT can still report a positive Wkid. Serialization then prefers the wkid over the
        // text.
        GeographicTransformationIOP.GetHVDatumInfoFromWkt(wkt, transformForward, out _name, out _wkid, out inputSRProps, out outputSRProps);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      _inputSR = SpatialReference.Create(inputSRProps);
      _outputSR = SpatialReference.Create(outputSRProps);
      InitHandle();
    }

    internal HVDatumTransformation() : base()
    { }

    internal HVDatumTransformation(int wkid, string wkt, string name, bool isForward)
      : base()
    {
      _wkid = wkid;
      _wkt = wkt;
      _name = name;
      _isForward = isForward;
      InitHandle();
    }

    //Save to a stream
    internal override void SaveToStream(IStream stream)
    {
      try
      {
        string inputWkt, outputWkt, inputVcsWkt, outputVcsWkt;
        SpatialReferenceTiny inputSRTiny = Utilities.GetSRTinyAndWkt(_inputSR, out inputWkt, out inputVcsWkt);
        SpatialReferenceTiny outputSRTiny = Utilities.GetSRTinyAndWkt(_outputSR, out outputWkt, out outputVcsWkt);
        // An HV transformation is saved as a one-element chain. The false flag and the final true
        // are the opposite of the values the composite passes, so these two flags must not be
        // copied from the composite's save path.
        GeographicTransformationIOP.SaveDatumTransformationToStream(new int[] { _wkid }, new string[] { _wkt },
          new bool[] { this.IsForward }, false,
           inputSRTiny, inputWkt, inputVcsWkt, outputSRTiny, outputWkt, outputVcsWkt, true, stream);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    private void InitHandle()
    {
      try
      {
        IntPtr aoHV = GeographicTransformationIOP.CreateHV(_wkt, _wkid);
        // The handle is disposed once the cache has been created from it with false. The cache
        // therefore must not depend on this wrapper staying alive after the using block ends.
        using (var dtHandle = DatumTransformationHandle.CreateFromAOHandle(aoHV))
        {
          dtCache_ = DatumTransformationCacheHandle.Create(dtHandle.GetIntPtr(), false);
        }
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    private void UpdateSpatialReferences()
    {
      lock (lockThis)
      {
        // The load runs only when all four references are null. If even one is already set,
        // nothing is reloaded, so a partly filled object stays partial.
        if (_inputSR != null || _outputSR != null || _inputVCS != null || _outputVCS != null)
          return;
        try
        {
          using (var handle = DatumTransformationHandle.Create(this))
          {
            IntPtr aoInputSR, aoOutputSR, aoInputVCS;
            IntPtr aoOutputVCS = GeographicTransformationIOP.GetSRFromHV(handle.GetIntPtr(),
              _isForward, out aoInputSR, out aoOutputSR, out aoInputVCS);
            using (var inputSRHandle = SpatialReferenceHandle.CreateFromAOHandle(aoInputSR))
            using (var outputSRHandle = SpatialReferenceHandle.CreateFromAOHandle(aoOutputSR))
            using (var inputVCSHandle = VCSHandle.CreateFromAOHandle(aoInputVCS))
            using (var outputVCSHandle = VCSHandle.CreateFromAOHandle(aoOutputVCS))
            {
              // A zero pointer leaves that reference null. For example, a purely horizontal shift
              // would have both VCS pointers at zero, so both vertical references stay null.
              if (aoInputSR != IntPtr.Zero)
                _inputSR = SpatialReference.Create(aoInputSR);
              if (aoOutputSR != IntPtr.Zero)
                _outputSR = SpatialReference.Create(aoOutputSR);
              if (aoInputVCS != IntPtr.Zero)
                _inputVCS = VerticalCoordinateSystem.Create(aoInputVCS);
              if (aoOutputVCS != IntPtr.Zero)
                _outputVCS = VerticalCoordinateSystem.Create(aoOutputVCS);
            }
          }
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }
  }
}

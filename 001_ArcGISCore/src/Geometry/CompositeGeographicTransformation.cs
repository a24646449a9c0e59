using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// <para>Specifies a collection of Geographic transformations that are applied sequentially from in the forward or backward direction and are treated as a single transformation.</para>
  /// <para>This class is used when creating projections between spatial references that are built from multiple composite transformations. Use static Create methods to guarantee the correct result given forward and backward inputs.</para>
  /// <para>The format of the json is:</para>
  /// <para>{</para>
  /// <para>"spatialReferenceBeforeTransform": SpatialReference,</para>
  /// <para>"spatialReferenceAfterTransform": SpatialReference,</para>
  /// <para>"geographicTransformations": [List of GeographicTransformations]}</para>
  /// <para>or object is null</para>
  /// </summary>
  public sealed class CompositeGeographicTransformation : DatumTransformation
  {
    private List<GeographicTransformation> _transformations;

    /// <summary>
    /// <para>Creates a CompositeGeographicTransformation using a single geographic transformation defined by wkid.</para>
    /// </summary>
    /// <param name="wkid"><para>The wkid of the geographic transformation</para></param>
    /// <param name="transformForward"><para>The direction of the transformation with respect to the input and output spatial references. </para></param>
    public static CompositeGeographicTransformation Create(int wkid, bool transformForward = true)
    {
      return new CompositeGeographicTransformation(
        new GeographicTransformation(wkid, transformForward));
    }

    /// <summary>
    /// <para>Creates a CompositeGeographicTransformation using a single geographic transformation defined by wkt.</para>
    /// </summary>
    /// <param name="wkt"><para>The wkt of the geographic transformation</para></param>
    /// <param name="transformForward"><para>The direction of the transformation with respect to the input and output spatial references. </para></param>
    public static CompositeGeographicTransformation Create(string wkt, bool transformForward = true)
    {
      return new CompositeGeographicTransformation(
        new GeographicTransformation(wkt, transformForward));
    }

    /// <summary>
    /// <para>Creates a CompositeGeographicTransformation using a list of GeographicTransformations.</para>
    /// </summary>
    /// <param name="geoTransformations"><para>The list of geographic transformations.</para></param>
    public static CompositeGeographicTransformation Create(
      IEnumerable<GeographicTransformation> geoTransformations)
    {
      return new CompositeGeographicTransformation(geoTransformations);

    }

    private void InitHandle()
    {
      try
      {
        // Count is 0 when the list is null, so the arrays are empty and the native composite is
        // created with no elements. Creating an empty chain is therefore allowed rather than
        // treated as an error.
        int count = Count;
        var dtHandles = new DatumTransformationHandle[count];
        var dtPointerList = new IntPtr[count];
        var dtIsForward = new bool[count];
        try
        {
          for (int i = 0; i < count; i++)
          {
            // Every element needs its own native handle because the native composite takes raw
            // pointers. Each element's direction travels next to its pointer in a parallel array
            // at the same index.
            dtHandles[i] = DatumTransformationHandle.Create(this[i]);
            dtPointerList[i] = dtHandles[i].GetIntPtr();
            dtIsForward[i] = this[i].IsForward;
          }
          using (var inputSRHandle = SpatialReferenceHandle.Create(_inputSR))
          using (var outputSRHandle = SpatialReferenceHandle.Create(_outputSR))

          using (var handle = DatumTransformationHandle.CreateFromAOHandle(GeographicTransformationIOP.CreateCGT(
            inputSRHandle.GetIntPtr(),
            outputSRHandle.GetIntPtr(), dtPointerList, count, dtIsForward)))
          {
            dtCache_ = DatumTransformationCacheHandle.Create(handle.GetIntPtr(), false);
          }
        }
        finally
        {
          // The element handles are disposed even when the native create call fails. Entries that
          // were never reached stay null, which is why each one is checked before Dispose.
          for (int i = 0; i < count; i++)
          {
            if (dtHandles[i] != null)
              dtHandles[i].Dispose();
          }
        }

      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// <para>The number of GeographicTransformations that make up the composite.</para>
    /// </summary>
    public int Count
    {
      get
      {
        if (_transformations == null)
          return 0;
        return _transformations.Count();
      }
    }

    /// <summary>
    /// <para>The list of GeographicTransformation that make up the composite in the order they are to be applied.</para>
    /// </summary>
    public IList<GeographicTransformation> Transformations
    {
      get
      {
        return _transformations;
      }
    }

    /// <summary>
    /// <para>Get the GeographicTransformation at the index in the order they are to be applied.</para>
    /// </summary>
    /// <param name="index"><para>The index into the list of GeographicTransformations that are to be applied.</para></param>
    public GeographicTransformation this[int index]
    {
      get
      {
        if (_transformations == null)
          return null;
        // ElementAt throws for an index outside 0 to Count-1. A null list instead returns null for
        // any index, including negative ones, rather than throwing.
        return _transformations.ElementAt(index);
      }
    }

    /// <summary>
    /// <para>Returns a new CGT with each geotransformation flipped and in reverse order, the input and output and vcs inputs and outputs are also flipped.</para>
    /// </summary>
    public override DatumTransformation GetInverse()
    {
      // An empty composite inverts to another empty composite that has no list and no spatial
      // references.
      if (_transformations == null)
        return new CompositeGeographicTransformation();
      List<GeographicTransformation> inversedList = new List<GeographicTransformation>(this.Count);
      // Both order and direction are reversed. For the chain A then B, the inverse is B inverted
      // followed by A inverted, which undoes the steps last-first.
      for (int i = (Count - 1); i >= 0; i--)
      {
        inversedList.Add((GeographicTransformation)_transformations[i].GetInverse());
      }
      return new CompositeGeographicTransformation(inversedList);
    }

    /// <summary>
    /// <para>Output a CGT transformation as Json.</para>
    /// </summary>
    public override string ToJson()
    {
      int[] wkids = null;
      string[] wkts = null, names = null;
      bool[] isForward = null;
      // When the list is null these arrays stay null, so the JSON call receives nulls rather than
      // empty arrays and must cope with that case.
      GetTransformationProperties(ref wkids, ref wkts, ref names, ref isForward);
      string jsonStr = null;
      try
      {
        // Write out composite, but with each element flipped when needed
        jsonStr = GeographicTransformationIOP.DatumTransformationToJson(wkids, wkts, isForward, false);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      return jsonStr;
    }

    //? Internal methods only beyond here

    internal CompositeGeographicTransformation()
    {
      _transformations = null;
    }

    internal static List<GeographicTransformation> BuildListFromAO(IntPtr aoCGTHandle,
      bool isForward)
    {
      try
      {
        int count = GeographicTransformationIOP.GetDTElementCount(aoCGTHandle);
        var transformationList = new List<GeographicTransformation>(count);

        // For the reverse side, elements are read from the last index down. For example, with
        // count 3 the indices visited are 2, 1, 0, and each element's direction is flipped as it
        // is read.
        int i = isForward ? 0 : (count - 1);
        int step = isForward ? 1 : -1;
        for (int j = 0; j < count; j++)
        {
          IntPtr aoDTHandle;
          bool dtIsForward = (GeographicTransformationIOP.GetDTElement(aoCGTHandle, i, out aoDTHandle) != 0);
          using(var dtHandle = DatumTransformationHandle.CreateFromAOHandle(aoDTHandle))
          {
            if (!isForward)
              dtIsForward = !dtIsForward;
            // DT Forward is based on DT direction as well as whether we're creating forward or reverse side of the CGT
            var dt = DatumTransformation.Create(dtHandle.GetIntPtr(), dtIsForward, false);
            transformationList.Add((GeographicTransformation)dt);
          }
          i += step;
        }
        return transformationList;
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    internal CompositeGeographicTransformation(IntPtr aoCGTHandle, bool isForward)
    {
      _transformations = BuildListFromAO(aoCGTHandle, isForward);
      IntPtr aoInputSpatialReferenceHandle;
      IntPtr aoOutputSpatialReferenceHandle = GeographicTransformationIOP.GetSRFromGT(aoCGTHandle, isForward,
        out aoInputSpatialReferenceHandle);
      using (var sr1 = SpatialReferenceHandle.CreateFromAOHandle(aoInputSpatialReferenceHandle))
      using (var sr2 = SpatialReferenceHandle.CreateFromAOHandle(aoOutputSpatialReferenceHandle))
      {
        // Both references are mandatory here, so a composite built from a handle without them
        // fails with an ArgumentException rather than being created with null references.
        if (sr1.GetIntPtr() == IntPtr.Zero || sr2.GetIntPtr() == IntPtr.Zero)
          throw new ArgumentException("Internal Error - could not get spatial references from transformation");
        _inputSR = SpatialReference.Create(sr1.GetIntPtr());
        _outputSR = SpatialReference.Create(sr2.GetIntPtr());
      }
      // The handle is cached with true, matching the other handle-based constructors, unlike the
      // false used in InitHandle.
      dtCache_ = DatumTransformationCacheHandle.Create(aoCGTHandle, true);

    }

    //Create from an existing GT.
    internal CompositeGeographicTransformation(GeographicTransformation geoTransformation)
    {
      _transformations = new List<GeographicTransformation>() { geoTransformation };

      // A single-element composite simply takes over the element's own input and output
      // references, read through the properties so that an element whose references are
      // filled lazily has them filled first.
      _inputSR = geoTransformation.InputSpatialReference;
      _outputSR = geoTransformation.OutputSpatialReference;
      InitHandle();
    }

    //create from an ordered collection of GT's which apply to an input sr and output sr combination.
    internal CompositeGeographicTransformation(IEnumerable<GeographicTransformation> geoTransformations)
    {
      // The input is copied into a new list, so later changes to the caller's collection do not
      // affect this composite.
      _transformations = new List<GeographicTransformation>(geoTransformations);

      int[] wkids = null;
      string[] wkts = null, names = null;
      bool[] isForward = null;
      GetTransformationProperties(ref wkids, ref wkts, ref names, ref isForward);

      SpatialReferenceProperties inputSRProps, outputSRProps;
      try
      {
        // The end references are worked out natively from the whole chain rather than taken from
        // the first and last elements.
        GeographicTransformationIOP.GetCompositeGTSpatialReferences(wkids, wkts, isForward, out inputSRProps, out outputSRProps);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      _inputSR = SpatialReference.Create(inputSRProps);
      _outputSR = SpatialReference.Create(outputSRProps);
      InitHandle();
    }

    // Create from wkids, names, wkts
    internal CompositeGeographicTransformation(int[] wkids, string[] wkts, string[] names,
      bool[] isForward, bool getSpatialReferences = false)
    {
      // When names is null the list stays null and Count is 0. The wkids, wkts and isForward
      // arrays must be at least as long as names, or the indexing below throws.
      if (names != null)
      {
        int validTransformationsCount = names.Length;
        if (validTransformationsCount > 0)
        {
          // For an empty names array the list is never allocated. The loop does not run, so no
          // null dereference happens, and the result behaves like an empty composite.
          _transformations = new List<GeographicTransformation>(validTransformationsCount);
        }
        for (int i = 0; i < validTransformationsCount; i++)
        {
          GeographicTransformation gt = new GeographicTransformation(wkids[i], wkts[i], names[i], isForward[i]);
          _transformations.Add(gt);
        }
        if (getSpatialReferences)
        {
          SpatialReferenceProperties inputSRProps, outputSRProps;
          try
          {
            GeographicTransformationIOP.GetCompositeGTSpatialReferences(wkids, wkts, isForward, out inputSRProps, out outputSRProps);
          }
          catch (COMException ex)
          {
            throw GeometryExceptionTranslator.TranslateException(ex);
          }
          _inputSR = SpatialReference.Create(inputSRProps);
          _outputSR = SpatialReference.Create(outputSRProps);
        }
      }
      InitHandle();
    }

    //Create from wkids, names, wkts, where the input and output spatial references are already computed
    internal CompositeGeographicTransformation(int[] wkids, string[] wkts, string[] names, bool[] isForward,
      SpatialReferenceProperties inputSRProps, SpatialReferenceProperties outputSRProps) :
      this(wkids, wkts, names, isForward, false)
    {
      _inputSR = SpatialReference.Create(inputSRProps);
      _outputSR = SpatialReference.Create(outputSRProps);
      // The chained constructor has already called InitHandle without spatial references. This
      // second call replaces that cache with one built using the supplied references.
      InitHandle();
    }

    // Get wkid, wkt, name and isForward of transformations for serialization/deserialization purpose
    internal void GetTransformationProperties(ref int[] wkid, ref string[] wkt, ref string[] name, ref bool[] isForward)
    {
      var wkidList = new List<int>();
      var wktList = new List<string>();
      var nameList = new List<string>();
      var isForwardList = new List<bool>();
      if (_transformations != null)
      {
        foreach (var gt in _transformations)
        {
          // Zero and negative wkids both fall to the WKT branch. A known wkid is written with an
          // empty WKT, so exactly one of the two values identifies each element.
          if (gt.Wkid > 0)
          {
            // Ignore wkt if wkid is known
            wkidList.Add(gt.Wkid);
            wktList.Add("");
          }
          else
          {
            // Ignore wkid if wkid is -1.
            wkidList.Add(-1);
            wktList.Add(gt.Wkt);
          }
          nameList.Add(gt.Name);
          isForwardList.Add(gt.IsForward);
        }
        // The output arrays are assigned only when a list exists, so callers' null arrays stay
        // null for an empty composite.
        wkid = wkidList.ToArray();
        wkt = wktList.ToArray();
        name = nameList.ToArray();
        isForward = isForwardList.ToArray();
      }
    }

    //Save to a stream.
    internal override void SaveToStream(IStream stream)
    {
      try
      {
        int[] wkids = null;
        string[] wkts = null, names = null;
        bool[] isForward = null;
        GetTransformationProperties(ref wkids, ref wkts, ref names, ref isForward);
        string inputWkt, outputWkt, inputVcsWkt, outputVcsWkt;
        SpatialReferenceTiny inputSRTiny = Utilities.GetSRTinyAndWkt(_inputSR, out inputWkt, out inputVcsWkt);
        SpatialReferenceTiny outputSRTiny = Utilities.GetSRTinyAndWkt(_outputSR, out outputWkt, out outputVcsWkt);
        // The composite is saved with the flags true and then false, the reverse of what the HV
        // save uses. These flags must be kept distinct between the two save paths.
        GeographicTransformationIOP.SaveDatumTransformationToStream(wkids, wkts, isForward, true,
          inputSRTiny, inputWkt, inputVcsWkt, outputSRTiny, outputWkt, outputVcsWkt, false, stream);
      }

      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }
  }
}

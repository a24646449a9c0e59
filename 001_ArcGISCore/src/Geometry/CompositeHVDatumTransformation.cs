/*
 * Holds an ordered chain of HV datum transformations, together with input and output horizontal
 * spatial references and vertical coordinate systems, and mirrors them in a native composite
 * object. Each construction path first fills _transformations and whichever of _inputSR,
 * _outputSR, _inputVCS and _outputVCS it can, then calls InitHandle. InitHandle passes one native
 * handle and one direction flag per element, plus the four reference handles, to the native
 * CreateCHV call and keeps the result in dtCache_. XML, JSON and stream serialization all flatten
 * the chain through GetTransformationProperties into parallel arrays of wkids, wkts, names and
 * direction flags.
 */
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using static ArcGIS.Core.Internal.Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Composite horizontal-vertical datum transformation
  /// </summary>
  public sealed partial class CompositeHVDatumTransformation : DatumTransformation
  {
    /// <summary>
    /// The chain in application order. It is null after the parameterless constructor, or when
    /// SetTransformations_ receives null or empty names. It is an empty list for the "null"
    /// transformation built by CreateNull.
    /// </summary>
    private List<HVDatumTransformation> _transformations;

    /// <summary>
    /// Create a new Composite HV transformation from a single HV transformation.
    /// </summary>
    /// <param name="wkid">HV transformation wkid</param>
    /// <param name="transformForward"> Forward direction flag</param>
    /// <returns>The newly created object</returns>
    /// <remarks>
    /// <para>Input SR is generated from the first transformation; output SR from the last.</para>
    /// </remarks>
    public static CompositeHVDatumTransformation Create(int wkid, bool transformForward = true)
    {
      // The input and output references are copied from the single element in the constructor, not
      // derived by the native side.
      return new CompositeHVDatumTransformation(new HVDatumTransformation(wkid, transformForward));
    }

    /// <summary>
    /// Builds the native composite from the current list and references, so every constructor must
    /// call it last, after the list and references are set.
    /// </summary>
    private void InitHandle()
    {
      try
      {
        int count = this.Count;
        // These three arrays are filled in parallel, so index i of each describes element i. When
        // Count is 0 they are empty and the composite carries only the references.
        var hvTransHandles = new DatumTransformationHandle[count];
        var hvTransPtrs = new IntPtr[count];
        var isForwardList = new bool[count];
        try
        {
          for (int i = 0; i < count; i++)
          {
            // If a handle creation throws partway through the loop, the remaining slots stay null;
            // the finally block uses ?. to dispose only the handles that were created.
            hvTransHandles[i] = DatumTransformationHandle.Create(this[i]);
            hvTransPtrs[i] = hvTransHandles[i].GetIntPtr();
            isForwardList[i] = this[i].IsForward;
          }

          using (var inSRHandle = SpatialReferenceHandle.Create(_inputSR))
          {
            using (var outSRHandle = SpatialReferenceHandle.Create(_outputSR))
            {
              using (var inVCSHandle = VCSHandle.Create(_inputVCS))
              {
                using (var outVCSHandle = VCSHandle.Create(_outputVCS))
                {
                  using (var hvCompHandle =
                         DatumTransformationHandle.CreateFromAOHandle(
                           GeographicTransformationIOP.CreateCHV(inSRHandle.GetIntPtr(), outSRHandle.GetIntPtr(),
                             inVCSHandle.GetIntPtr(), outVCSHandle.GetIntPtr(), hvTransPtrs, count, isForwardList)))
                  {
                    // The composite handle is disposed when its using block ends, while the cache
                    // is created with the ownership flag false.
                    dtCache_ = DatumTransformationCacheHandle.Create(hvCompHandle.GetIntPtr(),
                      false); // don't own composite
                  }
                }
              }
            }
          }
        }
        finally
        {
          // The per-element handles are needed only during CreateCHV and are released on both the
          // success path and the failure path.
          for (int i = 0; i < count; i++)
            hvTransHandles[i]?.Dispose();
        }
      }
      catch (COMException comEx)
      {
        // Native COM failures are turned into the library's geometry exceptions, here and in the
        // other catch blocks of this class.
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Reads the elements of a native composite into a managed list. When isForward is false, the
    /// list describes the inverse chain: elements are read from last to first, and each element's
    /// direction flag is flipped.
    /// </summary>
    internal static List<HVDatumTransformation> BuildListFromAO(IntPtr aoCHVHandle, bool isForward)
    {
      try
      {
        int count = GeographicTransformationIOP.GetDTElementCount(aoCHVHandle);
        var dtList = new List<HVDatumTransformation>(count);
        // Example with count 3 and isForward false: eIndex starts at 2 and delta is -1, so
        // elements are read at 2, 1, 0.
        int eIndex = isForward ? 0 : (count - 1);
        int delta = isForward ? 1 : (-1);
        for (int n = 0; n < count; n++)
        {
          int ieForward = GeographicTransformationIOP.GetDTElement(aoCHVHandle, eIndex, out var aoDTHandle);
          bool isElementForward = (ieForward != 0);
          using (var DTHandle = DatumTransformationHandle.CreateFromAOHandle(aoDTHandle))
          {
            // An element stored as forward (ieForward nonzero) becomes non-forward in the reversed
            // list, and the reverse also holds.
            if (isForward == false)
              isElementForward = !(isElementForward);
            var dt = DatumTransformation.Create(DTHandle.GetIntPtr(), isElementForward, false);
            // The cast throws InvalidCastException if the native element does not produce an
            // HVDatumTransformation.
            dtList.Add((HVDatumTransformation)dt);
          }

          eIndex += delta;
        }

        return dtList;
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    /// <summary>
    /// The chained list constructor runs first. It builds the list, derives the references through
    /// GetHVCompositeSpatialReferences and calls InitHandle before this body executes.
    /// </summary>
    internal CompositeHVDatumTransformation(IntPtr aoCHVHandle, bool isForward) : this(BuildListFromAO(aoCHVHandle, isForward))
    {
      try
      {
        // The return value is the output vertical coordinate system handle. It is used under that
        // name below for _outputVCS.
        var hvInSRHandle = GeographicTransformationIOP.GetSRFromHV(aoCHVHandle, isForward,
          out var inputSRHandle, out var outputSRHandle, out var inputVCSHandle);

        using (var inSRHandle = SpatialReferenceHandle.CreateFromAOHandle(inputSRHandle))
        {
          using (var outSRHandle = SpatialReferenceHandle.CreateFromAOHandle(outputSRHandle))
          {
            using (var inVCSHandle = VCSHandle.CreateFromAOHandle(inputVCSHandle))
            {
              using (var outVCSHandle = VCSHandle.CreateFromAOHandle(hvInSRHandle))
              {
                // Each field is replaced only when the native side returned a non-zero pointer;
                // otherwise the value set by the chained constructor remains. The native composite
                // created in that constructor is not rebuilt after these assignments.
                if (inputSRHandle != IntPtr.Zero)
                  this._inputSR = SpatialReference.Create(inSRHandle.GetIntPtr());

                if (outputSRHandle != IntPtr.Zero)
                  this._outputSR = SpatialReference.Create(outSRHandle.GetIntPtr());

                if (inputVCSHandle != IntPtr.Zero)
                  this._inputVCS = VerticalCoordinateSystem.Create(inVCSHandle.GetIntPtr());

                if (hvInSRHandle != IntPtr.Zero)
                  this._outputVCS = VerticalCoordinateSystem.Create(outVCSHandle.GetIntPtr());
              }
            }
          }
        }
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Create a new Composite HV transformation from a single HV transformation.
    /// </summary>
    /// <param name="wkt">HV transformation wkt</param>
    /// <param name="transformForward"> Forward direction flag</param>
    /// <returns>The newly created object</returns>
    /// <remarks>
    /// <para>Input SR is generated from the first transformation; output SR from the last.</para>
    /// </remarks>
    public static CompositeHVDatumTransformation Create(string wkt, bool transformForward = true)
    {
      return new CompositeHVDatumTransformation(new HVDatumTransformation(wkt, transformForward));
    }

    /// <summary>
    /// Create a composite HV datum transformation from an XML string.
    /// </summary>
    /// <param name="xmlString">The XML string with the HV compsite properties information</param>
    /// <returns>The newly created object</returns>
    public static CompositeHVDatumTransformation CreateFromXml(string xmlString)
    {
      // An empty string also raises ArgumentNullException, not only null.
      if (string.IsNullOrEmpty(xmlString))
      {
        throw new ArgumentNullException();
      }

      int[] wkids;
      string[] wkts, names;
      bool[] isForwards;
      SpatialReferenceProperties inSRProps, outSRProps;
      try
      {
        // The native parser returns the element data as parallel arrays plus both reference
        // property sets. These feed the constructor that takes explicit spatial reference
        // properties.
        GeographicTransformationIOP.XMLToHVComposite(xmlString, out wkids,
          out wkts, out names, out isForwards, out inSRProps, out outSRProps);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }

      return new CompositeHVDatumTransformation(wkids, wkts, names, isForwards, inSRProps, outSRProps);
    }

    /// <summary>
    /// Create a composite HV transformation from a pre-constructed list.
    /// </summary>
    /// <param name="hvTransformations">The list of HV transformations.</param>
    /// <returns>The newly created object</returns>
    /// <remarks>
    /// <para>Input SR is generated from the first transformation; output SR from the last.</para>
    /// </remarks>
    public static CompositeHVDatumTransformation Create(IEnumerable<HVDatumTransformation> hvTransformations)
    {
      // The sequence is copied into a new list, and the input and output references are derived by
      // the native side from the element wkids, wkts and directions.
      return new CompositeHVDatumTransformation(hvTransformations);
    }

    /// <summary>
    /// Create a \"null\" transformation between the given spatial references - i.e. a \"composite\" with no internal transformations.
    /// </summary>
    /// <param name="inputSR">The horizontal and vertical spatial references of the input datum(s)</param>
    /// <param name="outputSR">The horizontal and vertical spatial references of the output datum(s)</param>
    /// <param name="transformForward">Transformation direction flag</param>
    /// <returns>The newly created object</returns>
    public static CompositeHVDatumTransformation CreateNull(SpatialReference inputSR, SpatialReference outputSR,
      bool transformForward = true)
    {
      // Produces a composite with zero elements, whose vertical coordinate systems are taken from
      // each spatial reference's VCS wkid and wkt.
      return new CompositeHVDatumTransformation(inputSR, outputSR, transformForward);
    }

    /// <summary>
    /// Get the count of embedded HV transformations in a composite transformation.
    /// </summary>
    public int Count => _transformations == null ? 0 : _transformations.Count<HVDatumTransformation>();

    /// <summary>
    /// Return the list of HV transformations embedded in the composite transformation.
    /// </summary>
    /// <remarks>
    /// <para>An empty list is returned if there are no embedded transformations, which is true of the composite \"null\" transformation.</para>
    /// </remarks>
    public IList<HVDatumTransformation> Transformations => _transformations;

    /// <summary>
    /// The embedded HV transformation at the specified offset. Offsets run from 0 to Count - 1.
    /// </summary>
    /// <param name="index">The array index counting from 0</param>
    /// <returns>The embedded transformation at the specified index</returns>
    public HVDatumTransformation this[int index] => _transformations == null ? null : _transformations.ElementAt(index);

    /// <summary>
    /// Get the inverse of the transformation.
    /// </summary>
    /// <returns>The inverse datum transformation</returns>
    /// <remarks>
    /// <para> This method keeps no internal representation of the inverse transformation, but simply creates a new composite transformation containing the reverse list of embedded transformations with their IsForward flags inverted.</para>
    /// </remarks>
    public override DatumTransformation GetInverse()
    {
      // A composite with a null list inverts to another such composite. That result is made by the
      // parameterless constructor, which does not call InitHandle.
      if (_transformations == null)
        return new CompositeHVDatumTransformation();
      var list = new List<HVDatumTransformation>(this.Count);
      // Example: a chain [A forward, B reversed] becomes [inverse of B, inverse of A]. The last
      // step is undone first, and each element's GetInverse supplies the flipped direction.
      for (int ie = this.Count - 1; ie >= 0; --ie)
      {
        list.Add((HVDatumTransformation)this._transformations[ie].GetInverse());
      }

      // Going through the list constructor re-derives the input and output references for the
      // reversed chain and builds a new native composite.
      return new CompositeHVDatumTransformation(list);
    }

    /// <summary>
    /// Serialize the object to an XML string.
    /// </summary>
    /// <returns>An XML string containing the object state.</returns>
    public string ToXml()
    {
      int[] wkids = null;
      string[] wkts = null;
      string[] names = null;
      bool[] isForwards = null;
      // If _transformations is null, the arrays remain null and are passed as such to the native
      // serializers. The names array is filled but not written by any of the three branches.
      GetTransformationProperties(ref wkids, ref wkts, ref names, ref isForwards);
      string xmlString = null;
      // The branch is chosen by which references are present. Both horizontal references give a
      // full HV document; otherwise both vertical systems give a vertical-only document; otherwise
      // only the element chain is written.
      if (_inputSR != null && _outputSR != null)
      {
        string inputSRWKT;
        string outputSRWKT;
        string inputVCSWKT, outputVCSWKT;
#pragma warning disable CS0219
        SpatialReferenceTiny inputSRTiny = default, outputSRTiny = default;
#pragma warning restore CS0219
        // Each spatial reference is split into its compact form plus horizontal and vertical WKT
        // strings for the native writer.
        inputSRTiny = Utilities.GetSRTinyAndWkt(_inputSR, out inputSRWKT, out inputVCSWKT);
        outputSRTiny = Utilities.GetSRTinyAndWkt(_outputSR, out outputSRWKT, out outputVCSWKT);
        try
        {
          xmlString = GeographicTransformationIOP.HVCompositeToXML(wkids, wkts, isForwards, inputSRTiny,
            inputSRWKT, inputVCSWKT, outputSRTiny, outputSRWKT, outputVCSWKT);
        }
        catch (COMException comEx)
        {
          throw GeometryExceptionTranslator.TranslateException(comEx);
        }
      }
      else if (_inputVCS != null && _outputVCS != null)
      {
        try
        {
          xmlString = GeographicTransformationIOP.VerticalTransformToXML(wkids, wkts, isForwards, _inputVCS._wkid,
            _inputVCS._wkt, _outputVCS._wkid, _outputVCS._wkt);
        }
        catch (COMException comEx)
        {
          throw GeometryExceptionTranslator.TranslateException(comEx);
        }
      }
      else
      {
        try
        {
          xmlString = GeographicTransformationIOP.HVCompositeToXMLNoSR(wkids, wkts, isForwards);
        }
        catch (COMException comEx)
        {
          throw GeometryExceptionTranslator.TranslateException(comEx);
        }
      }

      return xmlString;
    }

    public override string ToJson()
    {
      int[] wkids = null;
      string[] wkts = null;
      string[] names = null;
      bool[] isForwards = null;
      GetTransformationProperties(ref wkids, ref wkts, ref names, ref isForwards);
      string jsonString = null;
      try
      {
        // Only the element chain is passed, so the JSON carries no input or output references.
        jsonString = GeographicTransformationIOP.DatumTransformationToJson(wkids, wkts, isForwards, true);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }

      return jsonString;
    }

    /// <summary>
    /// Used only where a composite without elements or a native handle is needed, such as
    /// GetInverse on a null list.
    /// </summary>
    internal CompositeHVDatumTransformation()
    {
      this._transformations = null;
    }

    internal CompositeHVDatumTransformation(HVDatumTransformation hvTransformation)
    {
      this._transformations = new List<HVDatumTransformation> {hvTransformation};
      // Both the horizontal references and the vertical systems come straight from the single
      // element.
      this._inputSR = hvTransformation._inputSR;
      this._outputSR = hvTransformation._outputSR;
      this._inputVCS = hvTransformation._inputVCS;
      this._outputVCS = hvTransformation._outputVCS;
      InitHandle();
    }

    internal CompositeHVDatumTransformation(IEnumerable<HVDatumTransformation> hvTransformations)
    {
      // Copying into a new list means later changes to the caller's collection do not alter this
      // chain.
      this._transformations = new List<HVDatumTransformation>(hvTransformations);
      int[] wkids = null;
      string[] wkts = null;
      string[] names = null;
      bool[] isForwards = null;
      GetTransformationProperties(ref wkids, ref wkts, ref names, ref isForwards);
      SpatialReferenceProperties inSRProps, outSRProps;
      try
      {
        // Only the horizontal spatial references are derived here; _inputVCS and _outputVCS are
        // left unset by this constructor.
        GeographicTransformationIOP.GetHVCompositeSpatialReferences(wkids, wkts, isForwards, out inSRProps,
          out outSRProps);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }

      this._inputSR = SpatialReference.Create(inSRProps);
      this._outputSR = SpatialReference.Create(outSRProps);
      InitHandle();
    }

    internal CompositeHVDatumTransformation(int[] wkids, string[] wkts, string[] names, bool[] isForward,
      bool getSpatialReferences = false)
    {
      SetTransformations_(wkids, wkts, names, isForward);
      // When the flag is false, all four reference fields stay null before InitHandle runs.
      if (getSpatialReferences)
      {
        SpatialReferenceProperties inSRProps, outSRProps;
        try
        {
          GeographicTransformationIOP.GetHVCompositeSpatialReferences(wkids, wkts, isForward, out inSRProps,
            out outSRProps);
        }
        catch (COMException comEx)
        {
          throw GeometryExceptionTranslator.TranslateException(comEx);
        }

        this._inputSR = SpatialReference.Create(inSRProps);
        this._outputSR = SpatialReference.Create(outSRProps);
      }

      InitHandle();
    }

    internal CompositeHVDatumTransformation(int[] wkids, string[] wkts, string[] names,
      bool[] isForward, SpatialReferenceProperties inputSRProps, SpatialReferenceProperties outputSRProps)
    {
      SetTransformations_(wkids, wkts, names, isForward);
      // Used by CreateFromXml and LoadFromStream, where the reference properties come from the
      // serialized data and are not derived.
      this._inputSR = SpatialReference.Create(inputSRProps);
      this._outputSR = SpatialReference.Create(outputSRProps);
      InitHandle();
    }

    internal CompositeHVDatumTransformation(SpatialReference inputSR, SpatialReference outputSR, bool transformForward)
    {
      this._transformations = new List<HVDatumTransformation>();
      this._inputSR = inputSR;
      this._outputSR = outputSR;
      // Both arguments must be non-null, because their VcsWkid and VcsWkt are read here.
      this._inputVCS = new VerticalCoordinateSystem(inputSR.VcsWkid, inputSR.VcsWkt);
      this._outputVCS = new VerticalCoordinateSystem(outputSR.VcsWkid, outputSR.VcsWkt);
      InitHandle();
    }

    /// <summary>
    /// Fills the ref arrays only when _transformations is not null; otherwise the caller's values,
    /// null at every call site here, are left unchanged.
    /// </summary>
    internal void GetTransformationProperties(ref int[] wkid, ref string[] wkt, ref string[] name, ref bool[] isForward)
    {
      var wkidList = new List<int>();
      var wktList = new List<string>();
      var nameList = new List<string>();
      var isForwardList = new List<bool>();
      if (_transformations != null)
      {
        foreach (HVDatumTransformation trans in _transformations)
        {
          // A positive wkid is written with an empty wkt; otherwise the wkid is -1 and the
          // element's wkt carries the definition. Example: an element with Wkid 0 yields (-1, its
          // Wkt).
          if (trans.Wkid > 0)
          {
            wkidList.Add(trans.Wkid);
            wktList.Add("");
          }
          else
          {
            wkidList.Add(-1);
            wktList.Add(trans.Wkt);
          }

          nameList.Add(trans.Name);
          isForwardList.Add(trans.IsForward);
        }

        wkid = wkidList.ToArray();
        wkt = wktList.ToArray();
        name = nameList.ToArray();
        isForward = isForwardList.ToArray();
      }
    }

    internal static CompositeHVDatumTransformation LoadFromStream(System.Runtime.InteropServices.ComTypes.IStream stream)
    {
      if (stream == null)
      {
        throw new ArgumentNullException();
      }

      int[] wkids;
      string[] wkts, names;
      bool[] isForwards;
      SpatialReferenceProperties inSRProps, outSRProps;
      bool bloaded;
      try
      {
        // The HVSerialized output is discarded; only the returned flag decides whether a composite
        // is built.
        bloaded =
          GeographicTransformationIOP.LoadDatumTransformationFromStream(stream, out wkids,
            out wkts, out names, out isForwards, out var HVSerialized, out inSRProps,
            out outSRProps);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }

      if (bloaded)
      {
        return new CompositeHVDatumTransformation(wkids, wkts, names, isForwards, inSRProps, outSRProps);
      }

      // A load that reports false yields null rather than an exception, so callers must check the
      // result.
      return null;
    }

    internal override void SaveToStream(System.Runtime.InteropServices.ComTypes.IStream stream)
    {
      try
      {
        int[] wkids = null;
        string[] wkts = null;
        string[] names = null;
        bool[] isForwards = null;
        GetTransformationProperties(ref wkids, ref wkts, ref names, ref isForwards);
        string inputSRWKT, inputVCSWKT, outputSRWKT, outputVCSWKT;
        // Both references are always split into compact form and WKT, unlike ToXml, which branches
        // on which references are present.
        var inputSRTiny = Utilities.GetSRTinyAndWkt(_inputSR, out inputSRWKT, out inputVCSWKT);
        var outputSRTiny = Utilities.GetSRTinyAndWkt(_outputSR, out outputSRWKT, out outputVCSWKT);
        GeographicTransformationIOP.SaveDatumTransformationToStream(wkids, wkts, isForwards, true, inputSRTiny, inputSRWKT,
          inputVCSWKT, outputSRTiny, outputSRWKT, outputVCSWKT, true, stream);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    /// <summary>
    /// wkids, wkts and isForward are indexed in step with names, so each must be at least
    /// names.Length long or the indexing throws.
    /// </summary>
    private void SetTransformations_(int[] wkids, string[] wkts, string[] names, bool[] isForward)
    {
      if (names != null)
      {
        int len = names.Length;
        // With an empty names array the list is never allocated and stays null, so the loop below
        // does not run against a null list.
        if (len > 0)
        {
          this._transformations = new List<HVDatumTransformation>(len);
        }

        for (int i = 0; i < len; i++)
        {
          var dt = new HVDatumTransformation(wkids[i], wkts[i], names[i], isForward[i]);
          _transformations.Add(dt);
        }
      }
    }
  }
}

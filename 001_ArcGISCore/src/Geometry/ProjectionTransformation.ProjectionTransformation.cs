using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// ProjectionTransformation encapsulates the logic required to transform a geometry
  /// or collection of geometries from one spatial reference to another.
  /// </summary>
  /// <remarks>
  /// <para>This object is a lightweight encapsulation of a <see cref="DatumTransformation"/> which handles consistent
  /// transformations between geographic coordinate systems and between geographic and
  /// projected coordinate systems.</para>
  /// </remarks>
  public sealed class ProjectionTransformation
  {
    /// <summary>
    /// Set from the requested search type, then replaced after construction by whether the chosen
    /// transformation is a CompositeHVDatumTransformation.
    /// </summary>
    internal bool _isVertical;
    private SpatialReference _inputSR;
    private SpatialReference _outputSR;
    private DatumTransformation _transformation;

    private enum FindTransformationType
    {
      Horizontal,
      HorizontalVertical
    }

    /// <summary>
    /// Constructs a default identity transformation.
    /// </summary>
    private ProjectionTransformation()
    {
      _transformation = null;
    }

    /// <summary>Create a ProjectionTransformation from the environment settings.</summary>
    /// <param name="inputSR">The input spatial reference.</param>
    /// <param name="outputSR">The output spatial reference.</param>
    /// <returns><c>ProjectionTransformation</c>.</returns>
    public static ProjectionTransformation CreateFromEnvironment(SpatialReference inputSR, SpatialReference outputSR)
    {
      return new ProjectionTransformation(inputSR, outputSR, true,
                                      FindTransformationType.Horizontal);
    }

    /// <summary>
    /// Creates a ProjectionTransformation for use with a mathematical
    /// transformation or to query the transformation properties.
    /// </summary>
    /// <param name="inputSR">
    /// The input spatial reference.
    /// </param>
    /// <param name="outputSR">
    /// The output spatial reference.
    /// </param>
    /// <param name="extentOfInterest">
    /// The extent of interest. You may optionally specify a null value.
    /// </param>
    /// <returns><c>ProjectionTransformation</c>.</returns>
    public static ProjectionTransformation Create(SpatialReference inputSR, SpatialReference outputSR,
                                      Envelope extentOfInterest = null)
    {
      return new ProjectionTransformation(inputSR, outputSR, false,
                                      FindTransformationType.Horizontal, extentOfInterest);
    }

    /// <summary>
    /// Creates a ProjectionTransformation that supports transformation of both
    /// horizontal and vertical coordinate systems and can be used for transformation
    /// or querying the transformation properties. To use this transformation
    /// successfully, the spatial references associated with the transformation must
    /// each have a vertical coordinate system name associated with them.
    /// </summary>
    /// <param name="inputSR">
    /// The input spatial reference.
    /// </param>
    /// <param name="outputSR">
    /// The output spatial reference.
    /// </param>
    /// <param name="extentOfInterest">
    /// The extent of interest. You may optionally specify a null value.
    /// </param>
    /// <returns><c>ProjectionTransformation</c>.</returns>
    public static ProjectionTransformation CreateWithVertical(SpatialReference inputSR, SpatialReference outputSR,
                                                  Envelope extentOfInterest = null)
    {
      return new ProjectionTransformation(inputSR, outputSR, false,
                                      FindTransformationType.HorizontalVertical, extentOfInterest);
    }

    /// <summary>
    /// Creates a projection transformation with a passed in datum transformation.
    /// </summary>
    /// <param name="inputSR">
    /// The input spatial reference.
    /// </param>
    /// <param name="outputSR">
    /// The output spatial reference.
    /// </param>
    /// <param name="datumTransformation">
    /// The transformation to use.
    /// </param>
    /// <returns><c>ProjectionTransformation</c>.</returns>
    public static ProjectionTransformation CreateEx(SpatialReference inputSR,
                                        SpatialReference outputSR,
                                        DatumTransformation datumTransformation)
    {
      return new ProjectionTransformation(inputSR, outputSR,
                                      datumTransformation);
    }

    /// <summary>
    /// Gets the spatial reference object of the input coordinate system of the projection transformation.
    /// </summary>
    public SpatialReference InputSpatialReference => _inputSR;

    /// <summary>
    /// Gets the spatial reference object of the output coordinate system of the projection transformation.
    /// </summary>
    public SpatialReference OutputSpatialReference => _outputSR;

    /// <summary>
    /// Gets the datum transformation used in geographic transformations during conversions between geographic and projected coordinate systems.
    /// </summary>
    public DatumTransformation Transformation => _transformation;

    /// <summary>
    /// The inverse of the projection transformation.
    /// </summary>
    /// <returns><c>ProjectionTransformation</c>.</returns>
    /// <remarks>
    /// <para>This method performs the opposite transformation.</para>
    /// </remarks>
    public ProjectionTransformation GetInverse()
    {
      // A null transformation means none was found or needed, so the inverse just swaps fresh
      // copies of the two spatial references.
      if (_transformation == null)
      {
        //
        // The identity is its own inverse.  Anyway, the only
        // time we have a null transformation is when none is needed.
        //
        return new ProjectionTransformation
        {
          _inputSR = SpatialReferenceBuilder.CreateSpatialReference(_outputSR),
          _outputSR = SpatialReferenceBuilder.CreateSpatialReference(_inputSR)
        };
      }
      // Return a new projection transformation that reverses the input
      // and output.
      return new ProjectionTransformation(_outputSR, _inputSR,
                                      _transformation.GetInverse());
    }

    /// <summary>
    /// Searches for all transformations between a given pair of spatial references.
    /// </summary>
    /// <param name="inputSR">
    /// The input spatial reference.
    /// </param>
    /// <param name="outputSR">
    /// The output spatial reference.
    /// </param>
    /// <param name="extentOfInterest">The extent of interest. You may optionally specify a null value. </param>
    /// <param name="numResults">The number of results to return.</param>
    /// <param name="vertical">Set <i>vertical</i> to true to search for the transformations that work with vertical units..</param>
    /// <returns>A list of <c>ProjectionTransformation</c>.</returns>
    /// <exception cref="T:System.ArgumentNullException">Thrown when either <i>inputSR</i> or <i>outputSR</i> is null.</exception>
    /// <exception cref="T:System.ArgumentException">Thrown when <i>vertical</i> is true and either one of inputSR or outputSR has no vertical coordinate system.</exception>
    public static List<ProjectionTransformation> FindTransformations(SpatialReference inputSR,
                                                     SpatialReference outputSR,
                                                     Envelope extentOfInterest = null,
                                                     int numResults = 1, bool vertical = false)
    {
      // Both references are checked before anything else so the vertical test below never
      // dereferences null.
      if (inputSR == null || outputSR == null)
      {
        throw new ArgumentNullException();
      }

      if (vertical)
      {
        if (!inputSR.HasVcs || !outputSR.HasVcs)
        {
          throw new ArgumentException(GeometryResources.SpatialReferenceMustHaveVCS);
        }
      }

      var transformations =
        new List<ProjectionTransformation>();
      // Zero requested results or an image reference returns an empty list without calling native
      // code.
      if (numResults == 0 || inputSR.IsImage || outputSR.IsImage)
      {
        return transformations;
      }
      // Extract to access the wkt and wkid as well
      var sr = Utilities.GetSRTinyAndWkt(inputSR, out string toCSWkt, out string toGeogCSWkt);
      var outSr = Utilities.GetSRTinyAndWkt(outputSR, out string outCSWkt, out string outGeogCSWkt);

      // fill in the extent based on the input spatial reference, if the value passed in is null
      if (extentOfInterest == null)
        extentOfInterest = EnvelopeBuilderEx.CreateEnvelope(inputSR);

      var typ = vertical ? FindTransformationType.HorizontalVertical : FindTransformationType.Horizontal;
      string[] paramArray = null;

      try
      {
        GeographicTransformationIOP.GetTransformWkidStringList(
            sr, toCSWkt, toGeogCSWkt,
            outSr, outCSWkt, outGeogCSWkt,
            (int)typ, numResults,
            Utilities.BufferFromGeometry(extentOfInterest),
            extentOfInterest.IsKnownSimple,
            out paramArray);
      }
      catch (System.Runtime.InteropServices.COMException COMex)
      {
        throw GeometryExceptionTranslator.TranslateException(COMex);
      }

      // A null first entry is taken to mean no results; entries that do not parse into a
      // DatumTransformation are skipped.
      if ((paramArray != null) && (paramArray.Length > 0) && (paramArray[0] != null))
      {
        foreach (var p in paramArray)
        {
          var dt = DatumTransformation.CreateByWkidString(p, vertical);
          if (dt != null)
          {
            transformations.Add(new ProjectionTransformation(inputSR, outputSR, dt));
          }
        }
      }
      return transformations;
    }

    /// <summary>
    /// Creates a projection transformation with a query to determine which
    /// transformation to use.
    /// </summary>
    /// <param name="inputSR">
    /// The input spatial reference.
    /// </param>
    /// <param name="outputSR">
    /// The output spatial reference.
    /// </param>
    /// <param name="extentOfInterest">
    /// The extent of interest. You may optionally specify a null value.
    /// </param>
    /// <param name="fromEnvironment">
    /// If true, the transformation is created from the environment settings.
    /// Otherwise, a query is done to determine the transformation.
    /// </param>
    /// <param name="transformType">
    /// Indicates if we look only at horizontal datum, or both horizontal and
    /// vertical.
    /// </param>
    private ProjectionTransformation(SpatialReference inputSR, SpatialReference outputSR,
                                 bool fromEnvironment,
                                 FindTransformationType transformType,
                                 Envelope extentOfInterest = null)
    {
      _inputSR = inputSR;
      _outputSR = outputSR;
      _transformation = null;
      _isVertical = ((transformType != FindTransformationType.Horizontal));

      //
      // We don't do transformations to/from undefined coord systems.
      //
      if (inputSR.IsUnknown || outputSR.IsUnknown)
      {
        return;
      }
      // Also, no transformations to/from images.
      if (inputSR.IsImage || outputSR.IsImage)
      {
        return;
      }
      //
      // Otherwise query for a transformation between the input and output
      // coordinate systems.
      //
      try
      {
        using (var sr = SpatialReferenceHandle.Create(inputSR))
        using (var outSr = SpatialReferenceHandle.Create(outputSR))
        {
          System.IntPtr ptr;
          if (fromEnvironment)
          {
            GeographicTransformationIOP.GetTransformationFromEnvironment(sr.GetIntPtr(),
                                                                    outSr.GetIntPtr(),
                                                                    (int)transformType,
                                                                    out ptr);
          }
          else
          {
            // NaN bounds are passed when no extent is given, leaving the extent open for the
            // native search.
            double xMin = double.NaN;
            double yMin = double.NaN;
            double xMax = double.NaN;
            double yMax = double.NaN;

            if (extentOfInterest != null)
            {
              xMin = extentOfInterest.XMin;
              yMin = extentOfInterest.YMin;
              xMax = extentOfInterest.XMax;
              yMax = extentOfInterest.YMax;
            }
            GeographicTransformationIOP.GetTransformationFromSpatialReferences(sr.GetIntPtr(), outSr.GetIntPtr(), (int)transformType,
                xMin, yMin, xMax, yMax, out ptr);
          }

          // A zero pointer means no transformation applies, and _transformation stays null.
          if (ptr != System.IntPtr.Zero)
          {
            using (var tr = DatumTransformationHandle.CreateFromAOHandle(ptr))
            {
              _transformation = DatumTransformation.Create(tr.GetIntPtr(), true, true);
            }
          }
        }
      }
      catch (System.Runtime.InteropServices.COMException COMex)
      {
        throw GeometryExceptionTranslator.TranslateException(COMex);
      }
      // The found transformation takes this object's input and output references so later property
      // queries describe this pair.
      if (_transformation != null)
      {
        _isVertical = (_transformation is CompositeHVDatumTransformation);
        _transformation._inputSR = inputSR;
        _transformation._outputSR = outputSR;
      }
    }

    /// <summary>
    /// Creates a projection transformation with the specified datum transformation and input and output spatial references.
    /// </summary>
    /// <param name="inputSR">
    /// The input spatial reference.
    /// </param>
    /// <param name="outputSR">
    /// The output spatial reference.
    /// </param>
    /// <param name="datumTransformation">
    /// The transformation to use.
    /// </param>
    private ProjectionTransformation(SpatialReference inputSR, SpatialReference outputSR,
                                 DatumTransformation datumTransformation)
    {
      _inputSR = inputSR;
      _outputSR = outputSR;
      _transformation = null;

      // Convert datum transformations into composite transformations.
      if (datumTransformation != null)
      {
        datumTransformation._inputSR = inputSR;
        datumTransformation._outputSR = outputSR;

        //
        // Don't use the new transformation if it is not a GeographicTransformation.
        //
        _transformation = (DatumTransformation)(datumTransformation as CompositeGeographicTransformation)
           ?? (datumTransformation as CompositeHVDatumTransformation);

        if (_transformation == null)
        {
          if (datumTransformation is GeographicTransformation)
          {
            _transformation = new CompositeGeographicTransformation((GeographicTransformation)datumTransformation);
          }
          else if (datumTransformation is HVDatumTransformation)
          {
            _transformation = new CompositeHVDatumTransformation((HVDatumTransformation)datumTransformation);
          }
        }
      }

      if (_transformation != null)
      {
        _isVertical = (_transformation is CompositeHVDatumTransformation);
        _transformation._inputSR = inputSR;
        _transformation._outputSR = outputSR;
      }
    }

    /// <summary>
    /// Arrays are filled only for composite transformations; for identity they are left untouched.
    /// </summary>
    internal void GetTransformationProperties(
      ref int[] wkid,
      ref string[] wkt,
      ref string[] name,
      ref bool[] isForward)
    {
      if (_transformation is CompositeGeographicTransformation compositeGeoTransformation)
      {
        compositeGeoTransformation.GetTransformationProperties(ref wkid, ref wkt, ref name, ref isForward);
      }
      else if (_transformation is CompositeHVDatumTransformation compositeHVTransformation)
      {
        compositeHVTransformation.GetTransformationProperties(ref wkid, ref wkt, ref name, ref isForward);
      }
    }
  }
}

/*
 * Turns terrain enum, nullable and boolean settings into the keyword strings that geoprocessing
 * tools expect, and uses them to build positional parameter lists for the 3D CreateTerrain,
 * AddTerrainPyramidLevel and AddFeatureClassToTerrain tools. ExecuteTerrainCreationPipeline runs
 * those three tools in that order, passes each tool's ReturnValue on as the next tool's input, and
 * stops at the first failed result. Every tool run goes through ExecuteToolAsync, which unpacks a
 * GPParameters record into the Geoprocessing.ExecuteToolAsync arguments. Smaller helpers open the
 * BuildTerrain dialog, build icon resource names and check whether an item is a feature dataset
 * the wizard accepts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard;

internal static class TerrainGPUtils
{
  /// <summary>
  /// Gives the lowercase keyword that sits in the third slot of each AddFeatureClassToTerrain
  /// feature record; any value not listed throws ArgumentOutOfRangeException, so an unknown type
  /// can never produce a blank or misplaced token.
  /// </summary>
  internal static string ToGPParam(this TerrainSurfaceFeatureType sfType)
  {
    return sfType switch
    {
      TerrainSurfaceFeatureType.MassPoints => "masspoints",
      TerrainSurfaceFeatureType.HardLine => "hardline",
      TerrainSurfaceFeatureType.SoftLine => "softline",
      TerrainSurfaceFeatureType.HardClip => "hardclip",
      TerrainSurfaceFeatureType.SoftClip => "softclip",
      TerrainSurfaceFeatureType.HardErase => "harderase",
      TerrainSurfaceFeatureType.SoftErase => "softerase",
      TerrainSurfaceFeatureType.HardReplace => "hardreplace",
      TerrainSurfaceFeatureType.SoftReplace => "softreplace",
      TerrainSurfaceFeatureType.HardValueFill => "hardvaluefill",
      TerrainSurfaceFeatureType.SoftValueFill => "softvaluefill",
      _ => throw new ArgumentOutOfRangeException(nameof(sfType), sfType, "Unknown value provided.")
    };
  }
  /// <summary>
  /// Yields the uppercase keyword for the last positional CreateTerrain parameter.
  /// </summary>
  internal static string ToGPParam(this TriangulationMethod triangulationMethod)
  {
    return triangulationMethod switch
    {
      TriangulationMethod.Delaunay => "DELAUNAY",
      TriangulationMethod.ConstrainedDelaunay => "CONSTRAINED_DELAUNAY",
      _ => throw new ArgumentOutOfRangeException(nameof(triangulationMethod), triangulationMethod,
        "Unknown value provided.")
    };
  }
  internal static string ToGPParam(this TerrainPyramidType pyramidType)
  {
    return pyramidType switch
    {
      TerrainPyramidType.ZTolerance => "ZTOLERANCE",
      TerrainPyramidType.WindowSize => "WINDOWSIZE",
      _ => throw new ArgumentOutOfRangeException(nameof(pyramidType), pyramidType, "Unknown value provided.")
    };
  }
  internal static string ToGPParam(this TerrainWindowSizeMethod windowSizeMethod)
  {
    return windowSizeMethod switch
    {
      TerrainWindowSizeMethod.MinZ => "ZMIN",
      TerrainWindowSizeMethod.MaxZ => "ZMAX",
      TerrainWindowSizeMethod.MinMaxZ => "ZMINMAX",
      TerrainWindowSizeMethod.MeanZ => "ZMEAN",
      _ => throw new ArgumentOutOfRangeException(nameof(windowSizeMethod), windowSizeMethod,
        "Unknown value provided.")
    };
  }
  /// <summary>
  /// Takes a nullable value so that "no secondary thinning" needs no enum member of its own: null
  /// maps to "NONE", and the three strategies map to their uppercase keywords.
  /// </summary>
  internal static string ToGPParam(this TerrainZThresholdStrategy? secondaryThinningMethod)
  {
    return secondaryThinningMethod switch
    {
      null => "NONE",
      TerrainZThresholdStrategy.Mild => "MILD",
      TerrainZThresholdStrategy.Moderate => "MODERATE",
      TerrainZThresholdStrategy.Strong => "STRONG",
      _ => throw new ArgumentOutOfRangeException(nameof(secondaryThinningMethod), secondaryThinningMethod,
        "Unknown value provided.")
    };
  }
  /// <summary>
  /// Writes lowercase "true"/"false" for the feature records, unlike bool.ToString(), which gives
  /// "True"/"False".
  /// </summary>
  internal static string ToGPParam(this bool val)
    => val ? "true" : "false";
  /// <summary>
  /// Null, empty or whitespace-only input becomes "&lt;None&gt;", so the space-separated feature
  /// record keeps a token in that position; for example, a null EmbedName is written as
  /// "&lt;None&gt;".
  /// </summary>
  private static string NullableStringToGPParam(string? str)
    => string.IsNullOrWhiteSpace(str) ? "<None>" : str;


  /// <summary>
  /// Optional execution settings, each with a default so callers set only what they need; the
  /// pipeline derives per-step variants with `with` expressions instead of building new records.
  /// </summary>
  internal record GPParameters(
    IEnumerable<KeyValuePair<string, string>> Environments = null,
    GPToolExecuteEventHandler Callback = null,
    GPExecuteToolFlags Flags = GPExecuteToolFlags.None,
    CancellationToken CancellationToken = default)
  {
    /// <summary>
    /// One shared instance, used whenever a caller passes no GPParameters; its positional
    /// properties are init-only, so no caller can change it.
    /// </summary>
    public static GPParameters Default { get; } = new();
  }
  /// <summary>
  /// Executes a GP tool.
  /// </summary>
  /// <param name="toolPath">Path to GP tool to execute e.g 'management.CreateFileGDB'</param>
  /// <param name="values">Sequence of GP tool parameter values.</param>
  /// <param name="gpParameters">Additional Geoprocessing Execution parameters.</param>
  /// <returns>Task of IGPResult</returns>
  /// <seealso cref="Geoprocessing.MakeValueArray"/>
  /// <seealso cref="GPToolExecuteEventHandler"/>
  /// <seealso cref="GPExecuteToolFlags"/>
  public static Task<IGPResult> ExecuteToolAsync(string toolPath, IEnumerable<string> values, GPParameters? gpParameters = null)
  {
    // A null argument falls back to the shared Default, so the property reads below never see
    // null.
    gpParameters ??= GPParameters.Default;
    return Geoprocessing.ExecuteToolAsync(toolPath, values, gpParameters.Environments, gpParameters.CancellationToken,
      gpParameters.Callback, gpParameters.Flags);
  }
  public static async Task<IGPResult> RunCreateTerrain(string inFeatureDataset, string outputTerrainName, double averagePointSpacing,
    long? maxOverviewSize = null,
    TerrainPyramidType pyramidType = TerrainPyramidType.WindowSize,
    TerrainWindowSizeMethod windowSizeMethod = TerrainWindowSizeMethod.MinZ,
    TerrainZThresholdStrategy? secondaryThinningMethod = null, double? secondaryThinningThreshold = null,
    TriangulationMethod triangulationMethod = TriangulationMethod.Delaunay,
    GPParameters? gpParameters = null)
  {
    // The tool reads these values by position, so their order must match the CreateTerrain
    // parameter order. Numbers use InvariantCulture so the decimal separator is always "." (2.5
    // stays "2.5" in any locale), and a null maxOverviewSize or secondaryThinningThreshold is sent
    // as "".
    List<string> parameters =
    [
      inFeatureDataset,
        outputTerrainName,
        averagePointSpacing.ToString(CultureInfo.InvariantCulture),
        maxOverviewSize?.ToString(CultureInfo.InvariantCulture) ?? "",

        "", // outputPyramidsPath
        pyramidType.ToGPParam(),
        windowSizeMethod.ToGPParam(),
        secondaryThinningMethod.ToGPParam(),
        secondaryThinningThreshold?.ToString(CultureInfo.InvariantCulture) ?? "",
        triangulationMethod.ToGPParam()
    ];
    return await ExecuteToolAsync("3d.CreateTerrain", parameters, gpParameters);
  }
  public static async Task<IGPResult> RunAddTerrainPyramidLevel(string inTerrain,
    IEnumerable<TerrainPyramidLevelDefinition> pyramidLevelDefinitions,
    GPParameters? gpParameters = null)
  {
    // Each level becomes one "resolution scale" string; for example, a resolution of 2.5 with a
    // reference scale of 10000 gives "2.5 10000".
    List<string> gpOverView =
      pyramidLevelDefinitions.Select((TerrainPyramidLevelDefinition lvl) =>
        $"{lvl.PyramidLevelResolution.ToString(CultureInfo.InvariantCulture)} {lvl.ReferenceScale.ToString(CultureInfo.InvariantCulture)}")
      .ToList();

    // The list of level strings goes in as the third value, after the terrain and an empty
    // external-pyramid value.
    var parameters = Geoprocessing.MakeValueArray(
      inTerrain,
      "", // external pyramid levels
    gpOverView);
    return await ExecuteToolAsync("3d.AddTerrainPyramidLevel", parameters, gpParameters);
  }
  public static async Task<IGPResult> RunAddFeatureClassToTerrain(string inTerrain,
    IEnumerable<TerrainFeatureRow> inFeatures,
    GPParameters? gpParameters = null)
  {
    // Builds one space-separated record per feature class in a fixed field order. The feature name
    // is wrapped in single quotes so a path containing spaces stays one token, and the booleans
    // and blank embed values go through the converters above.
    var inFeaturesWithParameters = inFeatures.Select((TerrainFeatureRow f) =>
      $"'{f.InFeature}' {f.HeightField} {f.SfType.ToGPParam()} {f.Group} {f.MinResolution} {f.MaxResolution} {f.IsOverview.ToGPParam()} {f.ShouldEmbed.ToGPParam()} {NullableStringToGPParam(f.EmbedName)} {NullableStringToGPParam(f.EmbedFields)} {f.IsAnchor.ToGPParam()}").ToArray();
    // The records are joined with ';' into a single multivalue string, which becomes the second
    // tool value.
    var parameters = Geoprocessing.MakeValueArray(
      inTerrain,
      string.Join(';', inFeaturesWithParameters)
    );
    return await ExecuteToolAsync("3d.AddFeatureClassToTerrain", parameters, gpParameters);
  }
  public static async Task<(bool wasSuccessful, string stepOfFailure, IGPResult lastGPResult, string terrainPath)> ExecuteTerrainCreationPipeline(TerrainWizardParameters parameters)
  {
    // Base settings for every step: refresh project items, run on the GP thread, and no
    // cancellation.
    var gpParameters = new GPParameters(Flags: GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.GPThread,
      CancellationToken: CancellationToken.None);
    var createTerrainP = parameters.TerrainProperties;
    var createResult = await RunCreateTerrain(parameters.ContainingFeatureDataset, parameters.TerrainDatasetName,
      createTerrainP.AveragePointSpacing, createTerrainP.MaxOverviewSize,
      createTerrainP.PyramidType, createTerrainP.WindowSizeMethod, createTerrainP.SecondaryThinningMethod,
      createTerrainP.SecondaryThinningThreshold, createTerrainP.TriangulationMethod,
      gpParameters);
    // If creation fails, terrainPath is "" because no terrain was created.
    if (createResult.IsFailed)
    {
      return (false, "CreateTerrain", createResult, "");
    }
    // The terrain path returned by CreateTerrain is the input here; this step keeps only
    // RefreshProjectItems and drops GPThread.
    var addOverviewResult = await RunAddTerrainPyramidLevel(createResult.ReturnValue, parameters.PyramidLevels,
      gpParameters with { Flags = GPExecuteToolFlags.RefreshProjectItems });
    if (addOverviewResult.IsFailed)
    {
      // From this step on, a failure still reports the created terrain's path, because the terrain
      // already exists.
      return (false, "AddTerrainPyramidLevel", addOverviewResult, createResult.ReturnValue);
    }
    // Chains on the pyramid tool's ReturnValue; only this last step adds AddToHistory.
    var addFeatureclassResult = await RunAddFeatureClassToTerrain(addOverviewResult.ReturnValue,
      parameters.TerrainFeatureClasses, gpParameters with
      {
        Flags = GPExecuteToolFlags.RefreshProjectItems |
                GPExecuteToolFlags.AddToHistory
      });

    if (addFeatureclassResult.IsFailed)
    {
      return (false, "AddFeatureClassToTerrain", addFeatureclassResult, createResult.ReturnValue);
    }
    // On success the step name is empty, the last result is the feature-class step's result, and
    // the path is the one from CreateTerrain.
    return (true, "", addFeatureclassResult, createResult.ReturnValue);
  }
  /// <summary>
  /// Opens the BuildTerrain dialog with the dataset and UPDATE_EXTENT filled in, but does not run
  /// the tool; ReturnLastParameterValues and AddToRecent are set through the dialog flags.
  /// </summary>
  public static async Task OpenBuildTerrainTool(string datasetPath)
  {
    var parameters = Geoprocessing.MakeValueArray(
      datasetPath,
      "UPDATE_EXTENT");
    await Geoprocessing.OpenToolDialogAsync(
      "3d.BuildTerrain", parameters, environments: null, callback: null,
      executeFlags: GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.GPThread,
      dialogFlags: GPToolDialogFlags.AddToRecent | GPToolDialogFlags.ReturnLastParameterValues
    );
  }
  /// <summary>
  /// Appends the size to a base name picked from the geometry type; for example, Polygon with the
  /// default "16" gives "GeodatabaseFeatureClassPolygon16", and any type not listed falls back to
  /// the Unknown icon.
  /// </summary>
  public static string GetFeatureClassIconResourceName(ArcGIS.Core.Geometry.GeometryType geoType, string size = "16")
  {
    var iconName = geoType switch
    {
      ArcGIS.Core.Geometry.GeometryType.Point => "GeodatabaseFeatureClassPoint",
      ArcGIS.Core.Geometry.GeometryType.Multipoint => "GeodatabaseFeatureClassMultipoint",
      ArcGIS.Core.Geometry.GeometryType.Polygon => "GeodatabaseFeatureClassPolygon",
      ArcGIS.Core.Geometry.GeometryType.Multipatch => "GeodatabaseFeatureClassMultipatch",
      ArcGIS.Core.Geometry.GeometryType.Polyline => "GeodatabaseFeatureClassLine",
      _ => "GeodatabaseFeatureClassUnknown",
    };
    return $"{iconName}{size}";
  }

  /// <summary>
  /// Returns true if the item is a valid file geodatabase feature dataset that the terrain wizard can use.
  /// </summary>
  /// <param name="datasetItem"></param>
  /// <returns></returns>
  public static bool IsFeatureDatasetAndCompatibleWithTerrainWizard(this ArcGIS.Desktop.Core.Item datasetItem)
  {
    // The checks short-circuit, so the feature-dataset check and the TypeID comparison only run on
    // a valid item; the TypeID must equal "dataset_fgdb" exactly.
    return !datasetItem.IsInvalid && ItemInfoHelper.IsFeatureDataset(datasetItem) &&
           datasetItem.TypeID == "dataset_fgdb";
  }
}

/*
 * Builds shaded relief rasters from a DEM and describes the DSM and clipped DSM shaded relief
 * products. ShadedReliefOutputBase reads the hillshade altitude, azimuth, z-factor and type from
 * the project's product settings, and any values set through AddSettingsOverride replace them. It
 * then generates a temporary shaded relief function raster from SourceProductPath, turns it into a
 * compressed TIFF with the CopyRaster geoprocessing tool and hands that TIFF to the base raster
 * copy. Overrides are read only when the copy starts, so they must be added before it. The
 * concrete classes supply the DEM folder, priority, product type and a single DSM or clipped DSM
 * dependency.
 */
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.GP;
using GPToolInfo = ArcGIS.Desktop.Drone2Map.GP.GPToolInfo;
using ArcGIS.Desktop.Drone2Map.Processing;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
  internal abstract class ShadedReliefOutputBase
    : RasterOutput, IAddableToMap, IDerivedOutput, ICatalogable, ICustomBackupDirectoryOutput
  {
    /// <summary>
    /// A CancellationToken stored under this key is checked only between steps, after generation
    /// and after CopyRaster, so it cannot interrupt either call while it runs.
    /// </summary>
    public const string CancellationTokenOverrideKey = @"CancellationToken";
    /// <summary>
    /// The dictionary is created on the first override and stays null until then, in which case
    /// only project settings are used; entries persist on the instance for later copies.
    /// </summary>
    private Dictionary<string, object> _settingsOverride = null;
    /// <summary>
    /// Subfolder of the surface reconstruction results directory that is used in the backup path.
    /// </summary>
    protected abstract string DEMFolder { get; }

    public bool RemoveOnSourceRemoved { get; } = true;
    public abstract ProductDependencySet SourceDependencySet { get; }
    public abstract IReadOnlyList<ProductDependencySet> CreationDependencies { get; }
    public abstract ProjectProductTypeEnum DerivedClippedProductType { get; }

    /// <summary>
    /// Returns the item type of the output/output.
    /// 
    /// Defaults to "FileBased".
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public CatalogableItemTypeEnum CatalogDatasetItemType => CatalogableItemTypeEnum.FileBased;

    /// <summary>
    /// Returns either the file name or service name, whichever applies.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public string CatalogItemName => OutputName;

    [Newtonsoft.Json.JsonIgnore]
    public string CatalogItemLabel => Label;

    [Newtonsoft.Json.JsonIgnore]
    public int DrawOrder => CatalogDatasetUtils.Instance.GetDrawOrder(Type);

    /// <summary>
    /// Blank or whitespace keys are ignored, and an existing key is overwritten, so the last value
    /// set for a key wins.
    /// </summary>
    public void AddSettingsOverride(string key, object value)
    {
      if (string.IsNullOrWhiteSpace(key))
        return;
      if (_settingsOverride == null)
        _settingsOverride = new Dictionary<string, object>();
      if (_settingsOverride.ContainsKey(key))
      {
        _settingsOverride[key] = value;
        return;
      }
      _settingsOverride.Add(key, value);
    }

    public abstract int TilePackagePriority { get; }
    protected override async Task<bool> CopySourceOutputFileAsync(IDroneProject project, string outputFile)
    {
      // Projects that do not also support logging and geoprocessing are refused before any work is
      // done or any flag is set.
      var lgp = project as Project.LoggingAndGpSupport;
      if (lgp == null)
        return false;

      // Three bands, matching the red, green and blue band names applied to the TIFF later.
      AddProperty(@"bandCount", 3);
      CancellationToken? cancelToken = null;
      double defaultAltitude = project.GetOutputProductSetting<double>(Type, @"altitude");
      double defaultZFactor = project.GetOutputProductSetting<double>(Type, @"zFactor");
      double defaultAzimuth = project.GetOutputProductSetting<double>(Type, @"azimuth");
      string defaultHillshadeType = project.GetOutputProductSetting<string>(Type, @"hillshadeType");
      if (_settingsOverride != null)
      {
        // An override applies only when its stored value has exactly the expected type; an
        // altitude stored as the int 45 fails the double pattern, so the project setting stays in
        // use.
        if (_settingsOverride.TryGetValue(@"altitude", out var settingsValue) && settingsValue is double altitudeVal)
        {
          defaultAltitude = altitudeVal;
        }
        if (_settingsOverride.TryGetValue(@"azimuth", out settingsValue) && settingsValue is double azimuthVal)
        {
          defaultAzimuth = azimuthVal;
        }
        if (_settingsOverride.TryGetValue(@"hillshadeType", out settingsValue) && settingsValue is string hillshadeType)
        {
          defaultHillshadeType = hillshadeType;
        }
        if (_settingsOverride.TryGetValue(@"zFactor", out settingsValue) && settingsValue is double zFactorVal)
        {
          defaultZFactor = zFactorVal;
        }
        if (_settingsOverride.TryGetValue(CancellationTokenOverrideKey, out settingsValue) && settingsValue is CancellationToken ct)
        {
          cancelToken = ct;
        }
      }
      try
      {
        // The flag is set before generation and cleared in finally, so it resets on every exit,
        // including early returns and exceptions.
        Drone2MapModule.Instance.D2MService.IsGeneratingProduct = true;
        var tempDir = Drone2MapModule.Instance.GetEmptyTempDirectory();
        var tempAFR = Path.Combine(tempDir, @"sr.afr");
        await Drone2MapProcessingService.Instance.GenerateShadedReliefRasterFxn(
          SourceProductPath,
          new CreateShadedReliefParameters()
          {
            HillshadeType = defaultHillshadeType, Azimuth = defaultAzimuth, Altitude = defaultAltitude, ZFactor = defaultZFactor
          },
          tempAFR);

        // If cancellation was requested during generation, the method returns false before any
        // TIFF or copy is made.
        if (cancelToken?.IsCancellationRequested ?? false)
          return false;
        // When no temp raster was produced, this returns false without copying anything.
        if (File.Exists(tempAFR))
        {
          string @tempTiffDir = Path.Combine(tempDir, @"tiff");
          Directory.CreateDirectory(tempTiffDir);
          var name = Drone2MapModule.Instance.WorkspaceEngineInterface.GetLayerNameForProduct(this);
          string outShadedReliefTiff = Path.Combine(tempTiffDir, name + @".tif");
          // The input is the temporary function raster and the output is a TIFF named after the
          // product's layer name; the remaining positional values are passed through as written.
          IReadOnlyList<string> toolParameters = Geoprocessing.MakeValueArray(tempAFR, outShadedReliefTiff, @"#", @"#", @"0");
          // These environments give the TIFF LZW compression, bilinear resampling, 256 by 256
          // tiles and pyramids.
          var environments = new List<KeyValuePair<string, string>>
          {
            new KeyValuePair<string, string>(@"nodata", @"MAP_UP"), new KeyValuePair<string, string>(@"compression", @"LZW"),
            new KeyValuePair<string, string>(@"resamplingMethod", @"BILINEAR"), new KeyValuePair<string, string>(@"tileSize", @"256 256"),
            new KeyValuePair<string, string>(@"pyramid", @"PYRAMIDS -1 BILINEAR 95 NO_SKIP")
          };
          var tooLInfo = new GPToolInfo(Properties.GeoprocessingLabels.CopyRaster, @"management.CopyRaster", ProjectWorkflowCategory.Processing, toolParameters, GPExecuteToolFlags.RefreshProjectItems, environments);
          if (await lgp.ExecuteGPToolAsync(tooLInfo) is { Success: true })
          {
            // SourceProductPath is switched to the TIFF before the base copy so the base copies
            // the rendered relief instead of the DEM; the TIFF is also recorded as an auxiliary
            // source file.
            SourceProductPath = outShadedReliefTiff;
            OMTaskUtils.Instance.AddFilesInFolderToSourceAuxProductOutput(this, tempTiffDir,
              new List<string>(1) { outShadedReliefTiff });
            // Band names are skipped when cancellation is requested, but the base copy below still
            // runs in that case.
            if (!(cancelToken?.IsCancellationRequested ?? false))
            {
              var pset = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
              pset.SetValue(@"BandName", $@"{Properties.Strings.Red};{Properties.Strings.Green};{Properties.Strings.Blue}");
              GeoprocessingUtils.Instance.SetRasterProperties(outShadedReliefTiff, @"", null, pset);
            }

            // The result of the base raster copy becomes the result of the whole method.
            return await base.CopySourceOutputFileAsync(project, outputFile);
          }
          else
          {  
            // A failed CopyRaster is logged and returns false.
            lgp.Log($@"There was an error generating shaded relief from dem {SourceProductPath}", ProjectWorkflowCategory.Product,
              Logging.ProjectLogLevel.Basic, Logging.MessageType.Error);
          }
        }

        return false;
      }
      catch (Exception e)
      {
        // An exception is logged and then falls through to the final false once the finally block
        // has run.
        Logging.Drone2MapLogger.Error(e, nameof(ShadedReliefOutputBase),
          nameof(CopySourceOutputFileAsync));
      }
      finally
      {
        Drone2MapModule.Instance.D2MService.IsGeneratingProduct = false;
      }

      return false;
    }

    /// <summary>
    /// Return the directory where back ups will be stored.
    /// </summary>
    /// <returns></returns>
    public string GetBackupDirectory(IDroneProject project)
    {
      // Returns an empty string when the project is not an IOMDroneProject or has no results
      // directory; for results directory R and DEM folder DSM the path is
      // R\DSM\backup\shaded_relief.
      if (project is not IOMDroneProject omSurface ||
          string.IsNullOrWhiteSpace(omSurface.SurfaceReconResultsDirectory))
        return string.Empty;
      return Path.Combine(omSurface.SurfaceReconResultsDirectory, DEMFolder, @"backup", @"shaded_relief");
    }

   }

  /// <summary>
  /// Clipped counterpart of the shaded relief base, which sets RemoveOnSourceRemoved to true and
  /// leaves dependencies and tile package priority to subclasses.
  /// </summary>
  internal abstract class ClippedShadedReliefOutputBase
      : ClippedRasterOutput, IAddableToMap, IDerivedOutput
  {
    public bool RemoveOnSourceRemoved { get; } = true;

    public abstract ProductDependencySet SourceDependencySet { get; }
    public abstract IReadOnlyList<ProductDependencySet> CreationDependencies { get; }
    public abstract int TilePackagePriority { get; }
  }

  internal class ClippedDsmShadedReliefOutput : ClippedShadedReliefOutputBase
  {
    private readonly List<ProductDependencySet> _depSet;

    public override int TilePackagePriority => 4;
    /// <summary>
    /// Spaces become underscores and the result is lower-cased, giving "dsm_shaded_relief", the
    /// same name the unclipped DSM output uses.
    /// </summary>
    public override string OutputName => @"DSM Shaded Relief".Replace(' ', '_').ToLower();

    internal ClippedDsmShadedReliefOutput()
    {
      // One dependency on the clipped DSM; SourceDependencySet returns that entry and
      // CreationDependencies returns the whole one-item list.
      _depSet = new List<ProductDependencySet>(1) { new ProductDependencySet(ProjectProductTypeEnum.ClippedDsm) };
      Label = Properties.OutputProductNames.DSMShadedRelief;
      Type = ProjectProductTypeEnum.ClippedDsmShadedRelief;
      LayerOrderDefault = 0;
    }

    public override ProductDependencySet SourceDependencySet => _depSet[0];

    public override IReadOnlyList<ProductDependencySet> CreationDependencies => _depSet;
  }

  /// <summary>
  /// Unclipped DSM shaded relief, built from the project DSM and paired with the clipped DSM shaded
  /// relief type through DerivedClippedProductType.
  /// </summary>
  internal class DsmShadedReliefOutput
    : ShadedReliefOutputBase, ICatalogable
  {
    readonly List<ProductDependencySet> _depSet;

    protected override string DEMFolder => @"DSM";
    public override int TilePackagePriority => 3;
    public override ProjectProductTypeEnum DerivedClippedProductType => ProjectProductTypeEnum.ClippedDsmShadedRelief;

    public override string OutputName => @"DSM Shaded Relief".Replace(' ', '_').ToLower();

    internal DsmShadedReliefOutput()
    {
      // One dependency on the DSM serves as both the source and the creation dependency; the
      // output is auto-added to the catalog and marked as having a virtual source file.
      _depSet = new List<ProductDependencySet>(1) { new ProductDependencySet(ProjectProductTypeEnum.Dsm) };
      Flags |= ProjectOutputFlags.AutoAddCatalogable;
      Label = Properties.OutputProductNames.DSMShadedRelief;
      Type = ProjectProductTypeEnum.DsmShadedRelief;
      IsVirtualSourceFile = true;
      LayerOrderDefault = 0;
    }

    public override ProductDependencySet SourceDependencySet => _depSet[0];
    public override IReadOnlyList<ProductDependencySet> CreationDependencies => _depSet;
  }
}

/*
 * Image collection mosaic dataset for the OM workspace. CopyToAsync resolves the target path and
 * applies an optional developer override of the dataset name. It then saves pending project edits
 * and reads the blend width, mosaic operator and color balance from the OM processing options
 * before creating the dataset. If creation fails, partial data is deleted and false is returned.
 * OutputPath is only set on success. SynchronizeImagesFileToInactiveMosaicItemsAsync marks enabled
 * project images as Dropped when their path matches an image of category 5 in the collection.
 * EntityName supplies the dataset's name in the geodatabase.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.MosaicDataset;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Editing;
using Newtonsoft.Json;
using static ArcGIS.Desktop.Drone2Map.MosaicDataset.MosaicDatasetSupport;
using static ArcGIS.Desktop.Drone2Map.Util.D2MRegistryUtils;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
  internal class OMWorkspaceMosaicDatasetOutput : MosaicDatasetOutput, IProjectDataGdbEntity
  {
    public const string ImageNameFieldName = "Name";
    public const string ATGsd = "ATGsd";
    public const string BlockAdjusted = "BlockAdjusted";
    public const string BlockAdjustSource = "BlockAdjustSource";

    /// <summary>
    /// The output's properties (the block adjustment's source among them), as the project output
    /// holds them.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    internal IReadOnlyDictionary<string, object> Properties => ((IProjectOutput)this).Properties;
    public override string OutputName => OutputProjectGdbNames.ImageCollection;
    public override string RemoveMessage => OMProcessingTasks.RemovingMosaicDataset;

    internal OMWorkspaceMosaicDatasetOutput()
    {
      // Adds global, wrapper-on-missing and remove-on-insufficient-source behavior to the
      // inherited flags.
      Flags |= ProjectOutputFlags.Global | ProjectOutputFlags.CreateWrapperOnMissing | ProjectOutputFlags.RemoveOnInsufficientSource;
      Type = ProjectProductTypeEnum.OMWorkspaceMosaicDataset;
      IsVirtualSourceFile = true;
    }

    protected override async Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
    {
      //Get the workspace mosaic DS from the ps
      SourceProductPath = await GetProjectOutputTargetPathAsync(droneProject);

      // Override the path if the ImageCollectionName dev setting is set.
      var overrideOutputName = GetDevStringValue("ImageCollectionName", string.Empty);
      // The override replaces only the last path component: "C:\p\data.gdb\ImageCollection" with
      // override "Test" becomes "C:\p\data.gdb\Test".
      if (!string.IsNullOrWhiteSpace(overrideOutputName))
      {
        var parent = Path.GetDirectoryName(SourceProductPath);
        SourceProductPath = Path.Combine(parent, overrideOutputName);
      }

      await Drone2MapModule.Instance.SaveProjectEditsAsync();

      // These defaults apply when the project is not an OM project or has no mosaic operation
      // parameters.
      double blendWidth = 10;
      var mosaicOperator = "BLEND";
      var withColorBalance = ProjectUtils.Instance.IsDefaultImageCollectionColorBalanceForProject(droneProject);
      if (droneProject is IOMDroneProject droneOmProject)
      {
        var omOptions = droneOmProject.ProcessingOptions;
        if (omOptions?.ImageCollectionParameters?.MosaicOperationParameters != null)
        {
          // A missing BlendWidth becomes 0, not the default of 10. The operator is taken as
          // stored.
          blendWidth = omOptions.ImageCollectionParameters.MosaicOperationParameters.BlendWidth ?? 0;
          mosaicOperator = omOptions.ImageCollectionParameters.MosaicOperationParameters.MosaicOperation;
        }

        // For OM projects this setting always replaces the project default computed above: true
        // enables color balance, and anything else disables it.
        var o = ((IDroneProject)droneOmProject).GetOutputProductSetting<bool>(ProjectProductTypeEnum.OMWorkspaceMosaicDataset, 
          "colorBalance");
        if (o == true)
          withColorBalance = true;
        else
          withColorBalance = false;
      }

      var created = await CreateAsync(droneProject, SourceProductPath, droneProject.ProjectSpatialReference, mosaicOperator, withColorBalance, blendWidth);
      if (!created)
      {
        //Clean up
        try
        {
          // Cleanup errors are ignored, so a failed creation still returns false.
          await DeleteFromDiskAsync(droneProject);
        }
        catch
        {
        }

        return false;
      }

      // OutputPath is set only after a successful creation, so a failed copy leaves it unchanged.
      OutputPath = SourceProductPath;
      return true;
    }

    /// <summary>
    /// The list holds at most the raster properties tool and is empty when none can be built. The
    /// blendWidth argument is not read.
    /// </summary>
    internal override async Task<IReadOnlyList<GPToolInfo>> GetProcessingGpToolInfosAsync(IDroneProject project, double? blendWidth = null)
    {
      var gpToolInfos = new List<GPToolInfo>();
      var gpToolInfo = await CreateRasterPropertiesGpToolInfo(project);
      if (gpToolInfo != null)
        gpToolInfos.Add(gpToolInfo);

      return gpToolInfos;
    }

    internal Task SynchronizeImagesFileToInactiveMosaicItemsAsync(IDroneProject project)
    {
      if (project == null)
        return Task.CompletedTask;

      // The collection is read and image states are changed inside QueuedTask.Run. A null image
      // collection ends the work with no state change.
      return QueuedTask.Run(async () =>
      {
        var images = OMImageCollectionUtils.Instance.GetImageCollection(project);
        if (images == null)
          return;

        var toDrop = new List<IEnableDisableProjectImage>();
        var collectionImages = new List<string>();
        foreach (var image in images)
        {
            // Only images whose category is 5 are collected, and each path is kept once.
            if (image.GetCategory() == 5L)
            {
                var path = image.GetPath();
                if (!collectionImages.Contains(path))
                    collectionImages.Add(path);
            }
        }

         // Get the list of images that are in the mosaic dataset, but are not enabled in the project.
        foreach (var enabledImage in project.ProjectImages.Cast<IEnableDisableProjectImage>().Where(x => x.IsEnabled).ToList())
        {
            // The match is a case-insensitive substring test: a collection path such as
            // "C:\img\A.jpg" matches a project image path "C:\img\A.jpg".
            if (collectionImages.Any(x => x.Contains(enabledImage.Path, StringComparison.InvariantCultureIgnoreCase)))
                toDrop.Add(enabledImage);
        }

        await project.SetStateForImagesAsync(toDrop, ImageStatusEnum.Dropped);
      });
    }

    /// <summary>
    /// Uses the file name of OutputPath once it is set, otherwise the sanitized default image
    /// collection name.
    /// </summary>
    public string EntityName
    {
      get
      {
        if (!string.IsNullOrWhiteSpace(OutputPath))
          return Path.GetFileName(OutputPath);

        return DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputProjectGdbNames.ImageCollection, false);
      }
    }
  }
}

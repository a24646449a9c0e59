/*
 * Abstract base for DEM tile products kept as a mosaic dataset in the project data geodatabase,
 * which can also spawn a contours output from itself. CopyToAsync runs three steps in order: it
 * creates the mosaic dataset at ProjectDataGdbPath plus MosaicDatasetName, adds the rasters chosen
 * by GetRastersToAdd, then post-processes with ProcessAsync. Each step logs and returns false on
 * failure, which stops the later steps. CreateDerivedOutputAsync first hands off to any other
 * instance of the same Type registered in the project. Otherwise it builds the contours output,
 * points it at this mosaic's OutputPath and adds it to the project.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.MosaicDataset;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
  internal abstract class OMDEMTileMosaicDatasetOutput : OMTileMosaicDatasetOutput, IDerivedOutputCreator
  {
    public abstract ProjectProductTypeEnum ContoursGenerationType { get; }
    public abstract IReadOnlyList<ProjectProductTypeEnum> DisallowOtherTypes { get; }
    public abstract IReadOnlyList<ProductDependencySet> CreationDependencies { get; }
    protected abstract string MosaicDatasetName { get; }
    
    internal OMDEMTileMosaicDatasetOutput()
    {
      IsVirtualSourceFile = true;
    }

    internal override int CreationBandCount => 1;

    public ProductDependencySet SourceDependencySet { get; protected set; }

    /// <summary>
    /// Part of the derived-output creator contract: this output is not removed when its source is
    /// removed.
    /// </summary>
    public bool RemoveOnSourceRemoved => false;

    /// <summary>
    /// Builds the raster list from SourceProductPath. Each path found by FindTiffFiles gets
    /// "\Band_1" appended, so "C:\dem\t1" becomes "C:\dem\t1\Band_1". If the directory is missing
    /// or nothing is found, the list holds SourceProductPath alone, so it is never empty.
    /// </summary>
    private IReadOnlyList<string> GetRastersToAdd()
    {
      var rastersToAdd = new List<string>();
      
      //Get at the valid tiffs to add, either at the source product path or in it's subfolders
      if (Directory.Exists(SourceProductPath))
      {
        var folders = OutputProductUtils.Instance.FindTiffFiles(SourceProductPath);
        if (folders.Any())
          rastersToAdd.AddRange(folders.Select(x => x + @"\Band_1"));
      }

      if(!rastersToAdd.Any())
        rastersToAdd.Add(SourceProductPath);

      return rastersToAdd;
    }

    protected override async Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
    {
      OutputPath = Path.Combine(droneProject.ProjectDataGdbPath, MosaicDatasetName);
      SpatialReference outputMosaicSpatialReference = droneProject.ProjectSpatialReference;
      var created = await CreateAsync(droneProject, OutputPath, outputMosaicSpatialReference ?? droneProject.ProjectSpatialReference);
      if (!created)
      {
        droneProject.Log($"Failed to recreate {Type} mosaic dataset", ProjectWorkflowCategory.Product, ProjectLogLevel.Basic);
        return false;
      }

      var resultsRasters = GetRastersToAdd();
      // Geoprocessing arguments for adding rasters: the target mosaic, the raster-dataset raster
      // type, and the raster paths packed as a value array.
      object[] addRasterParams =
      {
        OutputPath,
        MosaicDatasetSupport.RasterType_RasterDataset,
        Geoprocessing.MakeValueArray(resultsRasters)
      };

      var added = await RasterDatasetMosaicDatasetSupport.Instance.AddRastersAsync(droneProject as IOMDroneProject, OutputPath, addRasterParams.ToArray());
      if (!added)
      {
        droneProject.Log($"Failed to add rasters to " + Type + " mosaic dataset", 
          ProjectWorkflowCategory.Product, ProjectLogLevel.Basic);
        return false;
      }

      // Post-processing only runs once the rasters have been added successfully.
      var post = await ProcessAsync(droneProject);
      if (!post)
      {
        droneProject.Log($"Failed to post process {Type} mosaic dataset", 
          ProjectWorkflowCategory.Product, ProjectLogLevel.Basic);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Returns null when the project is null, when derivedType is not ContoursGenerationType, when
    /// adding the output to the project fails, or when an exception is thrown and logged.
    /// </summary>
    public async Task<IProjectOutput> CreateDerivedOutputAsync(IDroneProject project, ProjectProductTypeEnum derivedType, bool save=true)
    {
      if (project == null)
        return null;

      try
      {
        //Check if we need to defer to the dem
        var impliedDemOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == Type);
        // If the project holds a different instance of this Type that can create derived outputs,
        // the request goes to that instance, so it becomes the source. This check happens before
        // derivedType is examined.
        if (impliedDemOutput is IDerivedOutputCreator deferredCreator && !ReferenceEquals(impliedDemOutput, this))
          return await deferredCreator.CreateDerivedOutputAsync(project, derivedType, save);

        IProjectOutput output = null;
        if (derivedType == ContoursGenerationType)
        {
          output = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(derivedType);
          // The contours output reads this mosaic dataset's path as its source.
          output.SourceProductPath = OutputPath;
        }

        if (output is IDerivedOutput derivedOutput)
        {
          // Ties the derived output to this output through the source dependency set before it is
          // added to the project.
          output = OutputProductUtils.Instance.ApplySourceDependencySetToOutput(derivedOutput, this);
          var opResult = await project.AddOutputAsync(output, true, save);
          if (opResult.IsSuccess)
            return output;
        }
      }
      catch (Exception e)
      {
        Drone2MapLogger.Error($"Error creating derived type {derivedType}",
          nameof(OMDEMTileMosaicDatasetOutput), nameof(CreateDerivedOutputAsync));

        Drone2MapLogger.Error(e, nameof(OMDEMTileMosaicDatasetOutput), nameof(CreateDerivedOutputAsync));
      }

      return null;
    }
  }
}

/*
 * Keeps a drone project's set of enabled output product types in step with the 2D and 3D product
 * options exposed by a derived options view model. On construction it subscribes to events for
 * enabled output types being added or removed and for product settings changing; each handler
 * drops events that belong to another project or lack data, and passes the rest to abstract
 * methods that subclasses implement. UpdateProjectOutputs reads the current 2D and 3D parameter
 * objects and sorts each product type into an add list or a remove list. It then applies the
 * removals before the additions against the project. Dispose, which the finalizer also calls,
 * unsubscribes from the events.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.Base
{
  /// <summary>
  /// Subclasses supply the two product option sections and react to enabled-state and setting
  /// changes for the project passed to the base constructor.
  /// </summary>
  internal abstract class ProjectOptionsProductsViewModel : ProjectOptionEntryViewModel, IDisposable
  {
    #region Fields

    /// <summary>
    /// Tokens are kept so the matching unsubscribe can be made; ClearListeners nulls each one after
    /// use.
    /// </summary>
    private ArcGIS.Core.Events.SubscriptionToken _enabledOutputTypeAddedSubscriptionToken;
    private ArcGIS.Core.Events.SubscriptionToken _enabledOutputTypeRemovedSubscriptionToken;

    #endregion

    #region Properties

    /// <summary>
    /// May be null or hold parameters of another type, in which case UpdateProjectOutputs leaves
    /// out every 2D product type.
    /// </summary>
    public abstract ProjectOptionProductEntrySectionViewModelBase Product2DOptionsViewModel { get; }

    /// <summary>
    /// May be null, in which case UpdateProjectOutputs leaves out every 3D product type and adds or
    /// removes none of them.
    /// </summary>
    public abstract ProjectOptionProductEntrySectionViewModelBase Product3DOptionsViewModel { get; }

    #endregion

    #region Constructors

    internal ProjectOptionsProductsViewModel(IDroneProject project) : base(project)
    {
      // Subscribing here means every instance receives events from the moment it is built, so each
      // one must be disposed, or finalized, to stop receiving them.
      InitListeners();
    }

    ~ProjectOptionsProductsViewModel()
    {
      // Dispose does not suppress finalization, so this can run after an explicit Dispose; the
      // null checks on the tokens in ClearListeners make the token unsubscribes a no-op on that
      // second pass.
      Dispose();
    }

    #endregion

    #region Methods

    #region Listeners

    private void InitListeners()
    {
      // The async lambdas let the awaited handlers be used as event callbacks.
      _enabledOutputTypeAddedSubscriptionToken = EnabledOutputProductTypeAddedEvent.Subscribe(
        async args => await HandleEnabledOutputProductTypeAddedAsync(args), false);
      _enabledOutputTypeRemovedSubscriptionToken = EnabledOutputProductTypeRemovedEvent.Subscribe(
        async args => await HandleEnabledOutputProductTypeRemovedAsync(args), false);

      // This subscription keeps no token and is removed by passing the same method group to
      // Unsubscribe.
      OutputProductSettingUpdatedEvent.Subscribe(HandleOutputProductSettingUpdated, false);
    }

    /// <summary>
    /// Base answer is an already completed false; subclasses override it when their settings can
    /// affect the project's coordinate system.
    /// </summary>
    public virtual Task<bool> WillSettingsChangeProjectCoordinateSystem()
    {
      return Task.FromResult(false);
    }

    private void ClearListeners()
    {
      if (_enabledOutputTypeAddedSubscriptionToken != null)
      {
        EnabledOutputProductTypeAddedEvent.Unsubscribe(_enabledOutputTypeAddedSubscriptionToken);
        _enabledOutputTypeAddedSubscriptionToken = null;
      }

      if (_enabledOutputTypeRemovedSubscriptionToken != null)
      {
        EnabledOutputProductTypeRemovedEvent.Unsubscribe(_enabledOutputTypeRemovedSubscriptionToken);
        _enabledOutputTypeRemovedSubscriptionToken = null;
      }

      OutputProductSettingUpdatedEvent.Unsubscribe(HandleOutputProductSettingUpdated);
    }

    private void HandleOutputProductSettingUpdated(OutputProductSettingUpdatedEventArgs args)
    {
      // Events raised for other projects are ignored, since every open options view model receives
      // them.
      if (args == null || args.ProductType == null || Project != args.DroneProject) return;

      // Unpacks the event arguments and forwards them to the abstract overload; the returned task
      // is not awaited.
      HandleOutputProductSettingUpdated(args.ProductType, args.Key, args.Value);
    }

    private async Task HandleEnabledOutputProductTypeAddedAsync(
      EnabledOutputProductTypeAddedEventArgs args)
    {
      // Only events for this view model's project that carry output information reach the shared
      // enabled-state handler.
      if (args == null || Project != args.DroneProject || args.OutputInfo == null) return;

      await HandleOutputProductEnabledStateChangedAsync(args.DroneProject, args.OutputInfo, true);
    }

    private async Task HandleEnabledOutputProductTypeRemovedAsync(
      EnabledOutputProductTypeRemovedEventArgs args)
    {
      if (args == null || Project != args.DroneProject || args.OutputInfo == null) return;

      // Passes false so the shared handler can tell a removal from an addition.
      await HandleOutputProductEnabledStateChangedAsync(args.DroneProject, args.OutputInfo, false);
    }

    protected abstract Task HandleOutputProductEnabledStateChangedAsync(IDroneProject project, OutputProductInfo info, bool enabled);

    protected abstract Task HandleOutputProductSettingUpdated(ProjectProductTypeEnum type, string key, object value);

    #endregion

    #region Outputs

    /// <summary>
    /// Updates the project's <see cref="OutputProductInfo"/>.
    /// </summary>
    /// <returns>True if the project's enabled output product types have been updated, otherwise false.</returns>
    protected bool UpdateProjectOutputs()
    {
      // Collects every type that should end up enabled; a type can appear more than once or also
      // in the remove list.
      var projectOutputsToAdd = new List<ProjectProductTypeEnum>();
      var projectOutputsToRemove = new List<ProjectProductTypeEnum>();

      if (Project != null)
      {
        // Each tuple pairs a checkbox value with its product type and is sorted into the add or
        // remove list after both sections are read.
        IList<Tuple<bool, ProjectProductTypeEnum>> projectOutputsToVerify = new List<Tuple<bool, ProjectProductTypeEnum>>();

        #region 3D Outputs

        if (Product3DOptionsViewModel != null
            && Product3DOptionsViewModel.Parameters is Products3DParameters products3DParameters)
        {
          // Ten point cloud and mesh outputs common to every 3D parameter type.
          projectOutputsToVerify.AddRange(new[]
          {
            new Tuple<bool, ProjectProductTypeEnum>(products3DParameters.CreatePointCloudOutputLAS, ProjectProductTypeEnum.LasPointCloud),
            new Tuple<bool, ProjectProductTypeEnum>(products3DParameters.CreatePointCloudOutputPLY, ProjectProductTypeEnum.PlyPointCloud),
            new Tuple<bool, ProjectProductTypeEnum>(products3DParameters.CreateMeshOutputPLY, ProjectProductTypeEnum.PlyMesh),
            new Tuple<bool, ProjectProductTypeEnum>(products3DParameters.CreatePointCloudOutputXYZ, ProjectProductTypeEnum.XyzPointCloud),
            new Tuple<bool, ProjectProductTypeEnum>(products3DParameters.CreateMeshOutputDXF, ProjectProductTypeEnum.DxfMesh),
            new Tuple<bool, ProjectProductTypeEnum>(products3DParameters.CreateMeshOutputOSGB, ProjectProductTypeEnum.Osgb3D),
            new Tuple<bool, ProjectProductTypeEnum>(products3DParameters.CreateMeshOutputFBX, ProjectProductTypeEnum.FbxMesh),
            new Tuple<bool, ProjectProductTypeEnum>(products3DParameters.CreateMeshOutputOBJ, ProjectProductTypeEnum.ObjMesh),
            new Tuple<bool, ProjectProductTypeEnum>(products3DParameters.CreateMeshOutputPDF3D, ProjectProductTypeEnum.Pdf3D),
            new Tuple<bool, ProjectProductTypeEnum>(products3DParameters.CreatePointCloudOutputSLPK, ProjectProductTypeEnum.SlpkPointCloud)
          });

          // The OM parameter subclass adds eleven more 3D outputs on top of the common ten.
          if (products3DParameters is OMProducts3DParameters omProducts3DParameters)
          {
            projectOutputsToVerify.Add(new Tuple<bool, ProjectProductTypeEnum>(omProducts3DParameters.CreateMesh3DSlpk, ProjectProductTypeEnum.SlpkMesh3D));
            projectOutputsToVerify.Add(new Tuple<bool, ProjectProductTypeEnum>(omProducts3DParameters.CreateMesh3DTiles, ProjectProductTypeEnum.ThreeDTilesMesh));
            projectOutputsToVerify.Add(new Tuple<bool, ProjectProductTypeEnum>(omProducts3DParameters.CreateGaussianSplatPly, ProjectProductTypeEnum.Ply3DGaussianSplats));
            projectOutputsToVerify.Add(new Tuple<bool, ProjectProductTypeEnum>(omProducts3DParameters.CreateGaussianSplat3DTiles, ProjectProductTypeEnum.ThreeDTiles3DGaussianSplats));
            projectOutputsToVerify.Add(new Tuple<bool, ProjectProductTypeEnum>(omProducts3DParameters.CreateMesh3DOBJ, ProjectProductTypeEnum.OBJMesh3D));
            projectOutputsToVerify.Add(new Tuple<bool, ProjectProductTypeEnum>(omProducts3DParameters.CreateMesh3DOSGB, ProjectProductTypeEnum.OSGBMesh3D));
            projectOutputsToVerify.Add(new Tuple<bool, ProjectProductTypeEnum>(omProducts3DParameters.CreateDsmMeshSlpk, ProjectProductTypeEnum.SlpkMeshDSM));
            projectOutputsToVerify.Add(new Tuple<bool, ProjectProductTypeEnum>(omProducts3DParameters.CreateDsmMesh3DTiles, ProjectProductTypeEnum.ThreeDTilesMeshDSM));
            projectOutputsToVerify.Add(new Tuple<bool, ProjectProductTypeEnum>(omProducts3DParameters.CreateDsmMeshOBJ, ProjectProductTypeEnum.OBJMeshDSM));
            projectOutputsToVerify.Add(new Tuple<bool, ProjectProductTypeEnum>(omProducts3DParameters.CreateDsmMeshOSGB, ProjectProductTypeEnum.OSGBMeshDSM));
            projectOutputsToVerify.Add(new Tuple<bool, ProjectProductTypeEnum>(omProducts3DParameters.MergeLASTiles, ProjectProductTypeEnum.MergedLasPointCloud));
          }
        }

        #endregion

        #region 2D Outputs

        if (Product2DOptionsViewModel != null
            && Product2DOptionsViewModel.Parameters is Products2DParameters products2DParameters)
        {
          // Merged DSM LAS tiles go through the tuple list like the 3D outputs; the remaining 2D
          // types are sorted directly below.
          projectOutputsToVerify.Add(new Tuple<bool, ProjectProductTypeEnum>(products2DParameters.MergeDSMLASTiles, ProjectProductTypeEnum.MergedDSMLasPointCloud));

          // Dtm is sorted here but also depends on the DSM point cloud option further down.
          if (products2DParameters.CreateDtm)
          {
            projectOutputsToAdd.Add(ProjectProductTypeEnum.Dtm);
          }
          else
          {
            projectOutputsToRemove.Add(ProjectProductTypeEnum.Dtm);
          }

          if (products2DParameters.CreateDsm)
          {
            projectOutputsToAdd.Add(ProjectProductTypeEnum.Dsm);
          }
          else
          {
            projectOutputsToRemove.Add(ProjectProductTypeEnum.Dsm);
          }

          // Enabling the orthomosaic adds two types, but disabling it removes four, so the tiled
          // and mosaic dataset variants are removed too whenever the orthomosaic is off.
          if (products2DParameters.CreateOrthomosaic)
          {
            projectOutputsToAdd.Add(ProjectProductTypeEnum.Orthomosaic);
            projectOutputsToAdd.Add(ProjectProductTypeEnum.SUREOrthoTileMosaicDataset);
          }
          else
          {
            projectOutputsToRemove.Add(ProjectProductTypeEnum.Orthomosaic);
            projectOutputsToRemove.Add(ProjectProductTypeEnum.OrthoTileMosaicDataset);
            projectOutputsToRemove.Add(ProjectProductTypeEnum.OrthomosaicTiles);
            projectOutputsToRemove.Add(ProjectProductTypeEnum.SUREOrthoTileMosaicDataset);
          }

          // Example: with CreateDtm true and CreateDSMPointCloud false, Dtm lands in both lists;
          // removals run first, so Dtm is removed and then added back, and the method returns
          // true.
          if (products2DParameters.CreateDSMPointCloud)
          {
            projectOutputsToAdd.Add(ProjectProductTypeEnum.DSMPointCloud);
          }
          else
          {
            projectOutputsToRemove.Add(ProjectProductTypeEnum.DSMPointCloud);
            //Intentionally generated with DSMPointCloud, therefore only remove if DSMPointCloud is not enabled
            projectOutputsToRemove.Add(ProjectProductTypeEnum.Dtm);
          }

          if (products2DParameters.CreateDSMPointCloudSLPK)
          {
            projectOutputsToAdd.Add(ProjectProductTypeEnum.SlpkDSMPointCloud);
          }
          else
          {
            projectOutputsToRemove.Add(ProjectProductTypeEnum.SlpkDSMPointCloud);
          }

          if (products2DParameters.CreateDSMContours)
          {
            projectOutputsToAdd.Add(ProjectProductTypeEnum.DsmContours);
          }
          else
          {
            projectOutputsToRemove.Add(ProjectProductTypeEnum.DsmContours);
          }

          // DsmContours is sorted again here together with its clipped variant, so it can appear
          // twice in one list.
          if (products2DParameters.CreateDSMContours)
          {
            projectOutputsToAdd.Add(ProjectProductTypeEnum.DsmContours);
            projectOutputsToAdd.Add(ProjectProductTypeEnum.ClippedDsmContours);
          }
          else
          {
            projectOutputsToRemove.Add(ProjectProductTypeEnum.DsmContours);
            projectOutputsToRemove.Add(ProjectProductTypeEnum.ClippedDsmContours);
          }

          // Each of the remaining options enables or disables a product together with its clipped
          // variant.
          if (products2DParameters.CreateDTMContours)
          {
            projectOutputsToAdd.Add(ProjectProductTypeEnum.DtmContours);
            projectOutputsToAdd.Add(ProjectProductTypeEnum.ClippedDtmContours);
          }
          else
          {
            projectOutputsToRemove.Add(ProjectProductTypeEnum.DtmContours);
            projectOutputsToRemove.Add(ProjectProductTypeEnum.ClippedDtmContours);
          }

          if (products2DParameters.CreateDTMShadedRelief)
          {
            projectOutputsToAdd.Add(ProjectProductTypeEnum.DtmShadedRelief);
            projectOutputsToAdd.Add(ProjectProductTypeEnum.ClippedDtmShadedRelief);
          }
          else
          {
            projectOutputsToRemove.Add(ProjectProductTypeEnum.DtmShadedRelief);
            projectOutputsToRemove.Add(ProjectProductTypeEnum.ClippedDtmShadedRelief);
          }

          if (products2DParameters.CreateDSMShadedRelief)
          {
            projectOutputsToAdd.Add(ProjectProductTypeEnum.DsmShadedRelief);
            projectOutputsToAdd.Add(ProjectProductTypeEnum.ClippedDsmShadedRelief);
          }
          else
          {
            projectOutputsToRemove.Add(ProjectProductTypeEnum.DsmShadedRelief);
            projectOutputsToRemove.Add(ProjectProductTypeEnum.ClippedDsmShadedRelief);
          }
        }

        #endregion

        // Runs after both sections, so the tuple-driven types are appended after the directly
        // sorted 2D types.
        foreach (Tuple<bool, ProjectProductTypeEnum> result in projectOutputsToVerify)
        {
          if (result.Item1)
          {
            projectOutputsToAdd.Add(result.Item2);
          }
          else
          {
            projectOutputsToRemove.Add(result.Item2);
          }
        }
      }

      // Removals run before additions, so a type that sits in both lists ends up enabled.
      bool removed = RemoveOutputTypes(projectOutputsToRemove);
      // AddOutputTypes is the left operand so it always runs; with the operands swapped, a true
      // removal result would skip all additions.
      return AddOutputTypes(projectOutputsToAdd) || removed;
    }

    /// <summary>
    /// Adds the matching types of <see cref="OutputProductInfo"/> to the <see cref="Project"/>.
    /// </summary>
    /// <param name="types">The <see cref="ProjectProductTypeEnum"/>s to be added.</param>
    /// <returns>True if the <see cref="Project"/>'s enabled output product types were updated; otherwise false.</returns>
    private bool AddOutputTypes(IList<ProjectProductTypeEnum> types)
    {
      // Stays false unless at least one type was missing from the project and was added.
      bool updatedProject = false;

      if (Project != null && types != null)
      {
        foreach (var type in types)
        {
          // A fresh output is created for each type to get an info object to compare against and
          // add; whether Contains matches depends on the equality of that info type.
          var info = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(type).AsInfo();
          if (!Project.EnabledOutputProductTypes.Contains(info))
          {
            // Adding only when absent means a type listed twice is at most added once, as long as
            // the project's list reflects the first add.
            Project.AddEnabledOutputProductType(info, false);
            updatedProject = true;
          }
        }
      }

      return updatedProject;
    }

    /// <summary>
    /// Removes each listed type that the project currently has enabled and returns true if at least
    /// one was removed.
    /// </summary>
    private bool RemoveOutputTypes(IList<ProjectProductTypeEnum> types)
    {
      bool updatedProject = false;

      if (Project != null && types != null)
      {
        foreach (var type in types)
        {
          // Matches on the Type property alone, unlike AddOutputTypes, which compares whole info
          // objects.
          if (Project.EnabledOutputProductTypes.Any(x => x.Type == type))
          {
            Project.RemoveEnabledOutputProductType(type, false);
            updatedProject = true;
          }
        }
      }

      return updatedProject;
    }

    #endregion

    /// <summary>
    /// Virtual so subclasses can release their own resources; an override should still call the
    /// base to drop the event subscriptions.
    /// </summary>
    public virtual void Dispose()
    {
      ClearListeners();
    }

    #endregion
  }
}

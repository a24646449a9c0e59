/*
 * Describes the orthomosaic tiles output and creates the mosaic dataset output derived from it.
 * The label comes from an ortho resource string, with a flag that is set when the output's engine
 * equals "SURE" ignoring case, and the output name simply follows the label.
 * CreateDerivedOutputAsync first forwards to the project's registered output of the same type when
 * that is a different object, so derived products are built from the project's own instance;
 * otherwise it builds the product, attaches this output as its source dependency and adds it to
 * the project.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
  internal class OrthomosaicTilesOutput
      : TileOutput, IDerivedOutputCreator, IProjectOutput, IEngineAware
  {
    public override string OutputName => Label;

    public override string Label => StringUtils.Instance.GetOrthoResourceString("SURE".Equals(Engine, StringComparison.CurrentCultureIgnoreCase), "OrthomosaicTiles");

    public string Engine => OutputProductUtils.Instance.GetEngineForOutput(this);

    public OrthomosaicTilesOutput()
    {
      Type = ProjectProductTypeEnum.OrthomosaicTiles;
      // New instances report a no-data value of 0 for the tiles.
      NoDataValue = 0;
    }

    public async Task<IProjectOutput> CreateDerivedOutputAsync(IDroneProject project, ProjectProductTypeEnum derivedType, bool save = true)
    {
      if (project == null)
        return null;
      try
      {
        var orthoTiles = project.ProjectOutputs.FirstOrDefault(x => x.Type == Type);
        // The reference check stops the forwarded call from landing on this same instance and
        // recursing forever.
        if (orthoTiles is IDerivedOutputCreator dc && !ReferenceEquals(orthoTiles, this))
        {
          // This delegated call passes along the caller's save choice.
          return await dc.CreateDerivedOutputAsync(project, derivedType, save);
        }

        IProjectOutput output = null;
        // Only OrthoTileMosaicDataset is handled; any other derived type leaves output null, skips
        // the add and ends in null.
        if (derivedType == ProjectProductTypeEnum.OrthoTileMosaicDataset)
        {
          output = ProductGeneration.Instance.CreateOrthoTileMosaicDatasetOutputProduct(project, this);
        }

        if (output is IDerivedOutput dOutput)
        {
          output = OutputProductUtils.Instance.ApplySourceDependencySetToOutput(dOutput, this);
          // The output is returned only when adding it to the project succeeds; a failed add falls
          // through to null.
          if ((await project.AddOutputAsync(output, true, save, false)).IsSuccess)
            return output;
        }
      }
      catch (Exception ex)
      {
        // Any exception is logged as a message and then as the exception itself, and the method
        // returns null.
        Logging.Drone2MapLogger.Error($@"Error creating derived type {derivedType}", nameof(OrthomosaicTilesOutput),
                          nameof(CreateDerivedOutputAsync));
        Logging.Drone2MapLogger.Error(ex, nameof(OrthomosaicTilesOutput),
                          nameof(CreateDerivedOutputAsync));
      }
      return null;
    }
  }
}

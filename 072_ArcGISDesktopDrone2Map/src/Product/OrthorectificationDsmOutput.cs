/*
 * Digital surface model output that points at the source raster instead of copying it. CopyToAsync
 * sets OutputPath to SourceProductPath, adds the source aux files and reports success when
 * OutputName is non-blank. DeleteFromDiskAsync does nothing, so removing this output leaves the
 * source files on disk.
 */
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Product
{
  internal class OrthorectificationDsmOutput : RasterOutput
  {
    public const string AppliedFrom = @"AppliedFrom";

    public OrthorectificationDsmOutput()
    {
      Flags |= ProjectOutputFlags.SourceProductFileExtension | ProjectOutputFlags.CreateNewOnRestore | ProjectOutputFlags.RemoveOnInsufficientSource;
      Label = OutputProductNames.DigitalSurfaceModel;
      Type = ProjectProductTypeEnum.OrthorectificationDsm;
      PrependProjectNameToOutput = false;
    }

    protected override Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
    {
      //No copy, reference the source path
      OutputPath = SourceProductPath;
      //Aux
      _auxFiles.AddRange(SourceAuxFiles);
      return Task.FromResult(!string.IsNullOrWhiteSpace(OutputName));
    }

    public override Task DeleteFromDiskAsync(IDroneProject project)
    {
      return Task.CompletedTask;
    }
  }
}

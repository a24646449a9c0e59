/*
 * Describes an OSGB mesh folder output that is grouped under the SLPK mesh product and flagged so
 * it is not added to maps. When auxiliary files are copied, the file whose name equals
 * OsgbFileName is renamed to the project name with an .osgb extension in the same folder, and
 * every other path passes through unchanged.
 */
using System.IO;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
  internal class OsgbOutput : FolderOutput, IAddableToMap, IProductGroup, IProduct3D
  {
    protected virtual string OsgbFileName { get; } = "project.osgb";

    public bool BlockAddToMap { get; set; } = true;

    public virtual ProjectProductTypeEnum GroupType => ProjectProductTypeEnum.SlpkMesh;

    public OsgbOutput()
    {
      Flags |= ProjectOutputFlags.DoNotAddToMaps;
      DataType = ProjectProductDataTypeEnum.Mesh;
      Type = ProjectProductTypeEnum.Osgb;
      Label = OutputProductNames.Osgb;
      DefaultExtension = ".osgb";
    }


    protected override string OnBeforeCopyAuxFile(IDroneProject project, string sourceAuxPath)
    {
      // The file name must match exactly, so for project "Site1" a source "C:\out\project.osgb"
      // becomes "C:\out\Site1.osgb".
      if (Path.GetFileName(sourceAuxPath) == OsgbFileName)
      {
        var dir = Path.GetDirectoryName(sourceAuxPath);
        // A path with no directory part keeps its original name.
        if (!string.IsNullOrWhiteSpace(dir))
        {
          return Path.GetFullPath(Path.Combine(dir, $@"{project.Name}.osgb"));
        }
      }
      return sourceAuxPath;
    }

    /// <summary>
    /// Never assigned here, so it stays 0.
    /// </summary>
    public int LayerOrderDefault { get; }
  }
}

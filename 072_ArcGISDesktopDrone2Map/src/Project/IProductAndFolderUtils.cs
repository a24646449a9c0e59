/*
 * Declares how a project's folder and output paths are resolved, each method taking the project it
 * serves, plus the product types dropped when a project is copied.
 */
using ArcGIS.Desktop.Drone2Map.Product;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Project
{
  internal interface IProductAndFolderUtils
  {
    string GetRelativeFolderPathForFolderType(IDroneProject project, ProjectFolderType type);

    IReadOnlyList<ProjectProductTypeEnum> DeleteOnCopyProducts { get; }

    string ProcessFolder { get; }

    string GetOutputFolderRelativePath(IDroneProject project, IProjectOutput output);

    bool ProjectPathTooLong(string projectRoot, string projectName);

    string GetProjectFolderPath(IDroneProject project, ProjectFolderType type);
  }
}

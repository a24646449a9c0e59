/*
 * Maps a project's data files and output folders to paths, using the folder name constants.
 * GetDataPathFromProjectRoot builds absolute paths from a project root: each data file sits in the
 * project's Project folder, except the Data folder, which sits beside it.
 * GetRelativeFolderPathForFolderType returns paths relative to the project folder for each folder
 * kind, and falls back to a folder named after the enum value under Products. The explicit
 * IProductAndFolderUtils members forward to these helpers and to the constants, so the interface
 * and the static calls give the same answers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// The layout of a project folder: where the project's data files lie (in its Project and Data
    /// folders) and the folder of each kind of data and product, relative to the project folder.
    /// </summary>
    internal class ProductAndFolderUtils : IProductAndFolderUtils
    {
        /// <summary>
        /// The path of a data file of the project in the project folder.
        /// </summary>
        public static string GetDataPathFromProjectRoot(string projectRoot, ProjectDataType dataType)
        {
            // A null root is treated as empty, so the result is then a relative path beginning
            // with the Project folder name.
            string projectFolder = Path.Combine(projectRoot ?? string.Empty, Constants.c_FolderProject);
            // Data and any type without an entry map to null here; Data is handled after this
            // switch and never uses this file name.
            string fileName = dataType switch
            {
                ProjectDataType.ProjectFile => Constants.c_ProjectFileName + Constants.c_JsonExtension,
                ProjectDataType.BatchProjectFile => Constants.c_BatchProjectFileName + Constants.c_JsonExtension,
                ProjectDataType.ProjectSync => Constants.c_ProjectSyncFileName + Constants.c_JsonExtension,
                ProjectDataType.ImportedTemplate => Constants.c_ImportedTemplateFileName + Constants.c_JsonExtension,
                ProjectDataType.Images => "images" + Constants.c_JsonExtension,
                ProjectDataType.Control => "control" + Constants.c_JsonExtension,
                ProjectDataType.ImageLinks => "image_links" + Constants.c_JsonExtension,
                ProjectDataType.EstimateImageLinks => "image_links_estimates" + Constants.c_JsonExtension,
                ProjectDataType.ProcessingOptions => "processing_options" + Constants.c_JsonExtension,
                ProjectDataType.OutputSettings => "output_settings" + Constants.c_JsonExtension,
                ProjectDataType.CameraCalibration => "cameras" + Constants.c_JsonExtension,
                ProjectDataType.MTP => "mtp" + Constants.c_JsonExtension,
                ProjectDataType.RFT => "raster_type" + Constants.c_XmlExtension,
                ProjectDataType.ProcessingPIDFile => "processing" + Constants.c_LockExtension,
                _ => null
            };
            // The Data folder is returned with a trailing directory separator, and it sits
            // directly under the root rather than inside the Project folder.
            if (dataType == ProjectDataType.Data)
                return Path.Combine(projectRoot ?? string.Empty, Constants.c_FolderData) + Path.DirectorySeparatorChar;
            // For a type with no file name entry, the enum name itself is used as the file name,
            // with no extension. This also keeps Path.Combine from receiving null.
            return Path.Combine(projectFolder, fileName ?? dataType.ToString());
        }

        /// <summary>
        /// The folder of the kind of data or product, relative to the project folder.
        /// </summary>
        public static string GetRelativeFolderPathForFolderType(IDroneProject project, ProjectFolderType type)
        {
            // Every product path below starts from this Products folder name. For example, Ortho
            // becomes Products/2D/<c_Orthomosaic>, and OrthoClip adds c_ClipLower beneath it.
            string products = Constants.c_FolderProducts;
            // Each result is relative to the project folder. Path.Combine joins the parts with the
            // platform separator. Clip contour folders put Contours under the clip folder, not
            // beside it. Config maps to the Data folder. Any folder type without an entry falls to
            // the last arm: a type named X becomes Products/X.
            return type switch
            {
                ProjectFolderType.Project => Constants.c_FolderProject,
                ProjectFolderType.Process => Constants.c_FolderProcess,
                ProjectFolderType.Product => products,
                ProjectFolderType.Config => Constants.c_FolderData,
                ProjectFolderType.Logs => Constants.c_FolderLogs,
                ProjectFolderType.InternalLogs => Path.Combine(Constants.c_FolderLogs, "Internal"),
                ProjectFolderType.Thumbnails => Constants.c_FolderThumbnails,
                ProjectFolderType.VirtualRasters => Path.Combine(Constants.c_FolderProcess, Constants.c_FolderVirtualRasters),
                ProjectFolderType.SurfaceReconstruction => Path.Combine(Constants.c_FolderProcess, Constants.c_FolderSurfaceReconstruction),
                ProjectFolderType.BlockAdjustmentDSM => Path.Combine(Constants.c_FolderProcess, Constants.c_FolderBlockAdjustmentInfo, Constants.c_FolderDsm),
                ProjectFolderType.BlockAdjustmentInfo => Path.Combine(Constants.c_FolderProcess, Constants.c_FolderBlockAdjustmentInfo),
                ProjectFolderType.CameraModelData => Path.Combine(Constants.c_FolderProcess, Constants.c_FolderCameraModelData),
                ProjectFolderType.ImageFilters => Path.Combine(Constants.c_FolderProcess, Constants.c_FolderImageFilters),
                ProjectFolderType.GcpSwatches => Path.Combine(Constants.c_FolderProject, Constants.c_FolderControlSwatches),
                ProjectFolderType.ReferenceDem => Path.Combine(Constants.c_FolderReference, Constants.c_FolderDem),
                ProjectFolderType.InspectionData => Path.Combine(Constants.c_FolderResults, Constants.c_FolderInspection, Constants.c_FolderData),
                ProjectFolderType.InspectionReport => Path.Combine(Constants.c_FolderResults, Constants.c_FolderInspection),
                ProjectFolderType.ReportHTML => Path.Combine(Constants.c_FolderReport, "Html"),
                ProjectFolderType.ReportPDF => Path.Combine(Constants.c_FolderReport, "Pdf"),
                ProjectFolderType.ReportContents => Constants.c_FolderReport,
                ProjectFolderType.Product2D => Path.Combine(products, "2D"),
                ProjectFolderType.Product3D => Path.Combine(products, "3D"),
                ProjectFolderType.Ortho => Path.Combine(products, "2D", Constants.c_Orthomosaic),
                ProjectFolderType.OrthoClip => Path.Combine(products, "2D", Constants.c_Orthomosaic, Constants.c_ClipLower),
                ProjectFolderType.Dsm => Path.Combine(products, "2D", Constants.c_FolderDsm),
                ProjectFolderType.DsmClip => Path.Combine(products, "2D", Constants.c_FolderDsm, Constants.c_ClipLower),
                ProjectFolderType.Dtm => Path.Combine(products, "2D", Constants.c_FolderDtm),
                ProjectFolderType.DtmClip => Path.Combine(products, "2D", Constants.c_FolderDtm, Constants.c_ClipLower),
                ProjectFolderType.Dem => Path.Combine(products, "2D", Constants.c_FolderDem),
                ProjectFolderType.DsmContoursShp => Path.Combine(products, "2D", Constants.c_FolderDsm, "Contours"),
                ProjectFolderType.DtmContoursShp => Path.Combine(products, "2D", Constants.c_FolderDtm, "Contours"),
                ProjectFolderType.DsmContoursShpClip => Path.Combine(products, "2D", Constants.c_FolderDsm, Constants.c_ClipLower, "Contours"),
                ProjectFolderType.DtmContoursShpClip => Path.Combine(products, "2D", Constants.c_FolderDtm, Constants.c_ClipLower, "Contours"),
                ProjectFolderType.Ndvi => Path.Combine(products, "2D", Constants.c_FolderNDVI),
                ProjectFolderType.TilePackages => Path.Combine(products, Constants.c_FolderTilePackages),
                ProjectFolderType.DynamicMosaic => Path.Combine(Constants.c_FolderProcess, Constants.c_FolderDynamicMosaic),
                ProjectFolderType.ElevationSource => Path.Combine(products, Constants.c_FolderElevationSource),
                ProjectFolderType.PointCloud => Path.Combine(products, "3D", Constants.c_FolderPointCloud),
                ProjectFolderType.Mesh => Path.Combine(products, "3D", Constants.c_FolderMesh),
                _ => Path.Combine(products, type.ToString())
            };
        }

        /// <summary>
        /// A project's geodatabases lie in its folder: the folder with a geodatabase of the
        /// project's name must stay within the length of a file geodatabase path.
        /// </summary>
        public bool ProjectPathTooLong(string projectRoot, string projectName)
        {
            // Null root or name are treated as empty. With a non-empty root that does not end in a
            // separator and a name of n characters, the length is len(root) + 1 + n + 1 +
            // len(c_FolderProject) + 1 + n + len(c_GdbExtension). The name therefore counts twice.
            string gdbPath = Path.Combine(projectRoot ?? string.Empty, projectName ?? string.Empty, Constants.c_FolderProject, (projectName ?? string.Empty) + Constants.c_GdbExtension);
            // Only a length strictly greater than the limit counts as too long; a path exactly at
            // the limit passes.
            return gdbPath.Length > Constants.c_MaxFileGeodatabasePathLength;
        }

        // No product is deleted when a project is copied (see DroneProject.IsDeleteProjectOutputOnCopy).
        IReadOnlyList<ProjectProductTypeEnum> IProductAndFolderUtils.DeleteOnCopyProducts => Array.Empty<ProjectProductTypeEnum>();

        /// <summary>
        /// This is the bare relative name of the process folder, the same one that the Process
        /// folder type maps to.
        /// </summary>
        string IProductAndFolderUtils.ProcessFolder => Constants.c_FolderProcess;

        /// <summary>
        /// Forwards to the static helper, so the interface and static callers get identical
        /// relative paths.
        /// </summary>
        string IProductAndFolderUtils.GetRelativeFolderPathForFolderType(IDroneProject project, ProjectFolderType type) => GetRelativeFolderPathForFolderType(project, type);

        /// <summary>
        /// This returns the same relative path as GetRelativeFolderPathForFolderType; it is not
        /// joined to any project root.
        /// </summary>
        string IProductAndFolderUtils.GetProjectFolderPath(IDroneProject project, ProjectFolderType type) => GetRelativeFolderPathForFolderType(project, type);

        /// <summary>
        /// Every output, whatever its type, maps to the top-level Products folder.
        /// </summary>
        string IProductAndFolderUtils.GetOutputFolderRelativePath(IDroneProject project, IProjectOutput output) => GetRelativeFolderPathForFolderType(project, ProjectFolderType.Product);
    }
}

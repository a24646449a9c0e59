/*
 * Base class for point cloud outputs in an OM project that brings a source point cloud in as a LAS
 * dataset, gives its backup folder and creates merged outputs derived from it. The constructor
 * turns on pyramid building and the elevation surface trigger flag and sets the LAS dataset
 * extension. CopySourceOutputFileAsync first decides whether the source already is a LAS dataset
 * and converts it if not. It then copies the dataset file to the output path and copies the other
 * files beside it. CreateDerivedOutputAsync hands off to the project's own output of this type
 * when that is a different object, and otherwise builds a merged output whose source is this
 * OutputPath.
 */
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal abstract class OMLasPointCloudOutput : LasOutput, IDerivedOutputCreator, IClipSource, ICustomBackupDirectoryOutput
    {
        #region Properties

        [Newtonsoft.Json.JsonIgnore]
        public abstract string ResultsFolder { get;  }
        public abstract ProjectProductTypeEnum DerivedClippedProductType { get; }
        #endregion

        #region Output Methods

        internal OMLasPointCloudOutput() : base()
        {
            BuildPyramidsOnLASD = true;
            Flags |= ProjectOutputFlags.ElevationSurfaceCreateTrigger;
            DefaultExtension = Constants.EXTENSION_LASD;
        }

        public string GetBackupDirectory(IDroneProject project)
        {
            // An empty string, not null, is returned when the project is not an OM project or has
            // no results directory.
            if (!(project is IOMDroneProject omDroneProject) || string.IsNullOrWhiteSpace(omDroneProject.SurfaceReconResultsDirectory))
                return string.Empty;
            // For example, results directory R and ResultsFolder F give R\F\backup\las.
            return Path.Combine(omDroneProject.SurfaceReconResultsDirectory, ResultsFolder, "backup", "las");
        }

        protected override async Task<bool> CopySourceOutputFileAsync(IDroneProject project, string outputFile)
        {
            string source = SourceProductPath;
            // This is true only when SourceProductPath is a directory that holds at least one
            // .lasd file.
            bool isDir = Directory.Exists(SourceProductPath) ? Directory.GetFiles(SourceProductPath, $"*{Constants.EXTENSION_LASD}")?.FirstOrDefault() != null : false;

            // A path to a .lasd file also counts, and its folder becomes the source so the files
            // beside it are copied too.
            if (File.Exists(SourceProductPath) && Constants.EXTENSION_LASD.Equals(Path.GetExtension(SourceProductPath), StringComparison.CurrentCultureIgnoreCase))
            {
                isDir = true;
                source = Path.GetDirectoryName(SourceProductPath);
            }

            if (!isDir)
            {
                // The path returned by the conversion becomes the source, and it must be a
                // directory for any copying to happen.
                source = await OMLasConversionSupport.Instance.ConvertLasToLasDataset(project, this, SourceProductPath, outputFile);
            }

            if (Directory.Exists(source))
            {
                string outputFolderName = Path.GetDirectoryName(outputFile) ?? string.Empty;

                if (!Directory.Exists(outputFolderName))
                    Directory.CreateDirectory(outputFolderName);

                // The output path is normalized so it can be compared with the normalized source
                // paths below.
                outputFile = FileUtils.Instance.NormalizePath(outputFile);    

                foreach (var file in Directory.GetFiles(source))
                {
                    var srcFile = FileUtils.Instance.NormalizePath(file);
                    // Each .lasd file is copied onto the same outputFile with overwrite, so the
                    // last one listed wins. OutputPath is set even when the copy is skipped
                    // because source and output are the same file.
                    if (Constants.EXTENSION_LASD.Equals(Path.GetExtension(srcFile), StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (!srcFile.Equals(outputFile, StringComparison.InvariantCultureIgnoreCase))
                            OutputProductUtils.Instance.CopyFile(srcFile, outputFile, true);
                        OutputPath = outputFile;
                    }
                    else
                    {
                        // Other files keep their names in the output folder and are recorded as
                        // aux files even when they are already there.
                        var dstFile = Path.Combine(outputFolderName, Path.GetFileName(file));
                        if (!dstFile.Equals(srcFile, StringComparison.InvariantCultureIgnoreCase))
                            OutputProductUtils.Instance.CopyFile(srcFile, dstFile, true);
                        _auxFiles.Add(dstFile);
                    }
                }

                // If no .lasd file was found, OutputPath keeps its earlier value, and that value
                // decides the result.
                return File.Exists(OutputPath);
            }

            return false;
        }

        public async Task<IProjectOutput> CreateDerivedOutputAsync(IDroneProject project, ProjectProductTypeEnum derivedType, bool save = true)
        {
            if (project == null) return null;

            try
            {
                IProjectOutput asset = project.ProjectOutputs.FirstOrDefault(x => x.Type == Type);
                // The ReferenceEquals check stops this method from calling itself without end when
                // this object is the registered one.
                if (asset is IDerivedOutputCreator derivedOutputCreator && !ReferenceEquals(asset, this))
                {
                    return await derivedOutputCreator.CreateDerivedOutputAsync(project, derivedType, save);
                }

                IProjectOutput derivedOutput = null;

                // Only the two merged types are handled, and any other type returns null.
                switch (derivedType)
                {
                    case ProjectProductTypeEnum.MergedLasPointCloud:
                    case ProjectProductTypeEnum.MergedDSMLasPointCloud:
                        derivedOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(derivedType);
                        derivedOutput.SourceProductPath = OutputPath;
                        break;               
                }

                if (derivedOutput is IDerivedOutput derivedOutputSourced)
                {
                    derivedOutput = OutputProductUtils.Instance.ApplySourceDependencySetToOutput(derivedOutputSourced, this);

                    if ((await project.AddOutputAsync(derivedOutput, true, save)).IsSuccess)
                        return derivedOutput;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and the method returns null.
                Logging.Drone2MapLogger.Error($@"Error creating derived type {derivedType}", nameof(DtmOutput), nameof(CreateDerivedOutputAsync));
                Logging.Drone2MapLogger.Error(ex, nameof(OMLasPointCloudOutput), nameof(CreateDerivedOutputAsync));
            }

            return null;
        }

        #endregion
    }
}

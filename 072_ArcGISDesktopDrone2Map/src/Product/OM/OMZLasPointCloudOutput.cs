/*
 * A zLAS point cloud output whose default extension is ".lasd" instead of the inherited ".zlas".
 * Its copy step converts the source through OMLasConversionSupport to ZLAS in a temporary folder.
 * It then copies the resulting .lasd file to the requested output file and any other files beside
 * it as aux files.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Product.Model;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMZLasPointCloudOutput : ZLasOutput
    {
        internal OMZLasPointCloudOutput()
        {
            DefaultExtension = ".lasd";
        }

        protected override async Task<bool> CopySourceOutputFileAsync(IDroneProject project, string outputFile)
        {
            // The returned value is treated as a folder; if it does not exist as a directory, the
            // conversion is taken as failed and the method returns false.
            string tempFile = await OMLasConversionSupport.Instance.ConvertSourceToOutput(project, this, SourceProductPath, outputFile, "ZLAS");
            if (System.IO.Directory.Exists(tempFile))
            {
                string outFileDirectory = System.IO.Path.GetDirectoryName(outputFile) ?? "";
                if (!System.IO.Directory.Exists(outFileDirectory))
                    System.IO.Directory.CreateDirectory(outFileDirectory);
                // Both paths are normalized so that the equality test below can skip copying a
                // file onto itself.
                outputFile = FileUtils.Instance.NormalizePath(outputFile);
                foreach (string file in System.IO.Directory.GetFiles(tempFile))
                {
                    var normalized = FileUtils.Instance.NormalizePath(file);
                    // Only the extension decides the role: a .lasd file becomes the main output,
                    // and every other file in the folder is an aux file.
                    if (System.IO.Path.GetExtension(normalized) == ".lasd")
                    {
                        if (normalized != outputFile)
                            System.IO.File.Copy(normalized, outputFile);
                        // OutputPath is set to outputFile, so success is judged by the file in
                        // the output location existing.
                        OutputPath = outputFile;
                    }
                    else
                    {
                        // Aux files keep their names but move to the output file's folder. Each is
                        // recorded in _auxFiles even when no copy was needed because source and
                        // target are equal.
                        string auxFle = System.IO.Path.Combine(outFileDirectory, System.IO.Path.GetFileName(file));
                        if (auxFle != normalized)
                        {
                            System.IO.File.Copy(normalized, auxFle);
                        }
                        _auxFiles.Add(auxFle);
                    }
                }
                // The result depends on the file at OutputPath existing, not merely on the copy
                // loop finishing.
                return System.IO.File.Exists(OutputPath);
            }
            return false;
        }
    }
}

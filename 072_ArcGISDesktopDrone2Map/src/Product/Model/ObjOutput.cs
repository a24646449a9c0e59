/*
 * Describes the OBJ mesh product, a previewable group whose group type is the SLPK mesh. After the
 * base class copies the files, the copied .obj is renamed to a .tmp file. It is then streamed back
 * to its original path with its second line replaced by an mtllib line naming the .mtl file beside
 * it. On success the temp file is deleted; otherwise the unmodified original is put back.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using ArcGIS.Core.Data;
using MimeTypes;

using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;

using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    class ObjOutput : MeshOutput, IProductGroup, IProduct3D
    {
        #region Overrides

        public ObjOutput() {
            // OR-ing keeps flags set by base constructors while adding preview and group
            // behaviour.
            Flags |= ProjectOutputFlags.HasPreview | ProjectOutputFlags.IsGroup;
            Type = ProjectProductTypeEnum.ObjMesh;
            DefaultExtension = ".obj";
            Label = OutputProductNames.ObjMesh;
        }

        public override string MeshTypeName => "obj";

        public override string MeshFolder => "obj";

        protected override Task OnAfterCopyFilesAsync(IDroneProject project) {
            //for OBJ we need to modify the obj file after copying
            if (File.Exists(OutputPath)) {
                // For example, mesh.obj is moved to mesh.obj.tmp and then rewritten back to
                // mesh.obj, so the source and the destination are never the same file.
                var source = OutputPath + ".tmp";
                File.Move(OutputPath, source);
                if (this.StreamObjWithReplacement(source, OutputPath))
                    File.Delete(source);
                else if (File.Exists(OutputPath)) {
                    File.Delete(OutputPath);
                    File.Move(source, OutputPath);
                }
                else
                    File.Move(source, OutputPath);               
            }
            return Task.CompletedTask;
        }

        ///<summary>Will perform a copy of the obj file replacing the material library line with
        ///the material file name that sits beside the destination file.</summary>
        private bool StreamObjWithReplacement(string source, string dest) {
            try {
                // For a destination of mesh.obj this gives "mtllib mesh.mtl". Only the file name
                // is used, so the reference resolves next to the .obj itself.
                var matTag = "mtllib " + Path.GetFileName(Path.ChangeExtension(dest, "mtl"));
                using (StreamReader sr = new StreamReader(source)) {
                    //ignore empty files
                    if (sr.Peek() >= 0) {
                        using (StreamWriter sw = new StreamWriter(dest)) {
                            // Assumes the first line is a comment and the second is the
                            // material-library line. Whatever the second line holds, it is
                            // dropped.
                            sw.WriteLine(sr.ReadLine()); //1st comment line
                            sr.ReadLine();  //ignore existing material library (const path to temp)
                            sw.WriteLine(matTag);
                            WriteTheRest(sr, sw);
                        }
                    }
                    else
                        return false;
                }
                return true;
            }
            catch (Exception ex) {
                Drone2MapLogger.Error(ex);
            }
            return false;
        }

        private void WriteTheRest(StreamReader sr, StreamWriter sw) {
            while (sr.Peek() >= 0)
                sw.WriteLine(sr.ReadLine());
        }

        #endregion Overrides

        public ProjectProductTypeEnum GroupType => ProjectProductTypeEnum.SlpkMesh;
    }
}

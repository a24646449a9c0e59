/*
 * Reads the feature class schemas of a file geodatabase template stored beside the executing
 * assembly and caches them by feature class name. It also holds coordinate system IDs,
 * transformation names and file names. LoadFCDefinitions opens the template, wraps each
 * FeatureClassDefinition in an FCInfo, and FCInfo copies each remaining attribute field into a
 * FieldDefinition. FCDefinitions is a shared static dictionary, so it stays empty until
 * LoadFCDefinitions has run.
 */
namespace OBVOZO.ElraVo.DMImporter
{
    using ArcGIS.Desktop.Core.Geoprocessing;
    using ArcGIS.Desktop.Framework.Threading.Tasks;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Snapshot of one feature class schema: its alias, its geometry type and the attribute fields
    /// left after the system fields are removed.
    /// </summary>
    internal class FCInfo
    {
        public string AliasName = "";
        public List<FieldDefinition> FieldDefs = new List<FieldDefinition>();
        public ArcGIS.Core.Data.FeatureClassDefinition? FcDef;
        public ArcGIS.Core.Geometry.GeometryType ShapeType;

        public FCInfo(ArcGIS.Core.Data.FeatureClassDefinition fcdef)
        {
            FcDef = fcdef;
            AliasName = (fcdef as ArcGIS.Core.Data.TableDefinition).GetAliasName();
            ShapeType = fcdef.GetShapeType();
            foreach (ArcGIS.Core.Data.Field flddef in (fcdef as ArcGIS.Core.Data.TableDefinition).GetFields())
            {
                string fldName = flddef.Name;
                // Object ID, shape, shape length and shape area fields are skipped, matched
                // case-insensitively, so FieldDefs keeps only the other fields, in the order
                // GetFields returns them.
                if (string.Compare(fldName, (fcdef as ArcGIS.Core.Data.TableDefinition).GetObjectIDField() ,StringComparison.OrdinalIgnoreCase) == 0) continue;
                if (string.Compare(fldName, fcdef.GetShapeField(), StringComparison.OrdinalIgnoreCase) == 0) continue;
                if (string.Compare(fldName, fcdef.GetLengthField(), StringComparison.OrdinalIgnoreCase) == 0) continue;
                if (string.Compare(fldName, fcdef.GetAreaField(), StringComparison.OrdinalIgnoreCase) == 0) continue;
                FieldDefs.Add(new FieldDefinition(flddef));
            }
            


        }

    }
    /// <summary>
    /// Copies a field's name, alias, type and length into plain strings and numbers, so they can be
    /// read without the source Field object.
    /// </summary>
    internal class FieldDefinition
    {
        public string Name = "";
        public string Alias = "";
        public ArcGIS.Core.Data.FieldType Type = ArcGIS.Core.Data.FieldType.String;
        public int Length = 0;

        public FieldDefinition(ArcGIS.Core.Data.Field flddef)
        {
            Name = flddef.Name;
            Alias = flddef.AliasName;
            Type = flddef.FieldType;
            Length = flddef.Length;
        }
    }
    internal class Constants
    {
        public static int wkid_Tokyo_Japan_Zone_1 = 30161;
        public static int wkid_JGD2000_Japan_Zone_1 = 2443;
        public static int wkid_JGD2011_Japan_Zone_1 = 102610;
        public static string TRANSFORM_Tokyo = "JGD_2000_To_JGD_2011_NTv2_1 + Tokyo_To_JGD_2011_2_NTv2";
        public static string TRANSFORM_JGD2000 = "JGD_2000_To_JGD_2011_NTv2_1";
        public static string TRANSFORM_JGD2011 = "";
        public static string FILENAME_CHK_JIS = "文字コード.txt";
        public static string FILENAME_CHK_3D = "座標区分.txt";
        /// <summary>
        /// Keyed by feature class name as returned by GetName; LoadFCDefinitions is the only method
        /// here that fills it.
        /// </summary>
        public static Dictionary<string, FCInfo> FCDefinitions = new Dictionary<string, FCInfo> { };
        public static void LoadFCDefinitions()
        {
            // The dictionary is not cleared first, and Dictionary.Add throws on an existing key,
            // so a second call in the same process fails on the first repeated name.
            using (ArcGIS.Core.Data.Geodatabase geodatabase = new ArcGIS.Core.Data.Geodatabase(new ArcGIS.Core.Data.FileGeodatabaseConnectionPath(new Uri(GetTemplateFile()))))  {
                foreach (ArcGIS.Core.Data.FeatureClassDefinition fcDef in geodatabase.GetDefinitions<ArcGIS.Core.Data.FeatureClassDefinition>()) {
                    FCDefinitions.Add(fcDef.GetName(), new FCInfo(fcDef));
                }
            }
        }
        public static string GetTemplateFile()
        {
            // Paths resolve against the folder that holds the assembly, not the current working
            // directory.
            var currentDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            return System.IO.Path.Combine(currentDir,"template","DM.gdb");

        }

        public static string GetCodeFile()
        {
            var currentDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            return System.IO.Path.Combine(currentDir, "DMCode.xml");

        }


        public static string GetLayerPath()
        {
            var currentDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            return System.IO.Path.Combine(currentDir,"Layer_tmps");

        }
    }
}

/*
 * Loads the dataset schemas of a template file geodatabase into a static dictionary keyed by
 * dataset name. The template is found at a fixed path beside the executing assembly. Each entry
 * wraps a feature class or table definition together with its alias, its shape type and a detached
 * copy of its attribute fields. LoadFCDefinitions must run once before FCDefinitions is read,
 * because nothing else fills it.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using System.IO;

namespace OBVOZO.ElraVo.MOJImporter
{
    /// <summary>
    /// Schema of one dataset: the constructor used decides whether FcDef or TblDef is set, and for
    /// tables ShapeType keeps its default.
    /// </summary>
    internal class FCInfo
    {
        public FeatureClassDefinition FcDef;
        public TableDefinition TblDef;
        public GeometryType ShapeType;
        public string AliasName = "";
        public List<FieldDefinition> FieldDefs = new();

        /// <summary>
        /// Skips the object ID, shape, length and area fields, matching names case-insensitively,
        /// so FieldDefs holds only attribute fields.
        /// </summary>
        public FCInfo(FeatureClassDefinition fcdef)
        {
            this.FcDef = fcdef;
            this.AliasName = fcdef.GetAliasName();
            this.ShapeType = fcdef.GetShapeType();
            foreach (var fld in fcdef.GetFields())
            {
                var fname = fld.Name;

                if (fname.Equals(fcdef.GetObjectIDField(), StringComparison.OrdinalIgnoreCase) ||
                    fname.Equals(fcdef.GetShapeField(), StringComparison.OrdinalIgnoreCase) ||
                    fname.Equals(fcdef.GetLengthField(), StringComparison.OrdinalIgnoreCase) ||
                    fname.Equals(fcdef.GetAreaField(), StringComparison.OrdinalIgnoreCase))
                    continue;

                FieldDefs.Add(new FieldDefinition(fld));
            }
        }

        /// <summary>
        /// Tables drop only the object ID field and keep every other field.
        /// </summary>
        public FCInfo(TableDefinition tbldef)
        {
            this.TblDef = tbldef;
            this.AliasName = tbldef.GetAliasName();
            foreach (var fld in tbldef.GetFields())
            {
                if (fld.Name.Equals(tbldef.GetObjectIDField(), StringComparison.OrdinalIgnoreCase))
                    continue;

                FieldDefs.Add(new FieldDefinition(fld));
            }
        }
    }

    /// <summary>
    /// Copies a field's name, alias, type and length so callers do not hold the geodatabase field
    /// object.
    /// </summary>
    internal class FieldDefinition
    {
        public string Name = "";
        public string Alias = "";
        public FieldType Type = FieldType.String;
        public int Length = 0;

        public FieldDefinition(Field flddef)
        {
            this.Name = flddef.Name;
            this.Alias = flddef.AliasName;
            this.Type = flddef.FieldType;
            this.Length = flddef.Length;
        }
    }

    internal class Constants
    {
        // 座標系
        public static int wkid_Tokyo_Japan_Zone_1 = 30161;
        public static int wkid_JGD2000_Japan_Zone_1 = 2443;
        public static int wkid_JGD2011_Japan_Zone_1 = 102610;

        /// <summary>
        /// XML namespace URIs keyed by prefix.
        /// </summary>
        public static Dictionary<string, string> colNameSpace = new()
        {
            { "ns", "http://www.moj.go.jp/MINJI/tizuxml" },
            { "zmn", "http://www.moj.go.jp/MINJI/tizuzumen" }
        };
        /// <summary>
        /// Filled only by LoadFCDefinitions, with feature classes first and then tables.
        /// </summary>
        public static Dictionary<string, FCInfo> FCDefinitions = new();
        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated name, so a second call without
        /// clearing FCDefinitions fails. The geodatabase is disposed when the method returns, while
        /// the stored definitions stay referenced.
        /// </summary>
        public static void LoadFCDefinitions()
        {
            var connectionPath = new FileGeodatabaseConnectionPath(new Uri(GetTemplateFile()));
            using var gdb = new Geodatabase(connectionPath);
            var fcdefs = gdb.GetDefinitions<FeatureClassDefinition>();
            foreach (var fc in fcdefs)
            {
                FCDefinitions.Add(fc.GetName(), new FCInfo(fc));
            }
            var tbldefs = gdb.GetDefinitions<TableDefinition>();
            foreach (var tbl in tbldefs)
            {
                FCDefinitions.Add(tbl.GetName(), new FCInfo(tbl));
            }
        }

        /// <summary>
        /// For an assembly at C:\App\Addin.dll this returns C:\App\template\MOJ.gdb; whether the
        /// file exists is not checked here.
        /// </summary>
        public static string GetTemplateFile()
        {
            string asmpath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string asmfolder = Path.GetDirectoryName(asmpath);
            string gdbfname = Path.Combine(asmfolder, "template", "MOJ.gdb");
            return gdbfname;
        }



    }
}

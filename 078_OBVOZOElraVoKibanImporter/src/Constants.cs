/*
 * Caches the schema of template feature classes so that other code can look up each class's alias,
 * geometry type and attribute fields by data type and class name. LoadFCDefinitions opens one file
 * geodatabase per DATA_TYPE value other than NONE. It wraps every feature class definition found
 * there in an FCInfo, which copies each user attribute field into a FieldDefinition. The results
 * live in the static FCDefinitions dictionary.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using System.Collections.Generic;
using ArcGIS.Core.Data;
using System;

namespace OBVOZO.ElraVo.KibanImporter
{
    internal class FCInfo
    {
        public FeatureClassDefinition FcDef;
        public GeometryType ShapeType;
        public string AliasName = "";
        public List<FieldDefinition> FieldDefs = new List<FieldDefinition>();
        public FCInfo(FeatureClassDefinition fcdef)
        {
            FcDef = fcdef;
            AliasName = fcdef.GetAliasName();
            ShapeType = fcdef.GetShapeType();
            var fldlist = fcdef.GetFields();
            foreach (var fld in fldlist)
            {
                var nm = fld.Name;
                // Names are compared ignoring case, so the object ID, shape, length and area
                // fields are skipped however they are cased, leaving only attribute fields.
                if (nm.Equals(fcdef.GetObjectIDField(), StringComparison.OrdinalIgnoreCase)) continue;
                else if (nm.Equals(fcdef.GetShapeField(), StringComparison.OrdinalIgnoreCase)) continue;
                else if (nm.Equals(fcdef.GetLengthField(), StringComparison.OrdinalIgnoreCase)) continue;
                else if (nm.Equals(fcdef.GetAreaField(), StringComparison.OrdinalIgnoreCase)) continue;
                FieldDefs.Add(new FieldDefinition(fld));
            }
        }
    }
    internal class FieldDefinition
    {
        public string Name = "";
        public string Alias = "";
        public FieldType Type = FieldType.String ;
        public int Length = 0;
        public FieldDefinition(Field flddef)
        {
            Name = flddef.Name;
            Alias = flddef.AliasName;
            Type = flddef.FieldType;
            Length = flddef.Length;
        }
    }
    internal class Constants
    {
        public const float NODATA = -9999f;
        public static int wkid_JGD2000 = 4612;
        public static int wkid_JGD2011 = 6668;

        /// <summary>
        /// Keyed first by data type, then by feature class name; it is filled only by
        /// LoadFCDefinitions.
        /// </summary>
        public static Dictionary<DATA_TYPE, Dictionary<string, FCInfo>> FCDefinitions = new Dictionary<DATA_TYPE, Dictionary<string, FCInfo>>();

        /// <summary>
        /// A second call throws, because Dictionary.Add rejects a data type that is already
        /// present.
        /// </summary>
        public static void LoadFCDefinitions()
        {
            var path = GetTemplatePath();
            foreach ( var tp in Enum.GetNames(typeof(DATA_TYPE)))
            {
                if (tp == DATA_TYPE.NONE.ToString()) continue;

                // Each geodatabase is read from the template folder as the enum name plus ".gdb",
                // and is disposed once its definitions are copied.
                using (Geodatabase geodb = new Geodatabase(new FileGeodatabaseConnectionPath(new System.Uri(System.IO.Path.Combine(path, tp + ".gdb")))))
                {
                    var enm = (DATA_TYPE)Enum.Parse(typeof(DATA_TYPE), tp, true);
                    FCDefinitions.Add(enm, new Dictionary<string, FCInfo>());
                    var dic = FCDefinitions[enm];
                    var lt = geodb.GetDefinitions<FeatureClassDefinition>();
                    foreach (var fcdef in lt)
                    {
                        dic.Add(fcdef.GetName(), new FCInfo(fcdef));
                    }
                }
            }
            

        }

        public static string GetTemplatePath()
        {
            // The template folder is resolved next to the executing assembly's file, not from the
            // working directory.
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "template");
        }
    }
}

/*
 * Builds a snapshot of a geodatabase feature class or table schema: alias name, geometry type, an
 * annotation flag, and a list of field name, alias, type and length copied into FieldDefinition
 * objects. The feature class constructor drops the object ID, shape, length and area fields. The
 * annotation constructor runs that same code and then sets the flag. The table constructor drops
 * only the object ID field.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Generic;

namespace OBVOZO.ElraVo
{
    public class FCInfo
    {
        public string AliasName = "";
        /// <summary>
        /// Only one of FcDef and TblDef is set, depending on which constructor ran; the other stays
        /// null.
        /// </summary>
        public FeatureClassDefinition FcDef = null;
        public TableDefinition TblDef = null;
        public List<FieldDefinition> FieldDefs = new List<FieldDefinition>();
        public bool IsAnnotaion = false;
        public GeometryType ShapeType = GeometryType.Unknown;
        public FCInfo(FeatureClassDefinition fcdef)
        {
            FcDef = fcdef;
            AliasName = fcdef.GetAliasName();
            ShapeType = fcdef.GetShapeType();
            foreach (Field fld in fcdef.GetFields())
            {
                string fldname = fld.Name;

                // フィールドで除外しなければならない時は、個別に処理する
                if (fldname.Equals(fcdef.GetObjectIDField(), StringComparison.OrdinalIgnoreCase)) continue;
                // The checks ignore case, so a field named "SHAPE" still matches a shape field
                // reported as "Shape".
                if (fldname.Equals(fcdef.GetShapeField(), StringComparison.OrdinalIgnoreCase)) continue;
                if (fldname.Equals(fcdef.GetLengthField(), StringComparison.OrdinalIgnoreCase)) continue;
                if (fldname.Equals(fcdef.GetAreaField(), StringComparison.OrdinalIgnoreCase)) continue;
                FieldDefs.Add(new FieldDefinition(fld));
            }
        }
        /// <summary>
        /// The cast selects the feature class constructor, so the same field filtering runs before
        /// the flag is set.
        /// </summary>
        public FCInfo(AnnotationFeatureClassDefinition fcdef) : this((FeatureClassDefinition)fcdef)
        {
            IsAnnotaion = true;
        }
        /// <summary>
        /// ShapeType stays Unknown and FcDef stays null for a table.
        /// </summary>
        public FCInfo(TableDefinition tbldef)
        {
            TblDef= tbldef;
            AliasName = tbldef.GetAliasName();
            foreach (Field fld in tbldef.GetFields())
            {
                string fldname = fld.Name;
                if (fldname.Equals(tbldef.GetObjectIDField(), StringComparison.OrdinalIgnoreCase)) continue;
                FieldDefs.Add(new FieldDefinition(fld));
            }
        }
    }
    public class FieldDefinition
    {
        public string Name = "";
        public string Alias = "";
        public FieldType Type = FieldType.String;
        public int Length = 0;
        public FieldDefinition(Field flddef)
        {
            Name = flddef.Name;
            Alias = flddef.AliasName;
            Type = flddef.FieldType;
            Length = flddef.Length;
        }
    }
}

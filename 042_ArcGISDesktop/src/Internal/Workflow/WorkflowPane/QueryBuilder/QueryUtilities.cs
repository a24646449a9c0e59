using ArcGIS.Core.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder
{
    /// <summary>
    /// Where-clause helpers built on the schema walker's tables and fields.
    /// </summary>
    internal static class QueryUtilities
    {
        /// <summary>
        /// Field types other than date and the four numeric ones fall to the default, which shares
        /// the string branch; boolean and blob are never returned.
        /// </summary>
        public static string ConvertESRIFieldTypeToSchemaWalkerType(FieldType eFieldType)
        {
            switch (eFieldType)
            {
                case FieldType.Date:
                    return "datetime";
                case FieldType.SmallInteger:
                case FieldType.Integer:
                case FieldType.Single:
                case FieldType.Double:
                    return "numeric";
                default:
                case FieldType.String:
                    return "string";
            }
        }

        /// <summary>
        /// Joins the system and user clauses with AND, e.g. A=B and X=1 give A=B AND X=1. With an
        /// empty system clause the user clause is returned as is; with a non-empty one the user
        /// clause must not be null.
        /// </summary>
        public static string GetStandardWhereClause(string strSysWhereClause, string strUserWhereClause)
        {
            string outString = strSysWhereClause;

            // If there is a system compiled where clause, append and return
            if (!string.IsNullOrEmpty(outString))
            {
                if (strUserWhereClause.Length > 0)
                    outString = outString + " AND " + strUserWhereClause;
            }
            else    // There is no system created where clause - use the person entered value only
                outString = strUserWhereClause;

            return outString;
        }

        /// <summary>
        /// Builds AND-joined join conditions from the map's values, skipping null values. A schema
        /// join field takes priority over the field's JoinKey. Only JoinKey expressions are checked
        /// for an earlier identical text; schema join conditions are always appended.
        /// </summary>
        public static string GetStandardSystemWhereClause(SchemaXMLWalker schemaWalker, Dictionary<SchemaField, SchemaField> joinMap)
        {
            string strSysWhereClause = "";

            // Now we need to make sure the table relationship is maintained
            //  1. Make a joinMap from outside this routine.
            //  2. JoinMap is formed using SchemaField Pair where table to be joined is the key
            //  3. Special care is taken for referece table join so that it is not double included
            //  4. There exists fields to be joined but not created in schema file (catches)
            foreach (KeyValuePair<SchemaField, SchemaField> kvp in joinMap)
            {
                SchemaField catchesField = kvp.Value;

                // Just in case there is no table to be joined, skip to next
                if (catchesField != null)
                {
                    string strClause = schemaWalker.GetJoinField(catchesField.ParentTable, catchesField.FieldShortName);

                    // If the catches table exists in schema file, use the JoinField attribute
                    if (!string.IsNullOrEmpty(strClause))
                    {
                        if (!string.IsNullOrEmpty(strSysWhereClause))
                            strSysWhereClause = strSysWhereClause + " AND ";
                        // Each condition reads joinField=Table.Field.
                        strSysWhereClause = strSysWhereClause + strClause + "=" + catchesField.FieldFullName;
                    }
                    // If there is joinKey in the nested node prepare the where clause using join key
                    // This is regarding the non-geodatabse elements such as POINTID or referred table (Element_Reference)
                    else if (!string.IsNullOrEmpty(catchesField.JoinKey))
                    {
                        string strExpression = catchesField.JoinKey + "=" + catchesField.FieldFullName;
                        // Skip the expression if it is already part of the clause
                        if(!strSysWhereClause.Split(new[] { " AND " }, StringSplitOptions.None).Contains(strExpression))
                        {
                            if (!string.IsNullOrEmpty(strSysWhereClause))
                                strSysWhereClause = strSysWhereClause + " AND ";
                            strSysWhereClause = strSysWhereClause + strExpression;
                        }
                        
                    }

                    
                }
            }
            return strSysWhereClause;
        }
    }
}

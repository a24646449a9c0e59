/*
 * Data holder for one schema field: short name, alias, type text, join key, parent table and that
 * table's alias, all defaulting to empty strings. FieldFullName joins the table and field with a
 * dot and splits them apart again on set, and ToString returns that combined name.
 */
using System;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder
{
    /// <summary>
    /// A field described in the schema, with its parent table, alias, type and join key
    /// </summary>
    internal class SchemaField
    {
        private string m_strFieldName = "";
        private string m_strFieldAlias = "";
        private string m_strType = "";
        private string m_strJoinKey = "";
        private string m_strParentTable = "";
        private string m_strParentTableAlias = "";

        public SchemaField()
        {

        }

        public string FieldShortName
        {
            get
            {
                return m_strFieldName;
            }
            set
            {
                m_strFieldName = value;
            }
        }

        /// <summary>
        /// Table.Field name
        /// </summary>
        public string FieldFullName
        {
            get
            {
                // For example, table JTX_JOBS and field IS_PAPER_JOB give JTX_JOBS.IS_PAPER_JOB.
                // With no table set the result is ".IS_PAPER_JOB".
                return string.Format("{0}.{1}", m_strParentTable, m_strFieldName);
            }
            set
            {
                // Only text with exactly one dot is taken. "A.B.C" or "AB" leaves both parts
                // unchanged, and a null value throws on Split.
                string[] tableFieldName = value.Split('.');
                if (tableFieldName.Length == 2)
                {
                    m_strParentTable = tableFieldName[0];
                    m_strFieldName = tableFieldName[1];
                }
            }
        }

        public string FieldAlias
        {
            get
            {
                return m_strFieldAlias;
            }
            set
            {
                m_strFieldAlias = value;
            }
        }

        /// <summary>
        /// This text is compared elsewhere against "datetime", "string", "boolean" and "blob".
        /// </summary>
        public string FieldType
        {
            get
            {
                return m_strType;
            }
            set
            {
                m_strType = value;
            }
        }

        /// <summary>
        /// When the walker gives no join field, GetStandardSystemWhereClause writes
        /// JoinKey=FieldFullName.
        /// </summary>
        public string JoinKey
        {
            get
            {
                return m_strJoinKey;
            }
            set
            {
                m_strJoinKey = value;
            }
        }

        public string ParentTable
        {
            get
            {
                return m_strParentTable;
            }
            set
            {
                m_strParentTable = value;
            }
        }

        /// <summary>
        /// Forms the first part of the alias-keyed lookup key in QueryFilterHelper.LoadFieldSchema.
        /// </summary>
        public string ParentTableAlias
        {
            get
            {
                return m_strParentTableAlias;
            }
            set
            {
                m_strParentTableAlias = value;
            }
        }

        public override string ToString()
        {
            return FieldFullName;
        }
    }
}

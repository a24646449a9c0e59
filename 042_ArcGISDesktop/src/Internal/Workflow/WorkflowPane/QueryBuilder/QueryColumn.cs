using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder
{
    /// <summary>
    /// Store metadata about a given table column, including alias, type and whether it can be queried on
    /// </summary>
    internal class QueryColumn: ViewModelBase
    {

    
        /// <summary>
        /// FieldFullName is kept apart from this field, and it is the name the filter rows offer.
        /// </summary>
        private SchemaField schemaField;
        /// <summary>
        /// The field derived from the schema xml, specifies the column type and whether or not the field is allow to be queried on
        /// </summary>
        public SchemaField SchemaField
        {
            get
            {
                return schemaField;
            }
            set
            {
                SetProperty(ref schemaField, value, () => this.SchemaField);
            }
        }


        private SchemaField parentSchemaField;   
        /// <summary>
        /// The parent field. i.e. POINTID field would have a parent id of JTX_FEATURE_POINTS.POINTID
        /// </summary>
        public SchemaField ParentSchemaField
        {
            get
            {
                return parentSchemaField;
            }
            set
            {
                SetProperty(ref parentSchemaField, value, () => ParentSchemaField);
            }
        }

        /// <summary>
        /// Expected as Table.Field; rows offer only names starting with JTX_JOBS and pass them to
        /// the helper lookups unchanged.
        /// </summary>
        private string fieldFullName;
        /// <summary>
        /// Table.Field name is stored. i.e. ANNO_CLASS.SHEET
        /// </summary>
        public string FieldFullName
        {
            get
            {
                return fieldFullName;
            }
            set
            {
                SetProperty(ref fieldFullName, value, () => FieldFullName);
            }
        }


        /// <summary>
        /// Separate from SchemaField.FieldType, which is what the helper branches on.
        /// </summary>
        private string type;
        /// <summary>
        /// Data type (string, int, date etc)
        /// </summary>
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                SetProperty(ref type, value, () => Type);
            }
        }



        /// <summary>
        /// The filter rows show FieldFullName rather than this alias.
        /// </summary>
        private string alias;
        /// <summary>
        /// Column alias to display in the UX
        /// </summary>
        public string Alias
        {
            get
            {
                return alias;
            }
            set
            {
                SetProperty(ref alias, value, () => Alias);
            }
        }





    }
}

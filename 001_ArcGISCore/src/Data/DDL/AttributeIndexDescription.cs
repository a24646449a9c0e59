using ArcGIS.Core.Data.Exceptions;
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;

namespace ArcGIS.Core.Data.DDL
{
    /// <summary>
    /// The class that wraps a set of properties and field descriptions of an <see cref="Index"/>
    /// to be used in a create or alter operation.
    /// </summary>
    public sealed class AttributeIndexDescription : IndexDescription
    {
        /// <summary>
        /// Points to the same TableDescription the caller passed in, not a copy.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private TableDescription _tableDescription;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private List<string> _fieldNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeIndexDescription"/> class.
        /// </summary>
        /// <param name="attributeIndex">The <see cref="ArcGIS.Core.Data.Index"/> to describe in a create, alter, or delete operation.</param>
        /// <param name="tableDescription">The <see cref="TableDescription"/> corresponding to the <see cref="Index"/>.</param>
        /// <exception cref="ArgumentException">The index fields are not part of the <see cref="TableDescription"/>.</exception>
        /// <exception cref="ArgumentNullException">The input parameter is null.</exception>
        public AttributeIndexDescription(Index attributeIndex, TableDescription tableDescription)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(attributeIndex, "attributeIndex");
            GeodatabaseUtil.ThrowIfArgumentIsNull(tableDescription, "tableDescription");

            // The field names are collected before validation, so an index on a field missing from
            // the table description throws ArgumentException.
            SetName(attributeIndex.GetName());
            var fieldNames = new List<string>();
            IReadOnlyList<Field> fields = attributeIndex.GetFields();
            try
            {
                foreach (Field field in fields)
                {
                    fieldNames.Add(field.Name);
                }
            }
            finally
            {
                // Always releases the native field list, even if reading a name throws.
                Internal.Interop.Dispose(fields);
            }

            InitializeTableAndIndexFields(tableDescription, fieldNames);

            // Set only here. The name-based constructor leaves IsAscending and IsUnique at false
            // unless they are given through init.
            IsAscending = attributeIndex.IsAscending();
            IsUnique = attributeIndex.IsUnique();
        } 

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeIndexDescription"/> class.
        /// </summary>
        /// <param name="indexName">The name of the index.</param>
        /// <param name="tableDescription">The <see cref="TableDescription"/> corresponding to the <see cref="Index"/>.</param>
        /// <param name="indexFieldNames">The names of fields referenced in the index.</param>
        /// <exception cref="ArgumentException">The index fields are not part of the <see cref="TableDescription"/>.</exception>
        /// <exception cref="ArgumentNullException">The input parameter is null.</exception>
        public AttributeIndexDescription(string indexName, TableDescription tableDescription,
                                         IEnumerable<string> indexFieldNames)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(tableDescription, "tableDescription");
            GeodatabaseUtil.ThrowIfArgumentIsNull(indexFieldNames, "indexFieldNames");

            SetName(indexName);
            InitializeTableAndIndexFields(tableDescription, indexFieldNames);
        }

        /// <summary>
        /// Every name must match a field of the table, ignoring case, and must not be the shape
        /// field. The first name that fails throws before any state is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeTableAndIndexFields(TableDescription tableDescription, IEnumerable<string> fieldNames)
        {
            IReadOnlyList<FieldDescription> tableFields = tableDescription.FieldDescriptions;
            // An empty string means there is no shape field. An empty index field name fails the
            // lookup above before this comparison is made.
            string shapeFieldName = string.Empty;
            var featureClassDescription = tableDescription as FeatureClassDescription;
            if (featureClassDescription != null)
            {
                shapeFieldName = featureClassDescription.ShapeDescription.Name;
            }

            foreach (string fieldName in fieldNames)
            {
	            // This match ignores case, like the key lookups elsewhere, so
	            // "NAME" matches a field named "Name".
	            FieldDescription field = tableFields.FirstOrDefault(fd => fd.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase));

                if (field == null)
                {
                    throw new ArgumentException("The index fields must exist in the input TableDescription.");
                }

	            if (field.Name == shapeFieldName)
	            {
		            throw new ArgumentException("The index fields must not include the Shape field.");
	            }
            }

            _tableDescription = tableDescription;
            // Materialized after validation because fieldNames is enumerated again here. Duplicate
            // names are kept.
            _fieldNames = fieldNames.ToList();
        }

        /// <summary>
        /// Gets the table description that corresponds to the index.
        /// </summary>
        public TableDescription TableDescription { get { return _tableDescription; } }

        /// <summary>
        /// Gets the names of the fields referenced within the index.
        /// </summary>
        public IReadOnlyList<string> FieldNames { get { return _fieldNames.AsReadOnly(); } }

        /// <summary>
        /// Gets the index ascending flag.
        /// </summary>
        /// <value>
        /// The is ascending.
        /// </value>
        public bool IsAscending { get; init; }

        /// <summary>
        /// Gets a value indicating whether this instance is unique.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is unique; otherwise, <c>false</c>.
        /// </value>
        public bool IsUnique { get; init; }
    }
}

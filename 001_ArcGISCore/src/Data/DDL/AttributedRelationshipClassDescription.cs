using ArcGIS.Core.Data.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace ArcGIS.Core.Data.DDL
{
    /// <summary>
    /// The class that wraps a set of properties and field descriptions of an <see cref="AttributedRelationship"/>
    /// to be used in a create or alter operation.
    /// </summary>
    /// <remarks><para>To create an <see cref="AttributedRelationship"/>, you must set the origin and destination class
    /// descriptions as well as the relationship cardinality. Additionally, the origin and destination key properties
    /// should be set along with the origin and destination key fields.
    /// </para>
    /// <para>The class that wraps a set of properties and field descriptions of an <see cref="AttributedRelationship"/>
    /// to be used in a create or alter operation.
    /// </para>
    /// <para></para>
    /// When creating or altering an <see cref="AttributedRelationship"/>, the field data types of name
    /// various key properties are taken into account. See the following table for the requirements.
    /// <list type="table">
    /// <listheader>
    /// <term>Parameter</term>
    /// <term>Description</term>
    /// </listheader>
    /// <item>
    /// <term>OIDField</term>
    /// <description>An integer data type</description>
    /// </item>
    /// <item>
    /// <term>DestinationForeignKey</term>
    /// <description>GlobalID: A 38-character GUID)
    /// <para>
    /// OID: An integer value
    /// </para></description>
    /// </item>
    /// </list>
    /// <para></para>
    /// </remarks>
    /// <seealso cref="ArcGIS.Core.Data.DDL.RelationshipClassDescription"/>
    public sealed class AttributedRelationshipClassDescription : RelationshipClassDescription
    {
        #region Members

        [EditorBrowsable(EditorBrowsableState.Never)]
        private FieldDescription _destinationPrimaryKeyFieldDescription;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private FieldDescription _destinationForeignKeyFieldDescription;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private List<FieldDescription> _fieldDescriptions = new List<FieldDescription>();

        #endregion

        #region Ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="AttributedRelationshipClassDescription" /> class.
        /// </summary>
        /// <param name="attributedRelationshipClassDefinition">The <see cref="AttributedRelationshipClassDefinition"/>
        /// to describe in a create or alter operation.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="attributedRelationshipClassDefinition"/> was null.</exception>
        public AttributedRelationshipClassDescription(AttributedRelationshipClassDefinition attributedRelationshipClassDefinition)
            : base(attributedRelationshipClassDefinition)
        {
            // Runs after the base constructor, which is expected to have set the foreign key
            // descriptions through SetKeyFieldDescriptionsFromDefinition; the filter below reads
            // their names and would fail if they were still null.
            SetIntermediateFieldDescriptionsFromDefinition(attributedRelationshipClassDefinition);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributedRelationshipClassDescription"/> class.
        /// </summary>
        /// <param name="attributedRelationshipClassName">The name of the relationship class.</param>
        /// <param name="attributedRelationshipClassDefinition">The relationship class definition.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="attributedRelationshipClassDefinition"/> was null.</exception>
        /// <exception cref="ArgumentException">The <paramref name="attributedRelationshipClassName"/> was null or empty."</exception>
        public AttributedRelationshipClassDescription(string attributedRelationshipClassName,
                                                      AttributedRelationshipClassDefinition attributedRelationshipClassDefinition)
            : base(attributedRelationshipClassName, attributedRelationshipClassDefinition)
        {
            // Same ordering as the other definition constructor: the foreign key descriptions must
            // already exist before the intermediate fields are filtered against them.
            SetIntermediateFieldDescriptionsFromDefinition(attributedRelationshipClassDefinition);
        }

        /// <summary>
        /// Accepts every definition, so the base class never rejects an attributed definition here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void ThrowIfInvalidDefinition(RelationshipClassDefinition relationshipClassDefinition)
        {
            //no-op
        }

        /// <summary>
        /// Called from the base constructor to resolve the key fields by name in the origin and
        /// destination classes, ignoring case.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetKeyFieldDescriptionsFromDefinition(RelationshipClassDefinition relationshipClassDefinition,
                                                                      IReadOnlyList<Field> originClassFields,
                                                                      IReadOnlyList<Field> destinationClassFields)
        {
            // The cast yields null for a definition of another type, and the key lookups below
            // would then throw, so this override expects an attributed definition only.
            var arcDefinition = relationshipClassDefinition as AttributedRelationshipClassDefinition;

            //origin key fields
            Field originPrimaryKeyField = originClassFields.FirstOrDefault(f =>
                                                  f.Name.Equals(arcDefinition.GetOriginKeyField(),
                                                                StringComparison.OrdinalIgnoreCase));

            // If no origin field matches the key name, FirstOrDefault returns null and that null
            // is passed to the FieldDescription constructor.
            _originPrimaryKeyFieldDescription = new FieldDescription(originPrimaryKeyField);

            // The foreign key is derived from the primary key, so the primary key must be assigned
            // first.
            _originForeignKeyFieldDescription =
	            GetForeignKeyFieldDescription(arcDefinition.GetOriginForeignKeyField(), _originPrimaryKeyFieldDescription);

            //destination key fields
            Field destinationPrimaryKeyField = destinationClassFields.FirstOrDefault(f =>
						  f.Name.Equals(arcDefinition.GetDestinationKeyField(),
						  StringComparison.OrdinalIgnoreCase));

            // Same null case as the origin key when the destination key name has no matching
            // field.
            _destinationPrimaryKeyFieldDescription = new FieldDescription(destinationPrimaryKeyField);

            // Uses the destination primary key just assigned above, so these two steps keep this
            // order.
            _destinationForeignKeyFieldDescription =
                GetForeignKeyFieldDescription(arcDefinition.GetDestinationForeignKeyField(),
                                              _destinationPrimaryKeyFieldDescription);
        }

        /// <summary>
        /// Copies only the user attribute fields of the intermediate table. The two foreign keys
        /// and the OID field are left out because they are described separately or supplied by the
        /// table itself.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIntermediateFieldDescriptionsFromDefinition(AttributedRelationshipClassDefinition arcDefinition)
        {
            // Declared outside the try so the finally block can dispose whatever GetFields
            // returned, including null when GetFields throws.
            IReadOnlyList<Field> fields = null;
            try
            {
                fields = arcDefinition.GetFields();
                foreach (var field in fields)
                {
                    var fieldName = field.Name;

                    // Names are compared ignoring case, so a field named "ORIGINFK" is still
                    // treated as the foreign key "OriginFK" and skipped.
                    if (!fieldName.Equals(_originForeignKeyFieldDescription.Name,
                                          StringComparison.OrdinalIgnoreCase) &&
                        !fieldName.Equals(_destinationForeignKeyFieldDescription.Name,
                                          StringComparison.OrdinalIgnoreCase) &&
                        field.FieldType != FieldType.OID)
                        _fieldDescriptions.Add(new FieldDescription(field));
                }
            }
            finally
            {
                // Runs even if building a FieldDescription throws, so the field list is always
                // released.
                Internal.Interop.Dispose(fields);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributedRelationshipClassDescription"/> class.
        /// </summary>
        /// <param name="attributedRelationshipClassName">The name of the relationship class.</param>
        /// <param name="originClassDescription">The origin class description.</param>
        /// <param name="destinationClassDescription">The destination class description.</param>
        /// <param name="relationshipCardinality">The relationship cardinality.</param>
        /// <param name="originPrimaryKey">The origin key.</param>
        /// <param name="originForeignKey">The origin foreign key.</param>
        /// <param name="destinationPrimaryKey">The destination key.</param>
        /// <param name="destinationForeignKey">The destination foreign key.</param>
        /// <exception cref="ArgumentNullException">A parameter is null.</exception>
        /// <exception cref="ArgumentException">A parameter specifies an invalid value.</exception>
        /// <exception cref="TableDescriptionException">The <see cref="TableDescription"/> descriptions specify the same table.</exception>
        public AttributedRelationshipClassDescription(string attributedRelationshipClassName,
                                                      TableDescription originClassDescription,
                                                      TableDescription destinationClassDescription,
                                                      RelationshipCardinality relationshipCardinality,
                                                      string originPrimaryKey,
                                                      string originForeignKey,
                                                      string destinationPrimaryKey,
                                                      string destinationForeignKey):
            base(attributedRelationshipClassName,
                 originClassDescription,
                 destinationClassDescription,
                 relationshipCardinality,
                 originPrimaryKey,
                 destinationPrimaryKey)
        {
	        // The base constructor checks the primary keys; the foreign key names are checked here
	        // because the base constructor does not take them.
	        if (string.IsNullOrEmpty(originForeignKey) || string.IsNullOrEmpty(destinationForeignKey))
	        {
		        throw new ArgumentException(@"The key field name cannot be null or empty.");
	        }

            // _originPrimaryKeyFieldDescription is set by the base constructor through
            // AssignKeyFieldDescriptionsVirtual, which must run before this line.
            _originForeignKeyFieldDescription = GetForeignKeyFieldDescription(originForeignKey, _originPrimaryKeyFieldDescription); 

	        _destinationForeignKeyFieldDescription =
                GetForeignKeyFieldDescription(destinationForeignKey, _destinationPrimaryKeyFieldDescription);
        }

        /// <summary>
        /// The base class resolves the primary key names against the table descriptions. A
        /// key that could not be resolved arrives here as null and is rejected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void AssignKeyFieldDescriptionsVirtual(FieldDescription originPrimaryKeyFieldDescription,
                                                                  FieldDescription destinationPrimaryKeyFieldDescription)
        {
            if (originPrimaryKeyFieldDescription == null)
                throw new ArgumentException(
                    @"The origin primary key must exist as a field name in the OriginClassDescription");

            if (destinationPrimaryKeyFieldDescription == null)
                throw new ArgumentException(
                    @"The destination primary key must exist as a field name in the DestinationClassDescription");

            _originPrimaryKeyFieldDescription = originPrimaryKeyFieldDescription;
            _destinationPrimaryKeyFieldDescription = destinationPrimaryKeyFieldDescription;
        }

        /// <summary>
        /// Every cardinality is allowed, so the base class limits do not apply to attributed
        /// relationship classes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void ThrowIfInvalidRelationshipCardinality(RelationshipCardinality relationshipCardinality)
        {
            //no-op
        }

        /// <summary>
        /// Builds a nullable foreign key whose type matches the primary key it points to. An OID
        /// key gives an Integer foreign key, a GlobalID key gives a GUID foreign key, and any other
        /// type is copied as is. A null primary key description throws here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private FieldDescription GetForeignKeyFieldDescription(string foreignKey,
                                                               FieldDescription primaryKeyFieldDescription)
        {
            FieldDescription foreignKeyFieldDescription;

            // OID and GlobalID are system-managed types that a foreign key column cannot take, so
            // they map to the plain types that hold the same values.
            switch (primaryKeyFieldDescription.FieldType)
            {
                case FieldType.OID:
                    foreignKeyFieldDescription = new FieldDescription(foreignKey, FieldType.Integer);
                    break;
                case FieldType.GlobalID:
                    foreignKeyFieldDescription = new FieldDescription(foreignKey, FieldType.GUID);
                    break;
                default:
                    foreignKeyFieldDescription = new FieldDescription(foreignKey, primaryKeyFieldDescription.FieldType);
                    break;
            }

            foreignKeyFieldDescription.AliasName = foreignKey;
            // Always nullable, so rows in the intermediate table can be stored before both ends
            // are linked.
            foreignKeyFieldDescription.IsNullable = true;
            foreignKeyFieldDescription.Length = primaryKeyFieldDescription.Length;
            foreignKeyFieldDescription.Precision = primaryKeyFieldDescription.Precision;
            foreignKeyFieldDescription.Scale = primaryKeyFieldDescription.Scale;
            // Copies the domain and default value settings, both the field-wide ones and those for
            // each subtype, so the foreign key accepts the same values as the primary key.
            foreignKeyFieldDescription.SetDomainDescription(primaryKeyFieldDescription.GetDomainDescription());
            foreach (var subtypeToCode in primaryKeyFieldDescription.SubtypeCodeToDomainMapping)
            {
                foreignKeyFieldDescription.SetDomainDescription(subtypeToCode.Value, subtypeToCode.Key);
            }

            foreignKeyFieldDescription.SetDefaultValue(primaryKeyFieldDescription.GetDefaultValue());
            foreach (var subtypeToDefaultValue in primaryKeyFieldDescription.SubtypeCodeToDefaultValueMapping)
            {
                foreignKeyFieldDescription.SetDefaultValue(subtypeToDefaultValue.Value, subtypeToDefaultValue.Key);
            }
 
            return foreignKeyFieldDescription;
        }

        #endregion Ctors
        #region Internal

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributedRelationshipClassDescription"/> class.
        /// </summary>
        /// <param name="attributedRelationshipClassToken">The <see cref="AttributedRelationshipClassToken"/> holding the description.</param>
        public AttributedRelationshipClassDescription(AttributedRelationshipClassToken attributedRelationshipClassToken)
            : base(attributedRelationshipClassToken)
        {
            // Copies the list so later changes to this description do not change the one held by
            // the token. The FieldDescription items themselves are shared.
            _fieldDescriptions = new List<FieldDescription>(
                attributedRelationshipClassToken._attributedRelationshipClassDescription.FieldDescriptions);
        }

        /// <summary>
        /// Takes all four key descriptions from the token's description. A token of another type
        /// gives null from the cast, and the next line then throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetKeyFieldDescriptionsFromToken(RelationshipClassToken relationshipClassToken)
        {
            var tokenDescription = relationshipClassToken as AttributedRelationshipClassToken;
            _originPrimaryKeyFieldDescription = tokenDescription._attributedRelationshipClassDescription.OriginPrimaryKeyFieldDescription;
            _originForeignKeyFieldDescription = tokenDescription._attributedRelationshipClassDescription.OriginForeignKeyFieldDescription;
            _destinationPrimaryKeyFieldDescription = tokenDescription._attributedRelationshipClassDescription.DestinationPrimaryKeyFieldDescription;
            _destinationForeignKeyFieldDescription = tokenDescription._attributedRelationshipClassDescription.DestinationForeignKeyFieldDescription;
        }
        #endregion Internal

        #region Public
        /// <summary>
        /// Gets the field description of the destination primary key.
        /// </summary>
        /// <value>
        /// The field description.
        /// </value>
        public FieldDescription DestinationPrimaryKeyFieldDescription { get { return _destinationPrimaryKeyFieldDescription; } }

        /// <summary>
        /// Gets the field description of the destination foreign key.
        /// </summary>
        /// <value>
        /// The field description.
        /// </value>
        public FieldDescription DestinationForeignKeyFieldDescription { get { return _destinationForeignKeyFieldDescription; } }

        /// <summary>
        /// Gets the descriptions of the intermediate fields.
        /// </summary>
        /// <value>
        /// The field descriptions.
        /// </value>
		public List<FieldDescription> FieldDescriptions { get { return _fieldDescriptions; } }

        #endregion Public
    }
}

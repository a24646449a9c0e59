using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Core.Data.DDL
{
    /// <summary>
    /// The class that wraps a set of properties of a <see cref="RelationshipClass"/> to be used in a
    /// create or alter operation.
    /// </summary>
    /// <remarks>To create a <see cref="RelationshipClass"/>, the origin and destination class
    /// descriptions, the cardinality and the origin primary and foreign keys must be set. The
    /// origin foreign key is a field of the destination class.</remarks>
    /// <seealso cref="AttributedRelationshipClassDescription"/>
    public class RelationshipClassDescription : Description
    {
        #region Members

        [EditorBrowsable(EditorBrowsableState.Never)]
        private protected FieldDescription _originPrimaryKeyFieldDescription;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private protected FieldDescription _originForeignKeyFieldDescription;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private List<RelationshipRuleDescription> _relationshipRuleDescriptions = new List<RelationshipRuleDescription>();

        #endregion

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationshipClassDescription"/> class.
        /// </summary>
        /// <param name="relationshipClassDefinition">The definition of the relationship class to describe.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="relationshipClassDefinition"/> was null.</exception>
        public RelationshipClassDescription(RelationshipClassDefinition relationshipClassDefinition)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(relationshipClassDefinition, nameof(relationshipClassDefinition));
            relationshipClassDefinition.ValidateCall();

            InitializeFromDefinition(DDLUtil.GetUnqualifiedName(relationshipClassDefinition), relationshipClassDefinition);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationshipClassDescription"/> class.
        /// </summary>
        /// <param name="relationshipClassName">The name of the relationship class.</param>
        /// <param name="relationshipClassDefinition">The definition of the relationship class to describe.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="relationshipClassDefinition"/> was null.</exception>
        public RelationshipClassDescription(string relationshipClassName, RelationshipClassDefinition relationshipClassDefinition)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(relationshipClassDefinition, nameof(relationshipClassDefinition));
            relationshipClassDefinition.ValidateCall();

            InitializeFromDefinition(relationshipClassName, relationshipClassDefinition);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationshipClassDescription"/> class.
        /// </summary>
        /// <param name="relationshipClassName">The name of the relationship class.</param>
        /// <param name="originClassDescription">The origin class description.</param>
        /// <param name="destinationClassDescription">The destination class description.</param>
        /// <param name="relationshipCardinality">The relationship cardinality.</param>
        /// <param name="originPrimaryKey">The name of the origin key, a field of the origin class.</param>
        /// <param name="originForeignKey">The name of the origin foreign key, a field of the destination class.</param>
        /// <exception cref="ArgumentNullException">A parameter is null.</exception>
        /// <exception cref="ArgumentException">A parameter specifies an invalid value.</exception>
        public RelationshipClassDescription(string relationshipClassName,
                                            TableDescription originClassDescription,
                                            TableDescription destinationClassDescription,
                                            RelationshipCardinality relationshipCardinality,
                                            string originPrimaryKey,
                                            string originForeignKey)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(originClassDescription, nameof(originClassDescription));
            GeodatabaseUtil.ThrowIfArgumentIsNull(destinationClassDescription, nameof(destinationClassDescription));
            if (string.IsNullOrEmpty(originPrimaryKey) || string.IsNullOrEmpty(originForeignKey))
                throw new ArgumentException(@"The key field name cannot be null or empty.");
            if (string.Equals(originClassDescription.Name, destinationClassDescription.Name, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The origin and destination class descriptions cannot describe the same table.");

            ThrowIfInvalidRelationshipCardinality(relationshipCardinality);
            SetName(relationshipClassName);

            OriginClassDescription = originClassDescription;
            DestinationClassDescription = destinationClassDescription;
            RelationshipCardinality = relationshipCardinality;

            // The keys are looked up by name, ignoring case; a name with no field gives null and the
            // assignment below decides whether that is allowed.
            AssignKeyFieldDescriptionsVirtual(FindFieldDescription(originClassDescription, originPrimaryKey),
                                              FindFieldDescription(destinationClassDescription, originForeignKey));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationshipClassDescription"/> class from the
        /// description that a <see cref="RelationshipClassToken"/> holds.
        /// </summary>
        /// <param name="relationshipClassToken">The token holding the description.</param>
        public RelationshipClassDescription(RelationshipClassToken relationshipClassToken)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(relationshipClassToken, nameof(relationshipClassToken));
            var description = relationshipClassToken._relationshipClassDescription;

            SetName(description.Name);
            OriginClassDescription = description.OriginClassDescription;
            DestinationClassDescription = description.DestinationClassDescription;
            RelationshipCardinality = description.RelationshipCardinality;
            RelationshipType = description.RelationshipType;
            ForwardPathLabel = description.ForwardPathLabel;
            BackwardPathLabel = description.BackwardPathLabel;
            RelationshipMessageDirection = description.RelationshipMessageDirection;
            RelationshipSplitPolicy = description.RelationshipSplitPolicy;
            _relationshipRuleDescriptions.AddRange(description.RelationshipRuleDescriptions);

            SetKeyFieldDescriptionsFromToken(relationshipClassToken);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeFromDefinition(string name, RelationshipClassDefinition definition)
        {
            ThrowIfInvalidDefinition(definition);
            SetName(name);

            var relationshipClassInterop = Internal.Interop.RelationshipClassDefinition;
            var handle = definition.Handle;
            var datastore = definition.Datastore;

            RelationshipCardinality = definition.GetCardinality();
            RelationshipType = relationshipClassInterop.RelationshipClassDefinition_IsComposite(handle)
                                   ? RelationshipType.Composite
                                   : RelationshipType.Simple;
            ForwardPathLabel = relationshipClassInterop.RelationshipClassDefinition_GetForwardPathLabel(handle);
            BackwardPathLabel = relationshipClassInterop.RelationshipClassDefinition_GetBackwardPathLabel(handle);
            RelationshipMessageDirection = relationshipClassInterop.RelationshipClassDefinition_GetMessageDirection(handle);
            RelationshipSplitPolicy = relationshipClassInterop.RelationshipClassDefinition_GetRelationshipSplitPolicy(handle);

            relationshipClassInterop.RelationshipClassDefinition_GetOriginAndDestinationClassDefinitions(
                handle, datastore?.Handle ?? IntPtr.Zero,
                out IntPtr originHandle, out DatasetType originType, out IntPtr destinationHandle, out DatasetType destinationType);

            TableDefinition originDefinition = null, destinationDefinition = null;
            IReadOnlyList<Field> originFields = null, destinationFields = null;
            try
            {
                originDefinition = WrapClassDefinition(originHandle, originType, datastore);
                destinationDefinition = WrapClassDefinition(destinationHandle, destinationType, datastore);
                OriginClassDescription = DescribeClass(originDefinition);
                DestinationClassDescription = DescribeClass(destinationDefinition);

                originFields = originDefinition.GetFields();
                destinationFields = destinationDefinition.GetFields();
                SetKeyFieldDescriptionsFromDefinition(definition, originFields, destinationFields);
            }
            finally
            {
                Internal.Interop.Dispose(originFields);
                Internal.Interop.Dispose(destinationFields);
                originDefinition?.Dispose();
                destinationDefinition?.Dispose();
            }

            // Rules come back as parallel arrays: index i of each side makes one rule. A side whose
            // class has no subtypes carries no subtype code.
            relationshipClassInterop.RelationshipClassDefinition_GetRules(handle, datastore?.Handle ?? IntPtr.Zero,
                out IntPtr originClassHandle, out _, out int[] originSubtypeCodes,
                out int[] originMinimumCardinalities, out int[] originMaximumCardinalities,
                out IntPtr destinationClassHandle, out _, out int[] destinationSubtypeCodes,
                out int[] destinationMinimumCardinalities, out int[] destinationMaximumCardinalities);
            if (originClassHandle != IntPtr.Zero)
                Internal.Interop.DecrementReference(originClassHandle);
            if (destinationClassHandle != IntPtr.Zero)
                Internal.Interop.DecrementReference(destinationClassHandle);

            bool originHasSubtypes = OriginClassDescription.SubtypeFieldDescription != null;
            bool destinationHasSubtypes = DestinationClassDescription.SubtypeFieldDescription != null;
            for (int i = 0; originSubtypeCodes != null && i < originSubtypeCodes.Length; i++)
            {
                _relationshipRuleDescriptions.Add(
                    new RelationshipRuleDescription(originHasSubtypes ? originSubtypeCodes[i] : (int?)null,
                                                    destinationHasSubtypes ? destinationSubtypeCodes[i] : (int?)null)
                    {
                        OriginMinimumCardinality = originMinimumCardinalities[i],
                        OriginMaximumCardinality = originMaximumCardinalities[i],
                        DestinationMinimumCardinality = destinationMinimumCardinalities[i],
                        DestinationMaximumCardinality = destinationMaximumCardinalities[i]
                    });
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static TableDefinition WrapClassDefinition(IntPtr handle, DatasetType datasetType, Datastore datastore)
        {
            return datasetType == DatasetType.FeatureClass
                       ? GeodatabaseUtil.CreateFeatureClassDefinitionWrapper(handle, datastore, true)
                       : new TableDefinition(handle, datastore, true);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static TableDescription DescribeClass(TableDefinition definition)
        {
            return definition is FeatureClassDefinition featureClassDefinition
                       ? new FeatureClassDescription(featureClassDefinition)
                       : new TableDescription(definition);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static FieldDescription FindFieldDescription(TableDescription tableDescription, string fieldName)
        {
            return tableDescription.FieldDescriptions.FirstOrDefault(
                fd => fd.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase));
        }

        #endregion Ctors

        #region Hooks

        /// <summary>
        /// Rejects a definition that this description cannot hold: an attributed relationship class
        /// is described by <see cref="AttributedRelationshipClassDescription"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void ThrowIfInvalidDefinition(RelationshipClassDefinition relationshipClassDefinition)
        {
            if (relationshipClassDefinition is AttributedRelationshipClassDefinition)
                throw new ArgumentException(
                    $"An attributed relationship class is described by an {nameof(AttributedRelationshipClassDescription)}.");
        }

        /// <summary>
        /// Takes the origin primary key from the origin class fields and the origin foreign key from the
        /// destination class fields, by name and ignoring case.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void SetKeyFieldDescriptionsFromDefinition(RelationshipClassDefinition relationshipClassDefinition,
                                                                     IReadOnlyList<Field> originClassFields,
                                                                     IReadOnlyList<Field> destinationClassFields)
        {
            Field originPrimaryKeyField = originClassFields.FirstOrDefault(
                f => f.Name.Equals(relationshipClassDefinition.GetOriginKeyField(), StringComparison.OrdinalIgnoreCase));
            Field originForeignKeyField = destinationClassFields.FirstOrDefault(
                f => f.Name.Equals(relationshipClassDefinition.GetOriginForeignKeyField(), StringComparison.OrdinalIgnoreCase));

            _originPrimaryKeyFieldDescription = new FieldDescription(originPrimaryKeyField);
            _originForeignKeyFieldDescription = new FieldDescription(originForeignKeyField);
        }

        /// <summary>
        /// Stores the key fields that the names resolved to: the origin primary key and, for a simple
        /// relationship class, the origin foreign key in the destination class. Both must exist.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void AssignKeyFieldDescriptionsVirtual(FieldDescription originPrimaryKeyFieldDescription,
                                                                 FieldDescription destinationKeyFieldDescription)
        {
            if (originPrimaryKeyFieldDescription == null)
                throw new ArgumentException(
                    @"The origin primary key must exist as a field name in the OriginClassDescription");
            if (destinationKeyFieldDescription == null)
                throw new ArgumentException(
                    @"The origin foreign key must exist as a field name in the DestinationClassDescription");

            _originPrimaryKeyFieldDescription = originPrimaryKeyFieldDescription;
            _originForeignKeyFieldDescription = destinationKeyFieldDescription;
        }

        /// <summary>
        /// A simple relationship class relates through a foreign key in the destination class, which
        /// cannot hold a many-to-many relationship.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void ThrowIfInvalidRelationshipCardinality(RelationshipCardinality relationshipCardinality)
        {
            if (relationshipCardinality != RelationshipCardinality.OneToOne &&
                relationshipCardinality != RelationshipCardinality.OneToMany)
                throw new ArgumentException(
                    $"The relationship cardinality {relationshipCardinality} requires an {nameof(AttributedRelationshipClassDescription)}.");
        }

        /// <summary>
        /// Takes the key fields from the description that the token holds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void SetKeyFieldDescriptionsFromToken(RelationshipClassToken relationshipClassToken)
        {
            _originPrimaryKeyFieldDescription = relationshipClassToken._relationshipClassDescription.OriginPrimaryKeyFieldDescription;
            _originForeignKeyFieldDescription = relationshipClassToken._relationshipClassDescription.OriginForeignKeyFieldDescription;
        }

        #endregion Hooks

        #region Public

        /// <summary>Gets the origin class description.</summary>
        public TableDescription OriginClassDescription { get; private set; }

        /// <summary>Gets the destination class description.</summary>
        public TableDescription DestinationClassDescription { get; private set; }

        /// <summary>Gets the relationship cardinality.</summary>
        public RelationshipCardinality RelationshipCardinality { get; private set; }

        /// <summary>Gets the field description of the origin primary key.</summary>
        public FieldDescription OriginPrimaryKeyFieldDescription { get { return _originPrimaryKeyFieldDescription; } }

        /// <summary>Gets the field description of the origin foreign key.</summary>
        public FieldDescription OriginForeignKeyFieldDescription { get { return _originForeignKeyFieldDescription; } }

        /// <summary>Gets or sets the label read from the origin to the destination.</summary>
        public string ForwardPathLabel { get; set; }

        /// <summary>Gets or sets the label read from the destination to the origin.</summary>
        public string BackwardPathLabel { get; set; }

        /// <summary>Gets or sets the direction in which messages pass between related objects.</summary>
        public RelationshipMessageDirection RelationshipMessageDirection { get; set; } = RelationshipMessageDirection.None;

        /// <summary>Gets or sets what happens to related objects when a feature is split.</summary>
        public RelationshipSplitPolicy RelationshipSplitPolicy { get; set; } = RelationshipSplitPolicy.UseDefault;

        /// <summary>Gets or sets whether the relationship is simple or composite.</summary>
        public RelationshipType RelationshipType { get; set; } = RelationshipType.Simple;

        /// <summary>Gets the relationship rules.</summary>
        public List<RelationshipRuleDescription> RelationshipRuleDescriptions { get { return _relationshipRuleDescriptions; } }

        #endregion Public
    }
}

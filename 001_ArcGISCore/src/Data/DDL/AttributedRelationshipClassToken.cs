/*
 * Builds the operation XML for creating, deleting or renaming an attributed relationship class
 * from an AttributedRelationshipClassDescription. Each constructor first hands the description to
 * the base token. Except for delete, Initialize then reparses OperationsXml, appends one
 * attributed_field_description element per intermediate field and stores the root back.
 * SetKeyFieldDescriptionXml and SetInternalDescriptionMember override base token hooks: the first
 * adds the four key-name elements, and the second swaps in a renamed copy of the description for a
 * rename.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace ArcGIS.Core.Data.DDL
{
    /// <summary>
    /// The class that wraps the relationship class description
    /// to be used in a the create attributed relationship operation.
    /// </summary>
    /// <seealso cref="ArcGIS.Core.Data.DDL.RelationshipClassDescription"/>
    public sealed class AttributedRelationshipClassToken : RelationshipClassToken
    {
        #region Members

        /// <summary>
        /// Holds the description this token was built from, or its renamed copy for a rename; a
        /// delete token returns before setting it, so it stays null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal AttributedRelationshipClassDescription _attributedRelationshipClassDescription;

        #endregion

        #region Ctors
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal AttributedRelationshipClassToken(string operation,
                                                  AttributedRelationshipClassDescription arcDescription)
            : base(operation, arcDescription)
        {
            // The comparison is ordinal and case-sensitive, so only this exact operation name
            // skips Initialize, leaving the token with only what the base constructor produced.
            if (operation.Equals("DeleteAttributedRelationshipClass"))
            {
                return;
            }

            Initialize(arcDescription, null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal AttributedRelationshipClassToken(string operation,
                                                  FeatureDatasetDescription featureDatasetDescription,
                                                  AttributedRelationshipClassDescription arcDescription)
            : base(operation, featureDatasetDescription, arcDescription)
        {
            // This overload has no delete check, so the attributed field elements are always
            // appended.
            Initialize(arcDescription, featureDatasetDescription.Name);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void Initialize(AttributedRelationshipClassDescription arcDescription, string featureDatasetName)
        {
            // OperationsXml is parsed into a fresh document and its first child node is taken as
            // the root, so new elements land under whatever node comes first in the string.
            var document = new XmlDocument();
            document.LoadXml(OperationsXml);
            XmlNode root = document.FirstChild;
            // With no intermediate fields, the attributed_field_descriptions element is left out
            // altogether rather than written empty.
            if (arcDescription.FieldDescriptions.Count > 0)
            {
                var fieldsElement = document.CreateElement("attributed_field_descriptions");
                foreach (FieldDescription fieldDescription in arcDescription.FieldDescriptions)
                {
                    // CreateFieldXmlElement does not receive this document, so its element belongs
                    // to another one and must be deep-copied with ImportNode before it can be
                    // appended here.
                    var fieldXml = document.ImportNode(DDLUtil.CreateFieldXmlElement(fieldDescription,
                                                                                           "attributed_field_description"),
                                                      true) as XmlElement;
                    fieldsElement.AppendChild(fieldXml);
                }
                root.AppendChild(fieldsElement);
            }

            // Only the root's outer XML is stored back, so any later step that reloads
            // OperationsXml sees the appended field elements.
            OperationsXml = root.OuterXml;
            _attributedRelationshipClassDescription = arcDescription;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetKeyFieldDescriptionXml(XmlNode root,
                                                          RelationshipClassDescription relationshipClassDescription)
        {
            var arcDescription = relationshipClassDescription as AttributedRelationshipClassDescription;
            // A description of any other relationship class kind adds no key elements.
            if (arcDescription == null) return;

            // The elements are built in a scratch document and imported into root's owner
            // document, because AppendChild rejects nodes owned by a different document.
            var doc = new XmlDocument();
            // The four keys are appended in a fixed order (origin primary, origin foreign,
            // destination primary, destination foreign), and each element carries only the field
            // name.
            var originKey = doc.CreateElement("origin_primary_key");
            originKey.InnerText = arcDescription.OriginPrimaryKeyFieldDescription.Name;
            root.AppendChild(root.OwnerDocument.ImportNode(originKey, true));

            var originForeignKey = doc.CreateElement("origin_foreign_key");
            originForeignKey.InnerText = arcDescription.OriginForeignKeyFieldDescription.Name;
            root.AppendChild(root.OwnerDocument.ImportNode(originForeignKey, true));

            var destinationKey = doc.CreateElement("destination_primary_key");
            destinationKey.InnerText = arcDescription.DestinationPrimaryKeyFieldDescription.Name;
            root.AppendChild(root.OwnerDocument.ImportNode(destinationKey, true));

            var destinationForeignKey = doc.CreateElement("destination_foreign_key");
            destinationForeignKey.InnerText = arcDescription.DestinationForeignKeyFieldDescription.Name;
            root.AppendChild(root.OwnerDocument.ImportNode(destinationForeignKey, true));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal AttributedRelationshipClassToken(string operation,
                                                  AttributedRelationshipClassDescription arcDescription,
                                                  string newName)
            : base(operation, arcDescription, newName)
        {
            // This check runs only after the base constructor has finished; it is ordinal and
            // case-sensitive, and any other operation name throws.
            if (!operation.Equals("RenameRelationshipClass") &&
                !operation.Equals("RenameAttributedRelationshipClass"))
                throw new InvalidOperationException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetInternalDescriptionMember(RelationshipClassDescription relationshipClassDescription,
                                                             string newName)
        {
            var arcDescription = relationshipClassDescription as AttributedRelationshipClassDescription;

            // The renamed copy goes through the eight-argument constructor using only key names,
            // so its primary keys are looked up again in the origin and destination descriptions
            // and both foreign keys are rebuilt from the primary key types.
            _attributedRelationshipClassDescription =
                new AttributedRelationshipClassDescription(newName, arcDescription.OriginClassDescription,
                                                           arcDescription.DestinationClassDescription,
                                                           arcDescription.RelationshipCardinality,
                                                           arcDescription.OriginPrimaryKeyFieldDescription.Name,
                                                           arcDescription.OriginForeignKeyFieldDescription.Name,
                                                           arcDescription.DestinationPrimaryKeyFieldDescription.Name,
                                                           arcDescription.DestinationForeignKeyFieldDescription.Name)
                    {
                        ForwardPathLabel = arcDescription.ForwardPathLabel,
                        BackwardPathLabel = arcDescription.BackwardPathLabel,
                        RelationshipMessageDirection = arcDescription.RelationshipMessageDirection,
                        RelationshipSplitPolicy = arcDescription.RelationshipSplitPolicy,
                        RelationshipType = arcDescription.RelationshipType
                    };

            // Rules and intermediate fields are added to the new description's own lists, leaving
            // the source description's lists unchanged.
            foreach (
                RelationshipRuleDescription ruleDescription in
                    arcDescription.RelationshipRuleDescriptions)
                _attributedRelationshipClassDescription.RelationshipRuleDescriptions.Add(ruleDescription);
            foreach (
                FieldDescription fieldDescription in
                   arcDescription.FieldDescriptions)
                _attributedRelationshipClassDescription.FieldDescriptions.Add(fieldDescription);

            // The base field is pointed at the same copy, so both of the token's description
            // references describe the renamed class.
            _relationshipClassDescription = _attributedRelationshipClassDescription;
        }
        #endregion Ctors
    }
}

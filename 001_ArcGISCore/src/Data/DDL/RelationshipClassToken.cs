/*
 * Builds the XML request that describes a relationship class for a schema change, and keeps the
 * description it was built from. The create/modify constructor parses the operation XML the base
 * wrote and appends elements under its root node: the classes, the enum settings as numbers,
 * optional path labels, key fields and rules. It then writes the root back. The delete path adds
 * nothing, and the rename path adds no XML but stores a copy of the description under the new
 * name. Two virtual hooks let derived tokens change how keys are written and how the renamed copy
 * is made.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace ArcGIS.Core.Data.DDL
{
    /// <summary>
    /// Token used to create, modify, rename or delete a <see cref="RelationshipClass"/>. Use this class
    /// with the <see cref="SchemaBuilder"/>'s Create, Modify, Rename and Delete methods.
    /// </summary>
    /// <seealso cref="RelationshipClassDescription"/>
    public class RelationshipClassToken : Token
    {
        #region Members

        /// <summary>
        /// Set by the create/modify constructor and by the rename hook. It stays null on delete
        /// tokens because the constructor returns before assigning it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RelationshipClassDescription _relationshipClassDescription;

        #endregion

        #region Ctors

        /// <summary>
        /// With no feature dataset, no feature_dataset_name element is written.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RelationshipClassToken(string operation, RelationshipClassDescription relationshipClassDescription)
            : this(operation, null, relationshipClassDescription)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RelationshipClassToken(string operation,
                                        FeatureDatasetDescription featureDatasetDescription,
                                        RelationshipClassDescription relationshipClassDescription)
            : base(operation, relationshipClassDescription.Name)
        {
            // A delete request carries only the operation and the name that the base wrote.
            if (operation.StartsWith("Delete", StringComparison.Ordinal))
                return;

            // The XML the base constructor wrote is parsed again so that elements can be added
            // under its first node.
            var document = new XmlDocument();
            document.LoadXml(OperationsXml);
            XmlNode root = document.FirstChild;

            if (featureDatasetDescription != null)
                AddElement(root, "feature_dataset_name", featureDatasetDescription.Name);

            // Elements are appended in call order, so this sequence is the element order in the
            // request.
            AddElement(root, "origin_class_name", relationshipClassDescription.OriginClassDescription.Name);
            AddElement(root, "destination_class_name", relationshipClassDescription.DestinationClassDescription.Name);
            // Enums are written as their underlying numbers, not their names: a member with value
            // 2 becomes the text "2".
            AddElement(root, "cardinality", ((int)relationshipClassDescription.RelationshipCardinality).ToString());
            AddElement(root, "relationship_type", ((int)relationshipClassDescription.RelationshipType).ToString());
            AddElement(root, "message_direction", ((int)relationshipClassDescription.RelationshipMessageDirection).ToString());
            AddElement(root, "split_policy", ((int)relationshipClassDescription.RelationshipSplitPolicy).ToString());
            // A null or empty label leaves its element out rather than writing an empty one.
            if (!string.IsNullOrEmpty(relationshipClassDescription.ForwardPathLabel))
                AddElement(root, "forward_path_label", relationshipClassDescription.ForwardPathLabel);
            if (!string.IsNullOrEmpty(relationshipClassDescription.BackwardPathLabel))
                AddElement(root, "backward_path_label", relationshipClassDescription.BackwardPathLabel);

            // This is a virtual call from a constructor, so a derived override runs here, before
            // the derived constructor's own body.
            SetKeyFieldDescriptionXml(root, relationshipClassDescription);

            // With no rules, no relationship_rules element is written at all.
            if (relationshipClassDescription.RelationshipRuleDescriptions.Count > 0)
            {
                var rulesElement = document.CreateElement("relationship_rules");
                foreach (var rule in relationshipClassDescription.RelationshipRuleDescriptions)
                {
                    // Each rule becomes one element, with the origin's elements placed before the
                    // destination's.
                    var ruleElement = document.CreateElement("relationship_rule");
                    // A rule side without a subtype code writes no code element.
                    if (rule.OriginSubtypeCode.HasValue)
                        AddElement(ruleElement, "origin_subtype_code", rule.OriginSubtypeCode.Value.ToString());
                    AddElement(ruleElement, "origin_minimum_cardinality", rule.OriginMinimumCardinality.ToString());
                    AddElement(ruleElement, "origin_maximum_cardinality", rule.OriginMaximumCardinality.ToString());
                    if (rule.DestinationSubtypeCode.HasValue)
                        AddElement(ruleElement, "destination_subtype_code", rule.DestinationSubtypeCode.Value.ToString());
                    AddElement(ruleElement, "destination_minimum_cardinality", rule.DestinationMinimumCardinality.ToString());
                    AddElement(ruleElement, "destination_maximum_cardinality", rule.DestinationMaximumCardinality.ToString());
                    rulesElement.AppendChild(ruleElement);
                }
                root.AppendChild(rulesElement);
            }

            // Only the root node's markup is kept, and it now holds the appended elements.
            OperationsXml = root.OuterXml;
            _relationshipClassDescription = relationshipClassDescription;
        }

        /// <summary>
        /// The base receives both the old and the new name. This constructor writes no further XML.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RelationshipClassToken(string operation, RelationshipClassDescription relationshipClassDescription,
                                        string newName)
            : base(operation, relationshipClassDescription.Name, newName)
        {
            // The call order matches the key hook: a derived override runs before the derived
            // constructor body.
            SetInternalDescriptionMember(relationshipClassDescription, newName);
        }

        #endregion Ctors

        #region Hooks

        /// <summary>
        /// Writes the key field names: the origin primary key and the origin foreign key.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void SetKeyFieldDescriptionXml(XmlNode root, RelationshipClassDescription relationshipClassDescription)
        {
            // Both names come from the origin side, and a null key field description throws here.
            AddElement(root, "origin_primary_key", relationshipClassDescription.OriginPrimaryKeyFieldDescription.Name);
            AddElement(root, "origin_foreign_key", relationshipClassDescription.OriginForeignKeyFieldDescription.Name);
        }

        /// <summary>
        /// Keeps the description under its new name, with the same classes, keys, properties and rules.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void SetInternalDescriptionMember(RelationshipClassDescription relationshipClassDescription,
                                                            string newName)
        {
            // The key fields are passed by name, and the optional properties are copied across
            // after construction.
            var renamed = new RelationshipClassDescription(newName, relationshipClassDescription.OriginClassDescription,
                                                           relationshipClassDescription.DestinationClassDescription,
                                                           relationshipClassDescription.RelationshipCardinality,
                                                           relationshipClassDescription.OriginPrimaryKeyFieldDescription.Name,
                                                           relationshipClassDescription.OriginForeignKeyFieldDescription.Name)
            {
                ForwardPathLabel = relationshipClassDescription.ForwardPathLabel,
                BackwardPathLabel = relationshipClassDescription.BackwardPathLabel,
                RelationshipMessageDirection = relationshipClassDescription.RelationshipMessageDirection,
                RelationshipSplitPolicy = relationshipClassDescription.RelationshipSplitPolicy,
                RelationshipType = relationshipClassDescription.RelationshipType
            };
            // The same rule objects are handed to the new description's rule list.
            renamed.RelationshipRuleDescriptions.AddRange(relationshipClassDescription.RelationshipRuleDescriptions);
            _relationshipClassDescription = renamed;
        }

        /// <summary>
        /// Uses the parent's owner document so the element can be appended to that parent. Each
        /// call appends at the end.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void AddElement(XmlNode parent, string name, string value)
        {
            var element = parent.OwnerDocument.CreateElement(name);
            // InnerText escapes markup, so a label such as "a<b" is stored as text and not parsed.
            element.InnerText = value;
            parent.AppendChild(element);
        }

        #endregion Hooks
    }
}

/*
 * Plain data classes that describe an S-101 feature catalogue: feature and information types,
 * simple and complex attribute definitions, roles, associations, and the bindings that attach
 * attributes, information types and features to an owner with lower and upper multiplicities.
 * FeatureCatalog holds each kind of definition in its own dictionary keyed by a string code.
 * Callers look up attribute definitions through GetAttributeDefinition, which checks the simple
 * table before the complex one. The editing model in Instance.cs reads the bindings to decide
 * which attributes exist and how many instances each needs.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Maritime.S101
{
    /// <summary>
    /// Shared descriptive fields inherited by roles, associations, attribute definitions, feature
    /// definitions and information definitions.
    /// </summary>
    class FeatureCatalogBase
    {
        public string Code { get; set; }
        public string Alias { get; set; }
        public string Name { get; set; }
        public string Definition { get; set; }
    }

    /// <summary>
    /// One permitted code of an enumeration or boolean attribute; SimpleInstance accepts a short
    /// value only if it equals the Code of one of these entries.
    /// </summary>
    class SimpleAttributeEnumeration
    {
        public short Code { get; set; }
        public string Label { get; set; }
        public string Definition { get; set; }
    }

    class Role : FeatureCatalogBase
    {

    }

    /// <summary>
    /// Links an owner to one attribute. Feature.InitializeAttributes resolves RefAttributeCode
    /// through the catalog, while SimpleInstance and ComplexInstance cast RefAttributeDefinition
    /// directly, so both must describe the same attribute. A lower bound of 0 marks the attribute
    /// optional, and Attribute&lt;T&gt;.Errors treats an upper bound of 0 or less as unlimited.
    /// </summary>
    class AttributeBindingDefinition
    {
        public string RefAttributeCode { get; set; }
        public AttributeDefinition RefAttributeDefinition { get; set; }
        public bool Sequential { get; set; } = false;
        public int MultiplicityLower { get; set; }
        public int MultiplicityUpper { get; set; }
        public List<int> PermittedValues { get; set; } = new List<int>();

    }

    class InformationBindingDefinition
    {
        public string RefInformationCode { get; set; }
        public string RoleCode { get; set; }
        public string RoleType { get; set; }
        public string InformationAssociationCode { get; set; }
        public int MultiplicityLower { get; set; }
        public int MultiplicityUpper { get; set; }
    }


    class InformationAssociationDefinition : FeatureCatalogBase
    {
        public string RoleCode1 { get; set; }
        public string RoleCode2 { get; set; }
    }

    class FeatureBindingDefinition
    {
        public string RefFeatureCode { get; set; }
        public string RoleCode { get; set; }
        public string RoleType { get; set; }
        public string FeatureAssociationCode { get; set; }
        public int MultiplicityLower { get; set; }
        public int MultiplicityUpper { get; set; }
    }

    class FeatureAssociationDefinition : FeatureCatalogBase
    {
        public string RoleCode1 { get; set; }
        public string RoleCode2 { get; set; }
    }

    /// <summary>
    /// Common base that lets a binding refer to either kind of attribute; the editing model picks
    /// Attribute&lt;SimpleInstance&gt; or Attribute&lt;ComplexInstance&gt; by testing the concrete
    /// type.
    /// </summary>
    abstract class AttributeDefinition : FeatureCatalogBase
    {
    }

    class SimpleAttributeDefinition : AttributeDefinition
    {
        public AttrValueTypes ValueType { get; set; }
        /// <summary>
        /// Checked by SimpleInstance for enumeration and boolean types; an empty list makes every
        /// code invalid.
        /// </summary>
        public List<SimpleAttributeEnumeration> PermittedValues { get; set; } = new List<SimpleAttributeEnumeration>();
    }

    class ComplexAttributeDefinition : AttributeDefinition
    {
        /// <summary>
        /// ComplexInstance creates one sub-attribute per entry, in this list's order.
        /// </summary>
        public List<AttributeBindingDefinition> AttributeBindings { get; set; } = new List<AttributeBindingDefinition>();
    }

    class FeatureDefinition : FeatureCatalogBase
    {
        public List<string> FeatureClassNames { get; set; }
        /// <summary>
        /// Feature creates its attributes from this list, so the list order becomes the order of
        /// Feature.Attributes.
        /// </summary>
        public List<AttributeBindingDefinition> AttributeBindings { get; set; } = new List<AttributeBindingDefinition>();
        public Dictionary<string, InformationBindingDefinition> InformationBindings { get; set; } = new Dictionary<string, InformationBindingDefinition>();
        public Dictionary<string, FeatureBindingDefinition> FeatureBindings { get; set; } = new Dictionary<string, FeatureBindingDefinition>();
    }

    class InformationDefinition : FeatureCatalogBase
    {
        public string FeatureClassName { get; set; }
        public List<AttributeBindingDefinition> AttributeBindings { get; set; } = new List<AttributeBindingDefinition>();
        public List<InformationBindingDefinition> InformationBindings { get; set; } = new List<InformationBindingDefinition>();
    }

    class FeatureCatalog
    {
        public Dictionary<string, SimpleAttributeDefinition> SimpleAttributeDefinitions { get; set; } = new Dictionary<string, SimpleAttributeDefinition>();
        public Dictionary<string, ComplexAttributeDefinition> ComplexAttributeDefinitions { get; set; } = new Dictionary<string, ComplexAttributeDefinition>();
        public Dictionary<string, FeatureDefinition> FeatureDefinitions { get; set; } = new Dictionary<string, FeatureDefinition>();
        public Dictionary<string, InformationDefinition> InformationDefinitions { get; set; } = new Dictionary<string, InformationDefinition>();
        public Dictionary<string, Role> RoleDefinitions { get; set; } = new Dictionary<string, Role>();
        public Dictionary<string, FeatureAssociationDefinition> FeatureAssociationDefinitions { get; set; } = new Dictionary<string, FeatureAssociationDefinition>();
        public Dictionary<string, InformationAssociationDefinition> InformationAssociationDefinitions { get; set; } = new Dictionary<string, InformationAssociationDefinition>();

        public bool IsSimple(string code)
        {
            return SimpleAttributeDefinitions.ContainsKey(code);
        }

        public bool IsComplex(string code)
        {
            return ComplexAttributeDefinitions.ContainsKey(code);
        }

        /// <summary>
        /// Because simple definitions are checked first, a code present in both tables resolves to
        /// the simple one. An unknown code returns null, which Feature.InitializeAttributes treats
        /// as complex. A null code makes Dictionary.ContainsKey throw ArgumentNullException.
        /// </summary>
        public AttributeDefinition GetAttributeDefinition(string code)
        {
            if (IsSimple(code))
                return SimpleAttributeDefinitions[code];
            if (IsComplex(code))
                return ComplexAttributeDefinitions[code];

            return null;
        }
    }
}

/*
 * Models a feature catalogue in memory as definitions of simple and complex attributes, features,
 * information types, roles and associations, each kept in a string-keyed dictionary on
 * FeatureCatalog. Feature, information and complex attribute definitions point to attributes
 * through AttributeBindingDefinition objects, which carry multiplicity, ordering and permitted
 * values, and whose RefAttributeDefinition holds the resolved attribute. GetAttributeDefinition
 * looks up a code among simple definitions first and then among complex ones. S101AttributeModel
 * pairs an editing Attribute with its binding, and S101FeatureModel groups these models with a
 * definition, the catalogue and an Inspector, deriving dirty and valid state from the attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Maritime.S101;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing;

namespace ArcGIS.Desktop.Internal.Maritime.S101
{
  class FeatureCatalogBase
  {
    public string Code { get; set; }
    public string Alias { get; set; }
    public string Name { get; set; }
    public string Definition { get; set; }
  }

  class SimpleAttributeEnumeration
  {
    public int Code { get; set; }
    public string Label { get; set; }
    public string Definition { get; set; }
  }

  class Role : FeatureCatalogBase
  {

  }

  class AttributeBindingDefinition
  {
    /// <summary>
    /// RefAttributeCode and RefAttributeDefinition are set separately, so the definition can stay
    /// null while the code is filled; the IsSimple and IsComplex checks on S101AttributeModel then
    /// both give false.
    /// </summary>
    public string RefAttributeCode { get; set; }
    public AttributeDefinition RefAttributeDefinition { get; set; }
    public bool Sequential { get; set; }
    public int MultiplicityLower { get; set; }
    public int MultiplicityUpper { get; set; }
    /// <summary>
    /// Starts as an empty list, so callers can add values without a null check unless the property
    /// is replaced.
    /// </summary>
    public List<int> PermittedValues { get; set; } = new List<int>();
    
  }

  class InformationBindingDefinition
  {
    /// <summary>
    /// Unlike the list properties elsewhere here, this has no initializer and is null until
    /// assigned.
    /// </summary>
    public List<string> RefInformationCodes { get; set; }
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
    /// <summary>
    /// Has no initializer, so it stays null until assigned, just like RefInformationCodes.
    /// </summary>
    public List<string> RefFeatureCodes { get; set; }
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

  enum AttrValueTypes
  {
      Real,
      Enumeration, 
      Text, 
      S100_TruncatedDate, 
      Boolean, 
      Integer, 
      URL, 
      URN, 
      URI,
      Time
  }

  /// <summary>
  /// Has no members of its own; it is the shared type that bindings hold and that
  /// GetAttributeDefinition returns for either kind.
  /// </summary>
  abstract class AttributeDefinition : FeatureCatalogBase
  {
    
  }

  class SimpleAttributeDefinition : AttributeDefinition
  {
      public AttrValueTypes ValueType { get; set; }
      public List<SimpleAttributeEnumeration> PermittedValues { get; set; } = new List<SimpleAttributeEnumeration>();

    }

    class ComplexAttributeDefinition : AttributeDefinition
  {
     public List<AttributeBindingDefinition> AttributeBindings { get; set; } = new List<AttributeBindingDefinition>();
  }

  class FeatureDefinition : FeatureCatalogBase
  {
    public List<AttributeBindingDefinition> AttributeBindings { get; set; } = new List<AttributeBindingDefinition>();
    /// <summary>
    /// Feature definitions keep information bindings in a dictionary, while InformationDefinition
    /// keeps them in a list, so code walking both must handle each shape.
    /// </summary>
    public Dictionary<string, InformationBindingDefinition> InformationBindings { get; set; } = new Dictionary<string, InformationBindingDefinition>();
    public Dictionary<string, FeatureBindingDefinition> FeatureBindings { get; set; } = new Dictionary<string, FeatureBindingDefinition>();
  }

  class InformationDefinition : FeatureCatalogBase
  {
    public List<AttributeBindingDefinition> AttributeBindings { get; set; } = new List<AttributeBindingDefinition>();
    public List<InformationBindingDefinition> InformationBindings { get; set; } = new List<InformationBindingDefinition>();
    
  }

  class FeatureCatalog
  {
    public Dictionary<string, SimpleAttributeDefinition> SimpleAttributeDefinitions { get; set; } = new Dictionary<string, SimpleAttributeDefinition>();
    public Dictionary<string, ComplexAttributeDefinition> ComplexAttributeDefinitions { get; set; } =
      new Dictionary<string, ComplexAttributeDefinition>();

    public Dictionary<string, FeatureDefinition> FeatureDefinitions { get; set; } = new Dictionary<string, FeatureDefinition>();
    public Dictionary<string, InformationDefinition> InformationDefinitions { get; set; } = new Dictionary<string, InformationDefinition>();
    public Dictionary<string, Role> RoleDefinitions { get; set; } = new Dictionary<string, Role>();
    public Dictionary<string, FeatureAssociationDefinition> FeatureAssociationDefinitions { get; set; } = new Dictionary<string, FeatureAssociationDefinition>();
    public Dictionary<string, InformationAssociationDefinition> InformationAssociationDefinitions { get; set; } = new Dictionary<string, InformationAssociationDefinition>();

    /// <summary>
    /// ContainsKey throws ArgumentNullException for a null code, so callers must pass a non-null
    /// code.
    /// </summary>
    public bool IsSimple(string code) 
    {
			return this.SimpleAttributeDefinitions.ContainsKey(code);
		}

		public bool IsComplex(string code) 
    {
			return this.ComplexAttributeDefinitions.ContainsKey(code);
		}

    /// <summary>
    /// A code found in both dictionaries resolves to the simple definition because that check runs
    /// first. A code found in neither returns null rather than throwing, and a null code throws
    /// from the lookup.
    /// </summary>
    public AttributeDefinition GetAttributeDefinition(string code)
    { 
        if (IsSimple(code))
            return this.SimpleAttributeDefinitions[code];
        if (IsComplex(code))
            return this.ComplexAttributeDefinitions[code];
        return null;
    }
  }

  internal class S101AttributeModel
  {
    /// <summary>
    /// abDefn may be null, which makes IsSystemAttribute true and both IsSimple and IsComplex
    /// false.
    /// </summary>
    public S101AttributeModel(ArcGIS.Desktop.Editing.Attributes.Attribute attribute, AttributeBindingDefinition abDefn)
    {
      this.AttributeBindingDefinition = abDefn;
      GDBAttribute = attribute;
    

    }

    public AttributeBindingDefinition AttributeBindingDefinition { get; }

    public bool IsSimple
    {
      get
      {
        // The null-conditional plus the type test gives false both for a missing binding and for a
        // binding whose RefAttributeDefinition is still null.
        return this.AttributeBindingDefinition?.RefAttributeDefinition is SimpleAttributeDefinition;
      }
    }

    public bool IsComplex
    {
      get
      {
        return this.AttributeBindingDefinition?.RefAttributeDefinition is ComplexAttributeDefinition;
      }

    }

    /// <summary>
    /// Every model starts in the default group until a caller assigns another.
    /// </summary>
    public AttributeGroup AttributeGroup { get; set; } = AttributeGroup.DefaultAttributesGroup;

    public ArcGIS.Desktop.Editing.Attributes.Attribute GDBAttribute { get; set; }
    // Basically when there is no BindingDefinition, 
    // that means we are dealing with IDAttirbutes or other DynamicFields
    public bool IsSystemAttribute
    {
      get
      {
        return (this.AttributeBindingDefinition == null);
      }

    }

  }

  internal class S101FeatureModel
  {
    /// <summary>
    /// Neither constructor fills this list, so a new model has no attributes until a caller adds
    /// them.
    /// </summary>
    public List<S101AttributeModel> Attributes = new List<S101AttributeModel>();
    /// <summary>
    /// Builds a feature model; InformationDefinition stays null, so callers tell the two kinds
    /// apart by which definition is set.
    /// </summary>
    public S101FeatureModel(FeatureDefinition featDefn, FeatureCatalog fc, ArcGIS.Desktop.Editing.Attributes.Inspector inspector)
    {
      this.FeatureDefinition = featDefn;
      this.FeatureCatalog = fc;
      Inspector = inspector;

    }

    /// <summary>
    /// Builds an information model; FeatureDefinition stays null here.
    /// </summary>
    public S101FeatureModel(InformationDefinition infoDefn, FeatureCatalog fc, Inspector inspector)
    {
      this.InformationDefinition = infoDefn;
      this.FeatureCatalog = fc;
      Inspector = inspector;

    }

    public FeatureCatalog FeatureCatalog { get; }
    public FeatureDefinition FeatureDefinition { get; }

    public InformationDefinition InformationDefinition { get; }
     
    /// <summary>
    /// With no attributes this is false. An attribute whose GDBAttribute is null makes the check
    /// throw a NullReferenceException.
    /// </summary>
    public bool IsDirty => this.Attributes.Any(attr => attr.GDBAttribute.IsDirty);

    /// <summary>
    /// All returns true for an empty list, so a model with no attributes counts as valid.
    /// </summary>
    public bool IsValid => this.Attributes.All(attr => attr.GDBAttribute.IsValid);

    /// <summary>
    /// The setter is private and only the constructors assign it.
    /// </summary>
    public Inspector Inspector { get; private set; }

  }
}
